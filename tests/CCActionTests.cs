using UnityEngine;
using Xunit;
using static TestGame;

// The action library: actions run by CocosAction and stepped by the engine's frames of 1/30 s.
public class CCActionTests
{
	class ActionReceiver : MonoBehaviour
	{
		public int doneCalls;
		public int number;
		public object[] args;

		void onDone() { doneCalls++; }
		void takeNumber(int n) { number = n; }
		void takeArgs(object[] a) { args = a; }
	}

	// Records the time value that an ease passes on.
	class Probe : CCActionInterval
	{
		public float value;
		public Probe() { initWithDuration(1); }
		public override void update(float time) { value = time; }
	}

	[Fact]
	public void ASequenceRunsItsPartsInTurnASpawnTogetherAndItsCallsComeOnceWithTheirArguments()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("Mover");
		ActionReceiver receiver = go.AddComponent<ActionReceiver>();
		go.transform.localScale = new Vector3(1, 1, 1);
		List<double> values = new List<double>();
		object[] args = { 2, true, -1 };

		// The spawn lasts as long as its longest parts, 0.27 s; the move after it, made without a
		// target, moves the owner on from where the spawn left it. 0.45 s in all with the delay: up
		// in the 14th frame.
		CocosAction.RunAction(go, CCSequence.Create(
			CCSpawn.Create(
				CCMoveTo.Create(go, 0.09f, new Vector3(1, 0, 0), CCCoordinate.Local),
				CCScaleTo.Create(go, 0.27f, new Vector3(2, 2, 2)),
				CCActionTween.Create(0.27f, v => values.Add(v), 2, 5)),
			CCMoveBy.Create(0.09f, new Vector3(3, 0, 0), CCCoordinate.Local),
			CCDelayTime.Create(0.09f),
			CCCallFunc.Create(go, "takeNumber", 7),
			CCCallFunc.Create(go, "takeArgs", args),
			CCCallFunc.Create(go, "onDone")));

		EngineHost.RunFrames(8);
		Assert.Equal(1f, go.transform.localPosition.x, 4);
		Assert.True(go.transform.localScale.x < 2f);
		// The tween's value runs evenly from 2 to 5.
		Assert.Equal(2 + 3 * (8 / 30.0) / 0.27, values.Last(), 3);

		EngineHost.RunFrames(2);
		Assert.Equal(2f, go.transform.localScale.x, 4);
		Assert.Equal(5, values.Last());

		EngineHost.RunFrames(3);
		Assert.Equal(4f, go.transform.localPosition.x, 4);
		Assert.Equal(0, receiver.doneCalls);

		EngineHost.RunFrame();
		Assert.Equal(1, receiver.doneCalls);
		Assert.Equal(7, receiver.number);
		Assert.Same(args, receiver.args);

		EngineHost.RunFrames(5);
		Assert.Equal(1, receiver.doneCalls);
		Assert.Equal(1, values.Count(v => v == 5));
		NoErrors();
	}

	[Fact]
	public void TheBackAndBounceEasesPassOnTheirCurvesAtStartHalfWayAndEnd()
	{
		// Each row: the ease, then the time it passes on at 0, 0.5 and 1.
		var eases = new (Func<CCActionInterval, CCActionInterval>, float, float, float)[]
		{
			(a => CCEaseBackIn.Create(a), 0f, -0.0877f, 1f),
			(a => CCEaseBackOut.Create(a), 0f, 1.0877f, 1f),
			(a => CCEaseBounceOut.Create(a), 0f, 0.765625f, 1f),
		};
		foreach (var (create, atStart, atHalf, atEnd) in eases)
		{
			Probe probe = new Probe();
			CCActionInterval action = create(probe);

			action.update(0);
			Assert.Equal(atStart, probe.value, 0.001f);
			action.update(0.5f);
			Assert.Equal(atHalf, probe.value, 0.001f);
			action.update(1);
			Assert.Equal(atEnd, probe.value, 0.001f);
		}
	}

	[Fact]
	public void StopAllActionsOnTheOwnerStopsItsActionOnAnotherObject()
	{
		EngineHost.Reset();
		GameObject owner = new GameObject("Owner");
		GameObject card = new GameObject("Card");

		CocosAction.RunAction(owner, CCMoveBy.Create(card, 0.3f, new Vector3(9, 0, 0), CCCoordinate.Local));
		EngineHost.RunFrames(3);
		float x = card.transform.localPosition.x;
		Assert.Equal(3f, x, 3);

		CocosAction.StopAllActions(owner);
		EngineHost.RunFrames(10);
		Assert.Equal(x, card.transform.localPosition.x);
	}
}
