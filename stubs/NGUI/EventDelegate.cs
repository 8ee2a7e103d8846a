// Stand-in for NGUI's EventDelegate: a callback, or a method named on a MonoBehaviour, that NGUI lists run; one-shot entries leave their list after one call.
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
	public bool oneShot;
	Callback callback;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		callback = call;
		target = call.Target as MonoBehaviour;
		if (target != null) methodName = call.Method.Name;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	// A delegate whose target object is gone does nothing, as in Unity.
	public bool Execute()
	{
		var owner = callback != null ? callback.Target as UnityEngine.Object : target;
		if (!ReferenceEquals(owner, null) && owner == null) return false;
		if (callback != null)
		{
			callback();
			return true;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m == null) continue;
			((Callback)Delegate.CreateDelegate(typeof(Callback), target, m))();
			return true;
		}
		Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName);
		return false;
	}

	// Runs a copy of the list, so callbacks may change it; one-shot entries are removed after their call.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d == null) continue;
			if (d.oneShot) list.Remove(d);
			d.Execute();
		}
	}
}
