using UnityEngine;
using Xunit;
using static TestGame;

// The action library (issue 4): actions run by CocosAction and stepped by the engine's frames of
// 1/30 s.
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

	static readonly Dictionary<string, Func<CCActionInterval, CCActionInterval>> Eases = new()
	{
		["In"] = a => CCEaseIn.Create(a, 2),
		["Out"] = a => CCEaseOut.Create(a, 2),
		["InOut"] = a => CCEaseInOut.Create(a, 2),
		["ExponentialIn"] = a => CCEaseExponentialIn.Create(a),
		["ExponentialOut"] = a => CCEaseExponentialOut.Create(a),
		["ExponentialInOut"] = a => CCEaseExponentialInOut.Create(a),
		["SineIn"] = a => CCEaseSineIn.Create(a),
		["SineOut"] = a => CCEaseSineOut.Create(a),
		["SineInOut"] = a => CCEaseSineInOut.Create(a),
		["ElasticIn"] = a => CCEaseElasticIn.Create(a),
		["ElasticOut"] = a => CCEaseElasticOut.Create(a),
		["ElasticInOut"] = a => CCEaseElasticInOut.Create(a),
		["BackIn"] = a => CCEaseBackIn.Create(a),
		["BackOut"] = a => CCEaseBackOut.Create(a),
		["BounceOut"] = a => CCEaseBounceOut.Create(a),
	};

	[Fact]
	public void SequenceMovesWaitsAndCallsBackOnceWhenItsTimeIsUp()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("Mover");
		ActionReceiver receiver = go.AddComponent<ActionReceiver>();

		// Made without a target, the move acts on the owner. 0.18 s in all: up in the 6th frame.
		CocosAction.RunAction(go, CCSequence.Create(
			CCMoveBy.Create(0.09f, new Vector3(3, 0, 0), CCCoordinate.Local),
			CCDelayTime.Create(0.09f),
			CCCallFunc.Create(go, "onDone")));

		EngineHost.RunFrames(5);
		Assert.Equal(3f, go.transform.localPosition.x, 4);
		Assert.Equal(0, receiver.doneCalls);

		EngineHost.RunFrame();
		Assert.Equal(1, receiver.doneCalls);

		EngineHost.RunFrames(5);
		Assert.Equal(1, receiver.doneCalls);
	}

	[Fact]
	public void SpawnEndsWithItsLongestPart()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("Window");
		ActionReceiver receiver = go.AddComponent<ActionReceiver>();
		go.transform.localScale = new Vector3(1, 1, 1);

		// 0.27 s: up in the 9th frame.
		CocosAction.RunAction(go, CCSequence.Create(
			CCSpawn.Create(
				CCMoveTo.Create(go, 0.09f, new Vector3(1, 0, 0), CCCoordinate.Local),
				CCScaleTo.Create(go, 0.27f, new Vector3(2, 2, 2))),
			CCCallFunc.Create(go, "onDone")));

		EngineHost.RunFrames(8);
		Assert.Equal(1f, go.transform.localPosition.x, 4);
		Assert.True(go.transform.localScale.x < 2f);
		Assert.Equal(0, receiver.doneCalls);

		EngineHost.RunFrame();
		Assert.Equal(2f, go.transform.localScale.x, 4);
		Assert.Equal(1, receiver.doneCalls);
	}

	[Theory]
	[InlineData("In", 0f, 0.25f, 1f)]
	[InlineData("Out", 0f, 0.7071f, 1f)]
	[InlineData("InOut", 0f, 0.5f, 1f)]
	[InlineData("ExponentialIn", 0f, 0.03025f, 0.999f)]
	[InlineData("ExponentialOut", 0f, 0.96875f, 1f)]
	[InlineData("ExponentialInOut", 0.000488f, 0.5f, 0.99951f)]
	[InlineData("SineIn", 0f, 0.2929f, 1f)]
	[InlineData("SineOut", 0f, 0.7071f, 1f)]
	[InlineData("SineInOut", 0f, 0.5f, 1f)]
	[InlineData("ElasticIn", 0f, -0.015625f, 1f)]
	[InlineData("ElasticOut", 0f, 1.015625f, 1f)]
	[InlineData("ElasticInOut", 0f, 0.5f, 1f)]
	[InlineData("BackIn", 0f, -0.0877f, 1f)]
	[InlineData("BackOut", 0f, 1.0877f, 1f)]
	[InlineData("BounceOut", 0f, 0.765625f, 1f)]
	public void EasePassesOnItsCurveAtStartHalfWayAndEnd(string ease, float atStart, float atHalf, float atEnd)
	{
		Probe probe = new Probe();
		CCActionInterval action = Eases[ease](probe);

		action.update(0);
		Assert.Equal(atStart, probe.value, 0.001f);
		action.update(0.5f);
		Assert.Equal(atHalf, probe.value, 0.001f);
		action.update(1);
		Assert.Equal(atEnd, probe.value, 0.001f);
	}

	[Fact]
	public void CallFuncReachesPrivateMethodsWithAnIntAndWithAnObjectArray()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("Receiver");
		ActionReceiver receiver = go.AddComponent<ActionReceiver>();
		object[] args = { 2, true, -1 };

		CocosAction.RunAction(go, CCSequence.Create(
			CCCallFunc.Create(go, "takeNumber", 7),
			CCCallFunc.Create(go, "takeArgs", args)));
		EngineHost.RunFrame();

		Assert.Equal(7, receiver.number);
		Assert.Same(args, receiver.args);
		NoErrors();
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

	[Fact]
	public void TweenCallsBackWithValuesFromFromToTo()
	{
		EngineHost.Reset();
		GameObject go = new GameObject("Counter");
		List<double> values = new List<double>();

		CocosAction.RunAction(go, CCActionTween.Create(0.09f, v => values.Add(v), 2, 5));
		EngineHost.RunFrames(5);

		Assert.Equal(3, values.Count);
		Assert.True(values[0] > 2 && values[0] < values[1] && values[1] < values[2]);
		Assert.Equal(5, values[2]);
	}
}
