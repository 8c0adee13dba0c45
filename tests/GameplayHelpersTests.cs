using System.Linq;
using ShowHand;
using UnityEngine;
using Xunit;
using static TestGame;

// The table's helpers: GTouch's states, GAudio's re-trigger interval, GUtil.DiceWeight, and
// PokerCard's sprites in the gameplay scene that the host builds.
public class GameplayHelpersTests
{
	static GTouch Area(out GameObject inner)
	{
		GameObject area = UIObject("Area");
		inner = UIObject("Inner", area.transform);
		return area.AddComponent<GTouch>();
	}

	[Fact]
	public void GTouch_TouchOnAChildBeginsThenEndsThenNone()
	{
		EngineHost.Reset();
		GTouch touch = Area(out GameObject inner);

		EngineHost.Touch(inner);
		EngineHost.RunFrame();
		Assert.Equal(1, touch.getState());
		EngineHost.RunFrame();
		Assert.Equal((int)eGTouchState.END, touch.getState());
		EngineHost.RunFrame();
		Assert.Equal(0, touch.getState());
	}

	[Fact]
	public void GTouch_TouchElsewhereLeavesTheAreaUntouched()
	{
		EngineHost.Reset();
		GTouch touch = Area(out GameObject inner);
		GameObject other = UIObject("Other");

		EngineHost.Touch(other);
		EngineHost.RunFrame();
		Assert.Equal(0, touch.getState());
		EngineHost.RunFrame();
		Assert.Equal(0, touch.getState());
	}

	static int OneShots(string key)
	{
		AudioClip clip = Resources.Load<AudioClip>(key);
		return GameObject.Find("_GAudio").GetComponentsInChildren<AudioSource>().Sum(s => s.oneShots.Count(c => c == clip));
	}

	[Fact]
	public void PlaySFX_WithIntervalDoesNotReplayTheSameKeyInsideIt()
	{
		EngineHost.Reset();
		GAudio.playSFX("ShowhandSounds/chip2", 0.1f);
		EngineHost.RunFrame();
		GAudio.playSFX("ShowhandSounds/chip2", 0.1f);
		GAudio.playSFX("ShowhandSounds/card1", 0.1f);
		Assert.Equal(1, OneShots("ShowhandSounds/chip2"));
		Assert.Equal(1, OneShots("ShowhandSounds/card1"));

		// Four frames of 1/30 s are past the interval.
		EngineHost.RunFrames(3);
		GAudio.playSFX("ShowhandSounds/chip2", 0.1f);
		Assert.Equal(2, OneShots("ShowhandSounds/chip2"));
	}

	[Fact]
	public void DiceWeight_DrawsDistinctIndicesAndNeverOneOfWeightZero()
	{
		EngineHost.Reset();
		float[] weights = { 0, 1, 0, 5, 2, 0, 3 };
		for (int seed = 0; seed < 20; seed++)
		{
			EngineHost.Seed(seed);
			int[] picks = GUtil.DiceWeight(4, weights);
			Assert.Equal(new[] { 1, 3, 4, 6 }, picks.OrderBy(i => i).ToArray());
		}
	}

	[Fact]
	public void PokerCard_ShowsClubAndDiamondWithTheirColourNumbers()
	{
		EngineHost.Reset();
		GameplayScene.Load();
		GamePlay game = GamePlay.Game();
		PokerCard card = game.gamePlayers[0].handCards[0];

		card.setCard(Card.Create(Card.CLUB, Card.NUM_A));
		Assert.Same(game.cardFlowers[3], card.flowerImage.sprite);
		Assert.Same(game.blackCardNumbers[0], card.numberImage.sprite);

		card.setCard(Card.Create(Card.DIAMOND, Card.NUM_10));
		Assert.Same(game.cardFlowers[2], card.flowerImage.sprite);
		Assert.Same(game.redCardNumbers[9], card.numberImage.sprite);
	}
}
