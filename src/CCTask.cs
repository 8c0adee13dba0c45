using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds named animations as data (set up in the scene) and runs them on its own object. A task
/// component without that data holds none: Run does nothing and GetDuration gives 0.
/// </summary>
public class CCTask : MonoBehaviour
{
	/// <summary>
	/// One node of an animation: type names the action class, whose static Create(CCTask.Action)
	/// builds it from the node.
	/// </summary>
	[System.Serializable]
	public class Action
	{
		public string type;
		public List<Action> children = new List<Action>();
		public float duration;
	}

	[System.Serializable]
	public class Task
	{
		public string name;
		public bool autoRun;
		public Action action;
	}

	public List<Task> tasks = new List<Task>();

	void Start()
	{
		// Tasks marked to run by themselves start with the component.
		foreach(Task task in tasks)
		{
			if(task.autoRun)
			{
				Run(task.name);
			}
		}
	}

	public void SetAutoRun(string key, bool autoRun)
	{
		Task task = getTask(key);
		if(task != null)
		{
			task.autoRun = autoRun;
		}
	}

	public void Run(string key)
	{
		Task task = getTask(key);
		if(task != null)
		{
			CocosAction.RunAction(gameObject, Create(task.action));
		}
	}

	public float GetDuration(string key)
	{
		Task task = getTask(key);
		return task != null ? ((CCFiniteTimeAction)Create(task.action)).duration : 0;
	}

	Task getTask(string key)
	{
		return tasks.Find(t => t.name == key);
	}

	public static CCAction Create(Action actionData)
	{
		return (CCAction)System.Type.GetType(actionData.type).GetMethod("Create", new System.Type[]{ typeof(Action) }).Invoke(null, new object[]{ actionData });
	}
}
