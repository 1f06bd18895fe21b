// Stand-in for the UI add-on: a callback list entry, either code's Action or a target component and method name set in an asset.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;

	[NonSerialized] private Action mCallback;

	public EventDelegate()
	{
	}

	private EventDelegate(Action callback)
	{
		mCallback = callback;
	}

	public static void Add(List<EventDelegate> list, Action callback)
	{
		if (list == null || callback == null) return;
		foreach (EventDelegate del in list)
		{
			if (del.mCallback == callback) return;
		}
		list.Add(new EventDelegate(callback));
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del != null) del.Execute();
		}
	}

	private void Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return;

		// The method is looked up on the target first, then on the other scripts of its object.
		var candidates = new List<MonoBehaviour> { target };
		candidates.AddRange(target.GetComponents<MonoBehaviour>());
		foreach (MonoBehaviour mb in candidates)
		{
			MethodInfo method = FindMethod(mb.GetType(), methodName);
			if (method == null) continue;
			try
			{
				method.Invoke(mb, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return;
		}
		Debug.LogWarning("EventDelegate: no method " + methodName + " on " + target.name);
	}

	private static MethodInfo FindMethod(Type type, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (; type != null; type = type.BaseType)
		{
			MethodInfo method = type.GetMethod(name, flags, null, Type.EmptyTypes, null);
			if (method != null) return method;
		}
		return null;
	}
}
