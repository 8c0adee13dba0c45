/*
 * Drives one seat at a show-hand poker table: avatar and frames, up to five hand cards, the bet
 * bubble, the dealer marker, the money labels, and the seat's entry and exit, all animated with
 * CocosAction tweens. Game state comes from dataPlayer, set with setPlayer. updatePlayer and the
 * immediate paths apply that state at once, while methods given a positive duration animate
 * towards it. It also answers Player.IBehaviour by forwarding decisions and card flips to a
 * PlayerAI set up in init. init must run, from Start or resetPlayer, before any code reads the
 * cached origins, the frame pool or the AI. Several callbacks are scheduled by method-name string,
 * so renaming those methods needs the strings changed too.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ShowHand;

public class GamePlayer : MonoBehaviour, Player.IBehaviour
{
	public RawImage headImage;
	public RawImage headFrameImage;
	public Text playerLevelText;
	public Text playerNameText;
	/// <summary>
	/// Indexes 0 and 4 are addressed directly as the first and last card in the select and peek
	/// code, so this array needs at least five entries.
	/// </summary>
	public PokerCard[] handCards;
	public GameObject betDialogueObj;
	public GameObject cardSetObj;
	public GameObject extraBonusObj;
	public Text extraBonusLVText;
	public Text extraBonusPercentText;
	public Text gameMoneyText;
	public Text betMoneyText;
	public Text betActionTextZHTW;
	public Text betActionTextENUS;
	public Text cardSetTextZHTW;
	public Text cardSetTextENUS;
	public GameObject dealerObj;
	public GameObject waitingObj;
	public GameObject waitingZHTWObj;
	public GameObject waitingENUSObj;
	public GameObject selectHintObj;
	public Text selectHintText;
	public GameObject[] selectHintArrowObjs;
	public GameObject fingerAnimeObj;
	/// <summary>
	/// Polled in updateLookCard; a finished touch toggles the peek on card 0.
	/// </summary>
	public GTouch firstCardTouch;
	/// <summary>
	/// Polled in updateLookCard; a finished touch toggles the peek on card 4.
	/// </summary>
	public GTouch lastCardTouch;
	/// <summary>
	/// Optional; gameOut returns 0 and does nothing when it is null.
	/// </summary>
	public CCTask outAnimeTask;
	/// <summary>
	/// Created in init, so MakeDecision and FlipCard depend on init having run.
	/// </summary>
	PlayerAI playerAI;
	
	#region 以下參數都是動態的 //
	
	/// <summary>
	/// fadeIn and onJoinEnd read this without a null check, so setPlayer must be called before
	/// them.
	/// </summary>
	public ShowHand.Player dataPlayer;
	[HideInInspector] public int playCountExit;
	/// <summary>
	/// onRetireEnd sets this back to false once the exit animation finishes.
	/// </summary>
	[HideInInspector] public bool isJoinGame;
	/// <summary>
	/// Layout positions of each hand card, captured once in init; closeSelectCard and
	/// collectHandCards move cards back to these.
	/// </summary>
	[HideInInspector] public Vector3[] handCardsOrigin;
	[HideInInspector] public CPUProfile headProfile;

	/// <summary>
	/// Makes init run only once, whether Start or resetPlayer reaches it first.
	/// </summary>
	bool isInit;
	/// <summary>
	/// Remembered so resetBetActionLanguage can relabel the bubble when the language changes.
	/// </summary>
	Player.DecisionType betActionDecisionType;
	/// <summary>
	/// Peek state of card 0: true means its back has been dimmed to half alpha so the face shows
	/// through.
	/// </summary>
	bool firstCardFlag = false;
	/// <summary>
	/// Peek state of card 4, with the same meaning as firstCardFlag.
	/// </summary>
	bool lastCardFlag = false;
	/// <summary>
	/// Rest position of the seat; retire and joinForWaiting move relative to it, and onRetireEnd
	/// restores it.
	/// </summary>
	Vector3 playerOrigin;
	/// <summary>
	/// Pool of frame images. Entry 0 is the inspector frame, and later entries are clones made in
	/// setProfile and reused by later profiles.
	/// </summary>
	List<RawImage> headFrameList;

	#endregion //
	
	void Start()
	{
		this.init();
	}

	void init()
	{
		if(this.isInit) return;
		this.isInit = true;

		// Read before any animation has moved the seat, so it holds the layout position.
		this.playerOrigin = transform.localPosition;

		this.handCardsOrigin = new Vector3[this.handCards.Length];
		for(int i=0; i<this.handCardsOrigin.Length; ++i)
		{
			this.handCardsOrigin[i] = this.handCards[i].transform.localPosition;
		}

		if(this.fingerAnimeObj != null) this.fingerAnimeObj.SetActive(false);

		this.headFrameList = new List<RawImage>();
		this.headFrameList.Add(this.headFrameImage);

		this.extraBonusObj.SetActive(false);

		// Each seat gets a random personality in [0.1, 0.8]; the other AI parameters are the same
		// for every seat.
		this.playerAI = new PlayerAI();
		this.playerAI.personality = Random.Range(0.1f, 0.8f);
		this.playerAI.profit = 0.9f;
		this.playerAI.callAddition = 1f;
		this.playerAI.betRateTofold = 0.8f;
		this.playerAI.isCheater = false;
		this.playerAI.budgetRate = 0.05f;
		this.playerAI.winBoundary = 0.5f;
		this.playerAI.loseBoundary = 0.2f;
		this.playerAI.uncertainty = 0.3f;
	}

	public void randomAIMode()
	{
		this.playerAI.isCheater = false;
	}

	/// <summary>
	/// Swaps in a new avatar. When a profile is already set, it destroys that profile, clears the
	/// head texture, and hides every pooled frame before applying the new one.
	/// </summary>
	public void setProfile(CPUProfile profile, bool isBig)
	{
		// Frames are only hidden here, so on the first call headFrameImage keeps whatever state
		// the scene gave it when the new profile has no frames.
		if(this.headProfile != null)
		{
			this.headProfile.Destroy();
			this.headImage.texture = null;
			for(int i=0; i<this.headFrameList.Count; ++i)
			{
				this.headFrameList[i].texture = null;
				this.headFrameList[i].gameObject.SetActive(false);
			}
		}

		this.headProfile = profile;
		
		// The profile's own object is hidden; this seat only borrows its sprite, textures, colours
		// and materials.
		if(profile.profile != null) profile.profile.SetActive(false);

		this.playerLevelText.text = profile.level.ToString();
		this.playerNameText.text = profile.name;
		
		this.headImage.texture = profile.profileSprite;
		this.headImage.SetNativeSize();
		
		// The big layout shrinks the head to 0.85 and the frames to 0.8; the small layout uses
		// 0.65 and 0.6 and moves the level label closer in.
		if(isBig)
		{
			this.headImage.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
			this.headFrameList[0].transform.parent.localScale = new Vector3(0.8f, 0.8f, 1f);
			this.playerLevelText.transform.localPosition = new Vector3(60f, -20f, 0f);
		}
		else
		{
			this.headImage.transform.localScale = new Vector3(0.65f, 0.65f, 1f);
			this.headFrameList[0].transform.parent.localScale = new Vector3(0.6f, 0.6f, 1f);
			this.playerLevelText.transform.localPosition = new Vector3(45f, -15f, 0f);
		}

		// frameColors and frameMaterials are read with the same index as frameTextures, so they
		// must be at least as long.
		for(int i=0; i<profile.frameTextures.Length; ++i)
		{
			RawImage frame = null;
			// The pool grows only when needed. For example, with one pooled frame and three
			// textures, entry 0 is reused and two clones are added; a later two-frame profile
			// reuses entries 0 and 1.
			if(i < this.headFrameList.Count) frame = this.headFrameList[i];
			else
			{
				// The clone copies frame 0's parent, position, rotation and scale, with depth
				// forced to 0, so every frame stacks on the same spot.
				GameObject go = Instantiate(this.headFrameList[0].gameObject);
				go.transform.SetParent(this.headFrameList[0].transform.parent);
				go.transform.localPosition = this.headFrameList[0].transform.localPosition;
				go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0f);
				go.transform.localEulerAngles = this.headFrameList[0].transform.localEulerAngles;
				go.transform.localScale = this.headFrameList[0].transform.localScale;

				frame = go.GetComponent<RawImage>();
				this.headFrameList.Add(frame);
			}

			frame.gameObject.SetActive(true);
			frame.texture = profile.frameTextures[i];
			frame.color = profile.frameColors[i];
			frame.material = profile.frameMaterials[i];
			frame.SetNativeSize();
		}
	}

	/// <summary>
	/// With no duration, it sets front and back visibility at once. Otherwise two tracks run
	/// together. One squeezes the card to zero width over 0.4·d, swaps faces while it is edge-on,
	/// and widens it again over 0.4·d. The other slides it 80 left over 0.45·d, pauses 0.1·d, and
	/// returns it over 0.45·d. With d = 1, the faces swap at 0.4 s and the card is home at 1.0 s.
	/// isFlipToBurn true leaves the back showing.
	/// </summary>
	static public void FlipCardAnime(float duration, PokerCard flipTarget, bool isFlipToBurn)
	{
		if(duration <= 0)
		{
			flipTarget.bgBack.gameObject.SetActive(isFlipToBurn);
			flipTarget.bgFront.gameObject.SetActive(!isFlipToBurn);
			flipTarget.flowerImage.gameObject.SetActive(!isFlipToBurn);
			flipTarget.numberImage.gameObject.SetActive(!isFlipToBurn);
			return;
		}

		// The position is read before the tween so the return leg lands exactly where the card
		// started.
		GAudio.playSFX("ShowhandSounds/card2", 0.1f);

		Vector3 oldPos = flipTarget.transform.localPosition;
		CocosAction.RunAction(flipTarget.gameObject, CCSpawn.Create(
			CCSequence.Create(
				CCEaseOut.Create(CCScaleTo.Create(flipTarget.gameObject, 0.4f * duration, new Vector3(0f, 1.3f, 1f)), 2),
				CCSetActive.Create(flipTarget.bgBack.gameObject, isFlipToBurn),
				CCSetActive.Create(flipTarget.bgFront.gameObject, !isFlipToBurn),
				CCSetActive.Create(flipTarget.flowerImage.gameObject, !isFlipToBurn),
				CCSetActive.Create(flipTarget.numberImage.gameObject, !isFlipToBurn),
				CCEaseIn.Create(CCScaleTo.Create(flipTarget.gameObject, 0.4f * duration, new Vector3(1f, 1f, 1f)), 2)
			),
			CCSequence.Create(
				CCEaseOut.Create(CCMoveBy.Create(flipTarget.gameObject, 0.45f * duration, new Vector3(-80f, 0f, 0f), CCCoordinate.Local), 2),
				CCDelayTime.Create(0.1f * duration),
				CCEaseInOut.Create(CCMoveTo.Create(flipTarget.gameObject, 0.45f * duration, oldPos, CCCoordinate.Local), 2)
			)
		));
	}

	/// <summary>
	/// Only ZH_TW and EN_US are recognised; with any other language both waiting labels are hidden.
	/// </summary>
	public void resetLanguage()
	{
		if(this.selectHintText != null) this.selectHintText.text = GameSystem.GetText("TEXT_SELECT_INFO");

		this.waitingZHTWObj.SetActive(GameSystem.Sys().language == "ZH_TW");
		this.waitingENUSObj.SetActive(GameSystem.Sys().language == "EN_US");

		this.resetBetActionLanguage();
	}
	
	/// <summary>
	/// Shows the label object that matches the language and writes the stored decision name into
	/// it. A language other than ZH_TW writes into the EN_US text, which stays hidden unless the
	/// language is EN_US.
	/// </summary>
	void resetBetActionLanguage()
	{
		string language = GameSystem.Sys().language;

		if(this.betActionTextZHTW != null) this.betActionTextZHTW.gameObject.SetActive(language == "ZH_TW");
		if(this.betActionTextENUS != null) this.betActionTextENUS.gameObject.SetActive(language == "EN_US");
		
		Text betActionText = null;
		if(language == "ZH_TW")
		{
			if(this.betActionTextZHTW != null) betActionText = this.betActionTextZHTW;
		}
		else
		{
			if(this.betActionTextENUS != null) betActionText = this.betActionTextENUS;
		}

		if(betActionText != null) betActionText.text = GameSystem.GetDecisionName(this.betActionDecisionType);
	}

	/// <summary>
	/// Uses the same language pattern as resetBetActionLanguage, writing the card-set name for
	/// type.
	/// </summary>
	void setCardSetText(int type)
	{
		string language = GameSystem.Sys().language;

		if(this.cardSetTextZHTW != null) this.cardSetTextZHTW.gameObject.SetActive(language == "ZH_TW");
		if(this.cardSetTextENUS != null) this.cardSetTextENUS.gameObject.SetActive(language == "EN_US");

		Text cardSetText = null;
		if(language == "ZH_TW")
		{
			if(this.cardSetTextZHTW != null) cardSetText = this.cardSetTextZHTW;
		}
		else
		{
			if(this.cardSetTextENUS != null) cardSetText = this.cardSetTextENUS;
		}

		if(cardSetText != null) cardSetText.text = GameSystem.GetCardSetText(type);
	}

	/// <summary>
	/// Lets the player peek at the first or last card. Each finished touch on a card whose back is
	/// showing toggles that back between full and half alpha. Folded players are ignored.
	/// </summary>
	public void updateLookCard(GTouch fullScreenTouch)
	{
		if(this.dataPlayer != null && this.dataPlayer.getLastDecision() == Player.DecisionType.Fold) return;

		if(this.firstCardTouch != null && this.firstCardTouch.getState() == (int)eGTouchState.END && this.handCards[0].bgBack.gameObject.activeSelf)
		{
			// The alpha comes from the old flag value: with the flag false, the back drops to 0.5
			// and the flag becomes true; the next tap restores 1.
			this.handCards[0].bgBack.color = new Color(1f, 1f, 1f, this.firstCardFlag ? 1f : 0.5f);
			this.firstCardFlag = !this.firstCardFlag;
			GAudio.playSFX("ShowhandSounds/click");
		}

		if(this.lastCardTouch != null && this.lastCardTouch.getState() == (int)eGTouchState.END && this.handCards[4].bgBack.gameObject.activeSelf)
		{
			this.handCards[4].bgBack.color = new Color(1f, 1f, 1f, this.lastCardFlag ? 1f : 0.5f);
			this.lastCardFlag = !this.lastCardFlag;
			GAudio.playSFX("ShowhandSounds/click");
		}
	}

	/// <summary>
	/// The hint is forced off once either card has been peeked. Its world position is copied from
	/// the card, then shifted 20 to the right in local space.
	/// </summary>
	public void setFingerAnime(bool enable, int cardIndex=0)
	{
		if(this.fingerAnimeObj != null)
		{
			if(this.firstCardFlag || this.lastCardFlag) enable = false;
			this.fingerAnimeObj.SetActive(enable);
			this.fingerAnimeObj.transform.position = this.handCards[cardIndex].transform.position;
			this.fingerAnimeObj.transform.localPosition += new Vector3(20f, 0);
		}
	}

	/// <summary>
	/// Enters card-select mode. Cards 0 and 4 get every layer shown, their backs fading out over
	/// duration so the faces show, and a glow pulsing 0→1→0 every second until closeSelectCard
	/// stops it. The other cards get a black mask fading up to half alpha.
	/// </summary>
	public void openSelectCard(float duration)
	{
		this.selectHintObj.SetActive(true);
		CCuGUI.SetAlpha(this.selectHintObj, 0f, true);

		List<CCActionInterval> actions = new List<CCActionInterval>();
		for(int i=0; i<this.handCards.Length; ++i)
		{
			if(i == 0 || i == 4)
			{
				this.handCards[i].bgBack.gameObject.SetActive(true);
				this.handCards[i].bgFront.gameObject.SetActive(true);
				this.handCards[i].flowerImage.gameObject.SetActive(true);
				this.handCards[i].numberImage.gameObject.SetActive(true);

				this.handCards[i].glowEffectImg.gameObject.SetActive(true);
				CCuGUI.SetAlpha(this.handCards[i].glowEffectImg, 0f, true);

				actions.Add(CCuGUIAlphaTo.Create(duration, this.handCards[i].bgBack, 0f, true));
				CocosAction.RunAction(this.handCards[i].glowEffectImg.gameObject, CCRepeatForever.Create(CCSequence.Create(
					CCuGUIAlphaTo.Create(0.5f, this.handCards[i].glowEffectImg, 0f, 1f, true),
					CCuGUIAlphaTo.Create(0.5f, this.handCards[i].glowEffectImg, 1f, 0f, true)
				)));
			}
			else
			{
				this.handCards[i].maskImg.gameObject.SetActive(true);
				this.handCards[i].maskImg.color = new Color(0f, 0f, 0f, 0f);
				actions.Add(CCuGUIAlphaTo.Create(duration, this.handCards[i].maskImg, 0.5f, true));
			}
		}

		// The hint fade, the mask and back fades, and the 10-unit lift of cards 0 and 4 all run as
		// one spawn on selectHintObj's runner.
		CocosAction.RunAction(this.selectHintObj, CCSpawn.Create(
			CCuGUIAlphaTo.Create(duration, this.selectHintObj, 1f, true),
			CCSpawn.Create(actions.ToArray()),
			CCMoveBy.Create(this.handCards[0].gameObject, duration, new Vector3(0f, 10f, 0f), CCCoordinate.Local),
			CCMoveBy.Create(this.handCards[4].gameObject, duration, new Vector3(0f, 10f, 0f), CCCoordinate.Local)
		));
	}

	/// <summary>
	/// Reverses openSelectCard. It stops the glow loops, fades the backs of cards 0 and 4 back to
	/// opaque, fades and disables the glows and masks, returns cards 0 and 4 to their cached
	/// origins, and finally disables the hint.
	/// </summary>
	public void closeSelectCard(float duration)
	{
		List<CCActionInterval> actions = new List<CCActionInterval>();
		for(int i=0; i<this.handCards.Length; ++i)
		{
			if(i == 0 || i == 4)
			{
				CocosAction.StopAllActions(this.handCards[i].glowEffectImg.gameObject);

				actions.Add(CCuGUIAlphaTo.Create(duration, this.handCards[i].bgBack, 1f, true));
				actions.Add(CCSequence.Create(
					CCuGUIAlphaTo.Create(duration, this.handCards[i].glowEffectImg, 0f, true),
					CCSetActive.Create(this.handCards[i].glowEffectImg.gameObject, false)
				));
			}
			else
			{
				actions.Add(CCSequence.Create(
					CCuGUIAlphaTo.Create(duration, this.handCards[i].maskImg, 0f, true),
					CCSetActive.Create(this.handCards[i].maskImg.gameObject, false)
				));
			}
		}
		
		// Peek flags are cleared at once, not at the end of the animation, so setFingerAnime works
		// again straight away.
		this.firstCardFlag = false;
		this.lastCardFlag = false;

		CocosAction.RunAction(this.selectHintObj, CCSequence.Create(
			CCSpawn.Create(
				CCuGUIAlphaTo.Create(duration, this.selectHintObj, 0f, true),
				CCSpawn.Create(actions.ToArray()),
				CCMoveTo.Create(this.handCards[0].gameObject, duration, this.handCardsOrigin[0], CCCoordinate.Local),
				CCMoveTo.Create(this.handCards[4].gameObject, duration, this.handCardsOrigin[4], CCCoordinate.Local)
			),
			CCSetActive.Create(this.selectHintObj, false)
		));
	}

	/// <summary>
	/// Pulses the glow on every hand card, active or not, until closeWinEffect.
	/// </summary>
	public void openWinEffect()
	{
		for(int i=0; i<this.handCards.Length; ++i)
		{
			this.handCards[i].glowEffectImg.gameObject.SetActive(true);
			CCuGUI.SetAlpha(this.handCards[i].glowEffectImg, 0f, true);
			CocosAction.RunAction(this.handCards[i].glowEffectImg.gameObject, CCRepeatForever.Create(CCSequence.Create(
				CCuGUIAlphaTo.Create(0.5f, this.handCards[i].glowEffectImg, 0f, 1f, true),
				CCuGUIAlphaTo.Create(0.5f, this.handCards[i].glowEffectImg, 1f, 0f, true)
			)));
		}
	}

	public void closeWinEffect()
	{
		for(int i=0; i<this.handCards.Length; ++i)
		{
			// The pulse loop must be stopped first, or it would keep overriding the 0.2 s
			// fade-out.
			CocosAction.StopAllActions(this.handCards[i].glowEffectImg.gameObject);
			CocosAction.RunAction(this.handCards[i].glowEffectImg.gameObject, CCSequence.Create(
				CCuGUIAlphaTo.Create(0.2f, this.handCards[i].glowEffectImg, 0f, true),
				CCSetActive.Create(this.handCards[i].glowEffectImg.gameObject, false)
			));
		}
	}

	public void retire(float duration)
	{
		// The world origin expressed in the parent's local space; the seat exits directly away
		// from it.
		Vector3 centerPos = transform.parent.InverseTransformPoint(new Vector3(0, 0, 0));
		// The seat fades out while sliding 300 units outward with a strong ease-in. For example, a
		// seat resting at (300, 0) with the centre at (0, 0) moves towards (600, 0). Because this
		// is a relative move, it starts from wherever the seat currently is.
		CocosAction.RunAction(this.gameObject, CCSequence.Create(
			CCSpawn.Create(
				CCuGUIAlphaTo.Create(duration, this.gameObject, 0f, true),
				CCEaseIn.Create(CCMoveBy.Create(this.gameObject, duration,
					(this.playerOrigin - centerPos).normalized * 300f,
					CCCoordinate.Local
				), 5)
			),
			CCCallFunc.Create(this.gameObject, "onRetireEnd", null)
		));
	}
	void onRetireEnd()
	{
		// The position is restored so a later joinForWaiting starts from the rest position.
		gameObject.SetActive(false);
		transform.localPosition = this.playerOrigin;
		isJoinGame = false;
	}

	/// <summary>
	/// Mirror of retire. The seat is placed 300 units outward at alpha 0, then slides in to its
	/// rest position while fading only to half alpha. The waiting badge stays hidden during the
	/// slide.
	/// </summary>
	public void joinForWaiting(float duration)
	{
		Vector3 centerPos = transform.parent.InverseTransformPoint(new Vector3(0, 0, 0));

		this.gameObject.SetActive(true);
		this.waitingObj.SetActive(false);
		CCuGUI.SetAlpha(this.gameObject, 0f, true);
		transform.localPosition = this.playerOrigin + ((this.playerOrigin - centerPos).normalized * 300f);
		CocosAction.RunAction(this.gameObject, CCSequence.Create(
			CCSpawn.Create(
				CCuGUIAlphaTo.Create(duration, this.gameObject, 0.5f, true),
				CCEaseOut.Create(CCMoveTo.Create(this.gameObject, duration,
					this.playerOrigin,
					CCCoordinate.Local
				), 5)
			),
			CCCallFunc.Create(this.gameObject, "onJoinEnd", null)
		));
	}
	void onJoinEnd()
	{
		CCuGUI.SetAlpha(this.waitingObj, 1f, true);
		// The badge is shown only if the player is still WAITING once the slide ends.
		this.waitingObj.SetActive(this.dataPlayer.state == ShowHand.Player.WAITING);
	}

	/// <summary>
	/// Face layers under any visible back are hidden first. The seat then fades to half alpha if
	/// the last decision was Fold, or to full alpha otherwise, and openCardNumbers runs when the
	/// fade ends.
	/// </summary>
	public void fadeIn(float duration)
	{
		CCuGUI.SetAlpha(this.gameObject, 0f, true);
		for(int i=0; i<this.handCards.Length; ++i)
		{
			if(this.handCards[i].bgBack.gameObject.activeSelf)
			{
				this.handCards[i].bgFront.gameObject.SetActive(false);
				this.handCards[i].flowerImage.gameObject.SetActive(false);
				this.handCards[i].numberImage.gameObject.SetActive(false);
			}
		}

		CocosAction.RunAction(this.gameObject, CCSequence.Create(
			CCuGUIAlphaTo.Create(duration, this.gameObject, this.dataPlayer.getLastDecision() == Player.DecisionType.Fold ? 0.5f : 1.0f, true),
			CCCallFunc.Create(this.gameObject, "openCardNumbers", null)
		));
	}
	/// <summary>
	/// Restores face layers on every card slot, but only for a player who is PLAYING and has not
	/// folded.
	/// </summary>
	void openCardNumbers()
	{
		if(this.dataPlayer == null) return;
		if(this.dataPlayer.state != Player.PLAYING) return;
		if(this.dataPlayer.getLastDecision() == Player.DecisionType.Fold) return;
		
		for(int i=0; i<this.handCards.Length; ++i)
		{
				this.handCards[i].bgFront.gameObject.SetActive(true);
				this.handCards[i].flowerImage.gameObject.SetActive(true);
				this.handCards[i].numberImage.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Applies the model state with no animation. It clears peeks, glows and masks. A folded player
	/// shows just card 0 face-down. Otherwise one slot is shown per dealt card. The dealer marker,
	/// bet bubble and money labels are then set immediately.
	/// </summary>
	public void updatePlayer(Core core)
	{
		if(this.dataPlayer == null) return;

		this.firstCardFlag = false;
		this.lastCardFlag = false;

		for(int i=0; i<this.handCards.Length; ++i)
		{
			this.handCards[i].glowEffectImg.gameObject.SetActive(false);
			if(this.handCards[i].maskImg != null) this.handCards[i].maskImg.gameObject.SetActive(false);

			if(this.dataPlayer.getLastDecision() == Player.DecisionType.Fold)
			{
				if(i == 0)
				{
					this.handCards[i].gameObject.SetActive(true);
					this.handCards[i].bgBack.gameObject.SetActive(true);
					this.handCards[i].bgFront.gameObject.SetActive(false);
					this.handCards[i].flowerImage.gameObject.SetActive(false);
					this.handCards[i].numberImage.gameObject.SetActive(false);
				}
				else
				{
					this.handCards[i].gameObject.SetActive(false);
				}
			}
			else
			{
				if(i < this.dataPlayer.getCards().Count)
				{
					this.handCards[i].gameObject.SetActive(true);
					setHandCard(i, this.dataPlayer.getCards()[i]);
				}
				else
				{
					this.handCards[i].gameObject.SetActive(false);
				}
			}
		}

		if(this.selectHintObj != null) this.selectHintObj.SetActive(false);
		this.cardSetObj.SetActive(false);
		// The marker is shown only when this seat's player is the core's current bettor.
		this.dealerAnime(0f, this.dataPlayer == core.getBeterPlayer(), true);
		this.betAction(0f, this.dataPlayer.getLastDecision(), true);
		this.moneyAnimation(0f, this.dataPlayer.gameMoney, this.dataPlayer.roundBet, true);
	}

	public void setPlayer(Player player)
	{
		this.dataPlayer = player;
	}

	/// <summary>
	/// Calls init itself, so it is valid before Start. The immediate path hides cards, masks,
	/// glows, the hint and the card set, and resets alpha. The animated path fades the card set,
	/// gathers the cards and fades the waiting badge. Both paths then close the dealer marker and
	/// bet bubble and show current money, or zero when no player is set.
	/// </summary>
	public void resetPlayer(float duration, bool immediate)
	{
		this.init();

		this.firstCardFlag = false;
		this.lastCardFlag = false;

		if(immediate || duration <= 0)
		{
			for(int i=0; i<this.handCards.Length; ++i)
			{
				this.handCards[i].glowEffectImg.gameObject.SetActive(false);
				if(this.handCards[i].maskImg != null) this.handCards[i].maskImg.gameObject.SetActive(false);
			}

			if(this.selectHintObj != null) this.selectHintObj.SetActive(false);
			this.cardSetObj.SetActive(false);
			for(int i=0; i<this.handCards.Length; ++i)
			{
				this.handCards[i].gameObject.SetActive(false);
			}

			CCuGUI.SetAlpha(this.gameObject, 1f, true);
			this.waitingObj.SetActive(false);
		}
		else
		{
			if(this.cardSetObj.activeSelf)
			{
				CocosAction.RunAction(this.cardSetObj, CCSequence.Create(
					CCuGUIColorTo.Create(duration, this.cardSetObj, new Color(1f, 1f, 1f, 1f), new Color(1f, 1f, 1f, 0f), true),
					CCSetActive.Create(this.cardSetObj, false)
				));
			}

			this.collectHandCards(duration, true);
			CocosAction.RunAction(this.gameObject, CCuGUIAlphaTo.Create(duration, this.gameObject, 1f, true));
			CocosAction.RunAction(this.waitingObj, CCSequence.Create(
				CCuGUIAlphaTo.Create(duration, this.waitingObj, 0f, true),
				CCSetActive.Create(this.waitingObj, false)
			));
		}

		if(this.outAnimeTask != null) this.outAnimeTask.gameObject.SetActive(false);
		this.dealerAnime(duration, false, immediate);
		this.betAction(duration, Player.DecisionType.None, immediate);

		if(this.dataPlayer != null)
		{
			this.moneyAnimation(duration, this.dataPlayer.gameMoney, this.dataPlayer.roundBet, immediate);
		}
		else
		{
			this.moneyAnimation(duration, 0, 0, immediate);
		}
	}

	/// <summary>
	/// Gathers the cards onto card 0's spot but leaves the last shown card stacked there, visible.
	/// </summary>
	public void collectHandCardsWithNoReset(float duration)
	{
		this.collectHandCards(duration, false);
	}
	/// <summary>
	/// Every card slides to card 0's origin over half the duration. unitDuration is the speed
	/// needed for the last slot to cover its distance in that time. For example, with duration 1
	/// and the last slot 200 away, the speed is 400/s, so a card 100 away fades in 0.25 s. Only the
	/// highest active slot waits or fades; every other card is disabled and sent home on arrival.
	/// </summary>
	void collectHandCards(float duration, bool alsoAlphaAndReset)
	{
		Vector3 collectPos = this.handCardsOrigin[0];
		float lastLength = Vector3.Distance(this.handCards[this.handCards.Length-1].transform.localPosition, collectPos);
		float unitDuration = duration <= 0 ? 0 : lastLength / (duration * 0.5f);

		bool hasRealCard = false;
		for(int i=0; i<this.handCards.Length; ++i)
		{
			if(this.handCards[i].bgBack.gameObject.activeSelf)
			{
				this.handCards[i].bgFront.gameObject.SetActive(false);
				this.handCards[i].flowerImage.gameObject.SetActive(false);
				this.handCards[i].numberImage.gameObject.SetActive(false);
			}

			if(duration <= 0)
			{
				this.handCards[i].gameObject.SetActive(false);
			}
			else
			{
				// Set for every slot once duration is positive, so the sound plays once per
				// animated call on a non-empty array.
				hasRealCard = true;
				float len = Vector3.Distance(this.handCards[i].transform.localPosition, collectPos);
				CocosAction.RunAction(this.handCards[i].gameObject, CCSequence.Create(
					CCEaseOut.Create(CCMoveTo.Create(this.handCards[i].gameObject, duration * 0.5f, collectPos, CCCoordinate.Local), 2),
					i == this.getAvailableHandCardCount() - 1 ?
					(alsoAlphaAndReset ?
						(CCFiniteTimeAction)CCSequence.Create(CCuGUIAlphaTo.Create(len / unitDuration, this.handCards[i].gameObject, 1f, 0f, true),
						CCSetActive.Create(this.handCards[i].gameObject, false),
						CCuGUISetAlpha.Create(this.handCards[i].gameObject, 1f, true),
						CCSetPosition.Create(this.handCards[i].gameObject, this.handCardsOrigin[i], CCCoordinate.Local)
						) : CCDelayTime.Create(duration * 0.5f)
					) :
					CCSequence.Create(
						CCSetActive.Create(this.handCards[i].gameObject, false),
						CCSetPosition.Create(this.handCards[i].gameObject, this.handCardsOrigin[i], CCCoordinate.Local)
					)
				));
			}
		}

		if(hasRealCard) GAudio.playSFX("ShowhandSounds/card1", 0.1f);
	}

	/// <summary>
	/// Returns the highest active index plus one, not the number of active cards. For example, with
	/// slots 0, 1 and 3 active it returns 4.
	/// </summary>
	public int getAvailableHandCardCount()
	{
		for(int i=this.handCards.Length-1; i>=0; --i)
			if(this.handCards[i].gameObject.activeSelf)
				return i + 1;
		return 0;
	}

	/// <summary>
	/// Animated cases: a seat that is already dealer pulses to 1.3 over 0.4·d and settles over
	/// 0.6·d. A new dealer pops from 0 to 1.3 over 0.6·d and settles over 0.4·d. A seat losing the
	/// marker shrinks to 0 over d and is then disabled. A non-dealer whose marker is already hidden
	/// is left alone.
	/// </summary>
	public void dealerAnime(float duration, bool isDealer, bool immediate)
	{
		if(immediate || duration <= 0)
		{
			this.dealerObj.SetActive(isDealer);
		}
		else
		{
			if(isDealer)
			{
				if(this.dealerObj.activeSelf)
				{
					CocosAction.RunAction(this.dealerObj, CCSequence.Create(
						CCEaseIn.Create(CCScaleTo.Create(this.dealerObj, duration * 0.4f, new Vector3(1.3f, 1.3f, 1.3f)), 2),
						CCEaseBackIn.Create(CCScaleTo.Create(this.dealerObj, duration * 0.6f, Vector3.one))
					));
				}
				else
				{
					this.dealerObj.SetActive(true);
					this.dealerObj.transform.localScale = Vector3.zero;
					CocosAction.RunAction(this.dealerObj, CCSequence.Create(
						CCEaseOut.Create(CCScaleTo.Create(this.dealerObj, duration * 0.6f, new Vector3(1.3f, 1.3f, 1.3f)), 2),
						CCEaseIn.Create(CCScaleTo.Create(this.dealerObj, duration * 0.4f, Vector3.one), 2)
					));
				}
			}
			else
			{
				if(this.dealerObj.activeSelf)
				{
					CocosAction.RunAction(this.dealerObj, CCSequence.Create(
						CCEaseBackIn.Create(CCScaleTo.Create(this.dealerObj, duration, Vector3.zero)),
						CCSetActive.Create(this.dealerObj, false)
					));
				}
			}
		}
	}

	/// <summary>
	/// cards[i] maps to slot i, so cards.Count must not exceed handCards.Length. Slots that are
	/// already showing are skipped, which lets the caller pass the whole hand each round. count
	/// staggers only new cards by 0.2 s each: with two shown and three passed, just slot 2
	/// animates, with no delay.
	/// </summary>
	public void receiveCards(float duration, List<Card> cards)
	{
		int count = 0;
		for(int i=0; i<cards.Count; ++i)
		{
			if(!this.handCards[i].gameObject.activeSelf)
			{
				this.handCards[i].gameObject.SetActive(true);
				setHandCard(i, cards[i]);

				if(duration <= 0)
				{
					CCuGUI.SetAlpha(this.handCards[i].gameObject, 1f, true);
				}
				else
				{
					GAudio.playSFX("ShowhandSounds/card1", 0.1f);

					// Face layers under a back are hidden during the flight and switched back on
					// at the end, beneath the still-visible back.
					if(this.handCards[i].bgBack.gameObject.activeSelf)
					{
						this.handCards[i].bgFront.gameObject.SetActive(false);
						this.handCards[i].flowerImage.gameObject.SetActive(false);
						this.handCards[i].numberImage.gameObject.SetActive(false);
					}
					
					CCuGUI.SetAlpha(this.handCards[i].gameObject, 0f, true);
					Vector3 originPos = this.handCards[i].transform.localPosition;
					// The card starts 100 units to the right and eases back to the position it
					// held, fading in at the same time.
					this.handCards[i].transform.localPosition += new Vector3(100, 0);
					CocosAction.RunAction(this.handCards[i].gameObject, CCSequence.Create(
						CCDelayTime.Create(0.2f * count),
						CCSpawn.Create(
							CCEaseIn.Create(CCMoveTo.Create(this.handCards[i].gameObject, duration, originPos, CCCoordinate.Local), 2),
							CCEaseIn.Create(CCuGUIColorTo.Create(duration, this.handCards[i].gameObject, new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 1f), true), 5)
						),
						CCSetActive.Create(this.handCards[i].bgFront.gameObject, true),
						CCSetActive.Create(this.handCards[i].flowerImage.gameObject, true),
						CCSetActive.Create(this.handCards[i].numberImage.gameObject, true)
					));
				}
				++count;
			}
		}
	}

	/// <summary>
	/// In the immediate path, None and Fold hide the bubble; other decisions label it and show it
	/// at full size. In the animated path, None shrinks an open bubble away. Other decisions pop it
	/// in through getOpenAction. Fold is appended with a shrink-away, so it shows briefly and then
	/// vanishes.
	/// </summary>
	public void betAction(float duration, Player.DecisionType decisionType, bool immediate)
	{
		if(immediate || duration <= 0)
		{
			if(decisionType == Player.DecisionType.None || decisionType == Player.DecisionType.Fold)
			{
				this.betDialogueObj.SetActive(false);
			}
			else
			{
				this.betActionDecisionType = decisionType;
				this.resetBetActionLanguage();
				
				this.betDialogueObj.SetActive(true);
				this.betDialogueObj.transform.localScale = Vector3.one;
			}
		}
		else
		{
			if(decisionType == Player.DecisionType.None)
			{
				if(this.betDialogueObj.activeSelf)
				{
					GAudio.playSFX("ShowhandSounds/card1", 0.1f);

					CocosAction.RunAction(this.betDialogueObj, CCSequence.Create(
						CCEaseBackIn.Create(CCScaleTo.Create(this.betDialogueObj, duration, Vector3.zero)),
						CCSetActive.Create(this.betDialogueObj, false)
					));
				}
			}
			else
			{
				this.betActionDecisionType = decisionType;
				this.resetBetActionLanguage();

				CCActionInterval openAction = this.getOpenAction(duration);
				if(decisionType == Player.DecisionType.Fold)
				{
					openAction = CCSequence.Create(openAction, CCEaseBackIn.Create(CCScaleTo.Create(this.betDialogueObj, duration, Vector3.zero)), CCSetActive.Create(this.betDialogueObj, false));
				}

				CocosAction.RunAction(this.betDialogueObj, openAction);
			}
		}
	}

	/// <summary>
	/// Sound and activation happen here, when the action is built. An open bubble bumps to 1.3 over
	/// 0.33·d and bounces back over 0.66·d. A hidden one is activated at scale 0 and eases out to
	/// full size over d.
	/// </summary>
	CCActionInterval getOpenAction(float duration)
	{
		if(this.betDialogueObj.activeSelf)
		{
			GAudio.playSFX("ShowhandSounds/card1", 0.1f);
			return CCSequence.Create(
					CCScaleTo.Create(this.betDialogueObj, 0.33f * duration, new Vector3(1.3f, 1.3f, 1f)),
					CCEaseBounceOut.Create(CCScaleTo.Create(this.betDialogueObj, 0.66f * duration, Vector3.one))
				);
		}
		else
		{
			GAudio.playSFX("ShowhandSounds/card1", 0.1f);
			this.betDialogueObj.SetActive(true);
			this.betDialogueObj.transform.localScale = Vector3.zero;
			return CCEaseBackOut.Create(CCScaleTo.Create(this.betDialogueObj, duration, Vector3.one));
		}
	}

	/// <summary>
	/// Both labels tween from the value currently displayed, parsed back from their text, to the
	/// new amounts. oldBetMoney is read before the tweens run, so it is still the displayed value.
	/// </summary>
	public void moneyAnimation(float duration, double gameMoney, double betMoney, bool immediate)
	{
		if(immediate || duration <= 0)
		{
			GameSystem.SetMoneyText(this.gameMoneyText, gameMoney);
			GameSystem.SetMoneyText(this.betMoneyText, betMoney);
		}
		else
		{
			CCActionInterval action = CCSpawn.Create(
				GameSystem.TweenMoneyText(duration, this.gameMoneyText, GameSystem.GetMoneyText(this.gameMoneyText), gameMoney),
				GameSystem.TweenMoneyText(duration, this.betMoneyText, GameSystem.GetMoneyText(this.betMoneyText), betMoney)
			);

			double oldBetMoney = GameSystem.GetMoneyText(this.betMoneyText);
			if(betMoney > oldBetMoney)
			{
				GAudio.playSFX("ShowhandSounds/chip2");

				// A cloned label shows the increase and floats up 40 units while fading over
				// 1.5·d, then is destroyed. For example, a shown bet of 100 rising to 250 spawns a
				// green "+150" label.
				GameObject go = Instantiate(this.betMoneyText.gameObject);
				go.transform.SetParent(this.betMoneyText.transform.parent);
				go.transform.localScale = this.betMoneyText.transform.localScale;
				go.transform.localPosition = this.betMoneyText.transform.localPosition;
				Text text = go.GetComponent<Text>();
				text.text = "+" + GameSystem.GetMoneyTextFormat(betMoney - oldBetMoney);
				text.color = betMoney > oldBetMoney ? Color.green : Color.red;

				CocosAction.RunAction(go, CCSequence.Create(
					CCSpawn.Create(
						CCMoveBy.Create(go, duration * 1.5f, new Vector3(0, 40, 0), CCCoordinate.Local),
						CCuGUIColorTo.Create(duration * 1.5f, text,
							new Color(text.color.r, text.color.g, text.color.b, 1f),
							new Color(text.color.r, text.color.g, text.color.b, 0f), false)
					),
					CCDestroy.Create(go, false)
				));
			}
			else if(betMoney < oldBetMoney)
			{
				// When the bet falls, playChipSFX is driven by name from a 0→1 tween for the same
				// duration.
				action = CCSpawn.Create(action, CCActionTween.Create(duration, this.gameObject, "playChipSFX", 0, 1));
			}

			CocosAction.RunAction(this.gameObject, action);
		}
	}

	/// <summary>
	/// The panel is activated at alpha 0 and then fades in, so repeat calls always start from
	/// invisible.
	/// </summary>
	public void showCardSet(float duration, ShowHand.Card.CardSet cardSet)
	{
		this.cardSetObj.SetActive(true);
		GameSystem.SetGraphicAlpha(this.cardSetObj, 0f, true);
		
		setCardSetText(cardSet.type);
		CocosAction.RunAction(this.cardSetObj, CCuGUIAlphaTo.Create(duration, this.cardSetObj, 1f, true));
	}

	/// <summary>
	/// Returns the length of the "Out" clip so the caller can wait for it. In parallel, one sound
	/// plays, then 0.8 s later a second sound plays and the screen shakes.
	/// </summary>
	public float gameOut()
	{
		if(this.outAnimeTask == null) return 0f;
		
		string key = "Out";
		float duration = this.outAnimeTask.GetDuration(key);
		this.outAnimeTask.Run(key);
		CocosAction.RunAction(this.outAnimeTask.gameObject, CCSequence.Create(
			CCCallFunc.Create(this.gameObject, "playSFX", "ShowhandSounds/showhang_xx"),
			CCDelayTime.Create(0.8f),
			CCCallFunc.Create(this.gameObject, "playSFX", "ShowhandSounds/out"),
			CCCallFunc.Create(this.gameObject, "shakeScreen", null)
		));

		return duration;
	}
	/// <summary>
	/// Called by name from gameOut's CCCallFunc.
	/// </summary>
	void playSFX(string key)
	{
		GAudio.playSFX(key);
	}
	/// <summary>
	/// Called by name from gameOut's CCCallFunc.
	/// </summary>
	void shakeScreen()
	{
		GamePlay.Game().shakeScreen();
	}

	/// <summary>
	/// The back is shown only for a burn card. The face layers are always enabled, so peeking or
	/// fading the back reveals the face beneath it.
	/// </summary>
	void setHandCard(int index, Card card)
	{
		this.handCards[index].bgBack.gameObject.SetActive(card.isBurnCard);
		this.handCards[index].bgFront.gameObject.SetActive(true);
		this.handCards[index].flowerImage.gameObject.SetActive(true);
		this.handCards[index].numberImage.gameObject.SetActive(true);

		this.handCards[index].setCard(card);
	}

	/// <summary>
	/// Called by name from the tween in moneyAnimation; the value is ignored and each call plays a
	/// quiet chip sound.
	/// </summary>
	void playChipSFX(double value)
	{
		GAudio.playSFX("ShowhandSounds/chip2", 0.08f);
	}

	public Player.Decision MakeDecision(Player.DecisionType[] possibleDecisions, Core core, Player player)
	{
		return this.playerAI.MakeDecision(possibleDecisions, core, player);
	}

	/// <summary>
	/// Returns -1 while GamePlay's playerFlipSelectFlag is set; otherwise it returns the AI's
	/// choice.
	/// </summary>
	public int FlipCard(Core core, Player player)
	{
		if(GamePlay.Game().playerFlipSelectFlag) return -1;
		return this.playerAI.FlipCard(core, player);
	}
}
