// Replacement of NGUI's EventDelegate (outside code, not served by any registry): called members only.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	bool mHasTarget;
	public bool oneShot;

	public EventDelegate() { }

	public EventDelegate(Callback call) { Set(call); }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		mHasTarget = true;
	}

	void Set(Callback call)
	{
		mCallback = call;
		mTarget = call == null ? null : call.Target as MonoBehaviour;
		mHasTarget = !ReferenceEquals(mTarget, null);
		mMethodName = call == null ? null : call.Method.Name;
	}

	public bool isValid { get { return mHasTarget ? mTarget != null && !string.IsNullOrEmpty(mMethodName) : mCallback != null; } }

	public bool Execute()
	{
		if (!isValid) return false;
		// A copy made by Instantiate keeps the callback of the original: rebind it to the copy's own target, as Unity's serialized target and method name would.
		if (mCallback == null || (mHasTarget && !ReferenceEquals(mCallback.Target, mTarget)))
		{
			MethodInfo method = null;
			for (Type t = mTarget.GetType(); t != null && method == null; t = t.BaseType)
				method = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method == null)
			{
				Debug.LogError("Could not find method '" + mMethodName + "' on " + mTarget.GetType());
				return false;
			}
			mCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, method);
		}
		mCallback();
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj == null) return !isValid;
		Callback call = obj as Callback;
		if (call != null)
		{
			if (call.Equals(mCallback)) return true;
			MonoBehaviour mb = call.Target as MonoBehaviour;
			return mHasTarget && mTarget == mb && mMethodName == call.Method.Name;
		}
		EventDelegate del = obj as EventDelegate;
		if (del != null) return mHasTarget ? mTarget == del.mTarget && mMethodName == del.mMethodName : mCallback != null && mCallback.Equals(del.mCallback);
		return false;
	}

	public override int GetHashCode() { return mMethodName == null ? 0 : mMethodName.GetHashCode(); }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot)
				{
					list.RemoveAt(i);
					continue;
				}
			}
			++i;
		}
	}

	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		if (callback != null) list.Add(new EventDelegate(callback));
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
			if (del != null && del.Equals(callback)) return del;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			EventDelegate del = list[i];
			if (del != null && del.Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
