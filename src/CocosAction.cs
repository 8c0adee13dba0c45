using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs actions: each frame every running action steps by Time.deltaTime, and a finished one is
/// stopped and dropped. The runner lives on a hidden object kept across scene loads and made again
/// when it is gone. Actions belong to the owner they were run on, whatever objects they move.
/// </summary>
public class CocosAction : MonoBehaviour
{
	class Running
	{
		public GameObject owner;
		public CCAction action;
		public bool stopped;
	}

	static CocosAction _runner = null;

	List<Running> actions = new List<Running>();

	public static void RunAction(GameObject owner, CCAction action)
	{
		action.startWithTarget(owner);
		Runner().actions.Add(new Running{ owner = owner, action = action });
	}

	public static void StopAllActions(GameObject owner)
	{
		List<Running> actions = Runner().actions;
		foreach(Running running in actions)
		{
			if(running.owner == owner && !running.stopped)
			{
				running.stopped = true;
				running.action.stop();
			}
		}
		actions.RemoveAll(r => r.stopped);
	}

	static CocosAction Runner()
	{
		if(_runner == null)
		{
			GameObject obj = new GameObject("_CocosAction");
			_runner = obj.AddComponent<CocosAction>();
			DontDestroyOnLoad(obj);
		}

		return _runner;
	}

	void Update()
	{
		// A copy is walked, since the actions' callbacks may run or stop actions.
		foreach(Running running in actions.ToArray())
		{
			if(running.stopped) continue;

			// The actions of a destroyed owner end with it.
			if(running.owner == null)
			{
				running.stopped = true;
			}
			else
			{
				running.action.step(Time.deltaTime);
				if(!running.stopped && running.action.isDone())
				{
					running.stopped = true;
					running.action.stop();
				}
			}
		}
		actions.RemoveAll(r => r.stopped);
	}
}
