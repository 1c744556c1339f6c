// Stand-in for the UI toolkit: a call kept in a list (a delegate, or a target and method name found by reflection) that widgets execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;

	[NonSerialized] Callback m_callback;

	public EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		m_callback = call;
		target = call.Target as MonoBehaviour;
		methodName = call.Method.Name;
	}

	public bool Execute()
	{
		// A copied object's delegate has its target moved to the copy; the method is then found by name on it.
		if (m_callback != null && (ReferenceEquals(target, null) || ReferenceEquals(m_callback.Target, target)))
		{
			m_callback();
			return true;
		}
		if (target == null || string.IsNullOrEmpty(methodName))
		{
			return false;
		}
		MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (method == null)
		{
			Debug.LogError(string.Format("Could not find method '{0}' on {1}", methodName, target.GetType()));
			return false;
		}
		method.Invoke(target, null);
		return true;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; ++i)
		{
			list[i].Execute();
		}
	}
}
