// Replacement of Bob Berkebile's iTween (outside code, not served by any registry): called members only (MoveTo, RotateTo, ShakePosition, PunchPosition, PunchRotation, Stop, Hash), tweening over time in its own Update as iTween 2.0 does.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeInQuad, easeOutQuad, easeOutQuart, easeInQuint, easeOutQuint, easeOutExpo, linear, easeOutBounce, easeOutElastic }

	public enum LoopType { none, pingPong }

	Hashtable tweenArguments;
	string type, method;
	float time = 1f, delay, delayLeft, runningTime, percentage;
	EaseType easeType = EaseType.easeOutExpo;
	LoopType loopType = LoopType.none;
	bool isLocal, isRunning, reverse, loop, waiting, disposed;
	Space space = Space.Self;
	Vector3[] vector3s;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hashTable = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
		{
			hashTable.Add(args[i], args[i + 1]);
		}
		return hashTable;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate", "to"); }

	public static void ShakePosition(GameObject target, Vector3 amount, float time) { ShakePosition(target, Hash("amount", amount, "time", time)); }

	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }

	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, "punch", "position"); }

	public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, "punch", "rotation"); }

	public static void Stop(GameObject target)
	{
		foreach (iTween item in target.GetComponents<iTween>())
		{
			item.Dispose();
		}
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		args = CleanArgs(args);
		args["type"] = type;
		args["method"] = method;
		args["target"] = target;
		target.AddComponent<iTween>().RetrieveArgs(args);
	}

	// iTween lowercases the keys and turns ints and doubles into floats.
	static Hashtable CleanArgs(Hashtable args)
	{
		Hashtable localArgs = new Hashtable(args.Count);
		foreach (DictionaryEntry item in args)
		{
			object value = item.Value;
			if (value is int) value = (float)(int)value;
			else if (value is double) value = (float)(double)value;
			localArgs[item.Key.ToString().ToLower()] = value;
		}
		return localArgs;
	}

	void RetrieveArgs(Hashtable args)
	{
		tweenArguments = args;
		type = (string)args["type"];
		method = (string)args["method"];
		if (args.Contains("time")) time = (float)args["time"];
		if (args.Contains("delay")) delay = (float)args["delay"];
		if (args.Contains("looptype")) loopType = args["looptype"] is LoopType ? (LoopType)args["looptype"] : (LoopType)Enum.Parse(typeof(LoopType), (string)args["looptype"], true);
		if (args.Contains("easetype")) easeType = args["easetype"] is EaseType ? (EaseType)args["easetype"] : (EaseType)Enum.Parse(typeof(EaseType), (string)args["easetype"], true);
		if (args.Contains("space")) space = (Space)args["space"];
		if (args.Contains("islocal")) isLocal = (bool)args["islocal"];
	}

	void Start()
	{
		Restart();
	}

	void Restart()
	{
		if (delay > 0)
		{
			delayLeft = delay;
			waiting = true;
		}
		else TweenStart();
	}

	void Update()
	{
		if (disposed) return;
		if (waiting)
		{
			delayLeft -= Time.deltaTime;
			if (delayLeft <= 0f)
			{
				waiting = false;
				TweenStart();
			}
			return;
		}
		if (!isRunning) return;
		if (!reverse)
		{
			if (percentage < 1f) TweenUpdate();
			else TweenComplete();
		}
		else
		{
			if (percentage > 0f) TweenUpdate();
			else TweenComplete();
		}
	}

	void TweenStart()
	{
		CallBack("onstart");
		if (!loop)
		{
			ConflictCheck();
			if (disposed) return;
			GenerateTargets();
		}
		isRunning = true;
	}

	void TweenUpdate()
	{
		Apply();
		CallBack("onupdate");
		runningTime += Time.deltaTime;
		percentage = reverse ? 1f - runningTime / time : runningTime / time;
	}

	void TweenComplete()
	{
		isRunning = false;
		percentage = percentage > 0.5f ? 1f : 0f;
		Apply();
		if (loopType == LoopType.none)
		{
			Dispose();
		}
		else
		{
			reverse = !reverse;
			runningTime = 0f;
			loop = true;
			Restart();
		}
		CallBack("oncomplete");
	}

	// A new tween of the same kind replaces a running one, unless it is identical (then the new one goes).
	void ConflictCheck()
	{
		foreach (iTween item in GetComponents<iTween>())
		{
			if (item == this || item.disposed || !item.isRunning || item.type != type) continue;
			if (item.method != method) return;
			if (item.tweenArguments.Count != tweenArguments.Count)
			{
				item.Dispose();
				return;
			}
			foreach (DictionaryEntry currentProp in tweenArguments)
			{
				if (!item.tweenArguments.Contains(currentProp.Key) || (!Equals(item.tweenArguments[currentProp.Key], currentProp.Value) && (string)currentProp.Key != "id"))
				{
					item.Dispose();
					return;
				}
			}
			Dispose();
		}
	}

	void Dispose()
	{
		disposed = true;
		isRunning = false;
		Destroy(this);
	}

	void CallBack(string callbackType)
	{
		if (!tweenArguments.Contains(callbackType)) return;
		GameObject target = tweenArguments.Contains(callbackType + "target") ? (GameObject)tweenArguments[callbackType + "target"] : gameObject;
		if (tweenArguments[callbackType] is string)
		{
			target.SendMessage((string)tweenArguments[callbackType], tweenArguments[callbackType + "params"], SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			Debug.LogError("iTween Error: Callback method references must be passed as a String!");
			Destroy(this);
		}
	}

	void GenerateTargets()
	{
		Transform thisTransform = transform;
		vector3s = new Vector3[5];
		if (type == "move")
		{
			vector3s[0] = vector3s[1] = isLocal ? thisTransform.localPosition : thisTransform.position;
			if (tweenArguments.Contains("position"))
			{
				Transform trans = tweenArguments["position"] as Transform;
				vector3s[1] = trans != null ? trans.position : (Vector3)tweenArguments["position"];
			}
			else ReadXYZ(ref vector3s[1]);
		}
		else if (type == "rotate")
		{
			vector3s[0] = vector3s[1] = isLocal ? thisTransform.localEulerAngles : thisTransform.eulerAngles;
			if (tweenArguments.Contains("rotation"))
			{
				Transform trans = tweenArguments["rotation"] as Transform;
				vector3s[1] = trans != null ? trans.eulerAngles : (Vector3)tweenArguments["rotation"];
			}
			else ReadXYZ(ref vector3s[1]);
			vector3s[1] = new Vector3(clerp(vector3s[0].x, vector3s[1].x, 1), clerp(vector3s[0].y, vector3s[1].y, 1), clerp(vector3s[0].z, vector3s[1].z, 1));
		}
		else
		{
			vector3s[0] = isLocal && type == "shake" ? thisTransform.localPosition : thisTransform.position;
			vector3s[4] = thisTransform.eulerAngles;
			if (tweenArguments.Contains("amount")) vector3s[1] = (Vector3)tweenArguments["amount"];
			else ReadXYZ(ref vector3s[1]);
		}
		if (tweenArguments.Contains("speed") && (type == "move" || type == "rotate"))
		{
			time = Mathf.Abs(Vector3.Distance(vector3s[0], vector3s[1])) / (float)tweenArguments["speed"];
		}
	}

	void ReadXYZ(ref Vector3 v)
	{
		if (tweenArguments.Contains("x")) v.x = (float)tweenArguments["x"];
		if (tweenArguments.Contains("y")) v.y = (float)tweenArguments["y"];
		if (tweenArguments.Contains("z")) v.z = (float)tweenArguments["z"];
	}

	void Apply()
	{
		Transform thisTransform = transform;
		if (type == "move" || type == "rotate")
		{
			vector3s[2] = new Vector3(Ease(vector3s[0].x, vector3s[1].x, percentage), Ease(vector3s[0].y, vector3s[1].y, percentage), Ease(vector3s[0].z, vector3s[1].z, percentage));
			if (type == "move")
			{
				if (isLocal) thisTransform.localPosition = vector3s[2];
				else thisTransform.position = vector3s[2];
			}
			else
			{
				if (isLocal) thisTransform.localRotation = Quaternion.Euler(vector3s[2]);
				else thisTransform.rotation = Quaternion.Euler(vector3s[2]);
			}
		}
		else if (type == "shake")
		{
			if (isLocal) thisTransform.localPosition = vector3s[0];
			else thisTransform.position = vector3s[0];
			float diminishingControl = 1 - percentage;
			vector3s[2] = new Vector3(
				UnityEngine.Random.Range(-vector3s[1].x * diminishingControl, vector3s[1].x * diminishingControl),
				UnityEngine.Random.Range(-vector3s[1].y * diminishingControl, vector3s[1].y * diminishingControl),
				UnityEngine.Random.Range(-vector3s[1].z * diminishingControl, vector3s[1].z * diminishingControl));
			if (isLocal) thisTransform.localPosition += vector3s[2];
			else thisTransform.position += vector3s[2];
		}
		else
		{
			vector3s[2] = new Vector3(SignedPunch(vector3s[1].x, percentage), SignedPunch(vector3s[1].y, percentage), SignedPunch(vector3s[1].z, percentage));
			if (method == "position")
			{
				Vector3 currentRotation = thisTransform.eulerAngles;
				thisTransform.eulerAngles = vector3s[4];
				thisTransform.Translate(vector3s[2] - vector3s[3], space);
				thisTransform.eulerAngles = currentRotation;
			}
			else
			{
				thisTransform.Rotate(vector3s[2] - vector3s[3], space);
			}
			vector3s[3] = vector3s[2];
		}
	}

	static float SignedPunch(float amount, float value)
	{
		if (amount > 0) return punch(amount, value);
		if (amount < 0) return -punch(Mathf.Abs(amount), value);
		return 0f;
	}

	static float punch(float amplitude, float value)
	{
		if (value == 0 || value == 1) return 0;
		float period = 1 * 0.3f;
		float s = period / (2 * Mathf.PI) * Mathf.Asin(0);
		return amplitude * Mathf.Pow(2, -10 * value) * Mathf.Sin((value * 1 - s) * (2 * Mathf.PI) / period);
	}

	static float clerp(float start, float end, float value)
	{
		float min = 0.0f, max = 360.0f;
		float half = Mathf.Abs((max - min) * 0.5f);
		if ((end - start) < -half) return start + ((max - start) + end) * value;
		if ((end - start) > half) return start - ((max - end) + start) * value;
		return start + (end - start) * value;
	}

	float Ease(float start, float end, float value)
	{
		switch (easeType)
		{
			case EaseType.easeInQuad:
				end -= start;
				return end * value * value + start;
			case EaseType.easeOutQuad:
				end -= start;
				return -end * value * (value - 2) + start;
			case EaseType.easeOutQuart:
				value--;
				end -= start;
				return -end * (value * value * value * value - 1) + start;
			case EaseType.easeInQuint:
				end -= start;
				return end * value * value * value * value * value + start;
			case EaseType.easeOutQuint:
				value--;
				end -= start;
				return end * (value * value * value * value * value + 1) + start;
			case EaseType.easeOutExpo:
				end -= start;
				return end * (-Mathf.Pow(2, -10 * value) + 1) + start;
			case EaseType.easeOutBounce:
				end -= start;
				if (value < (1 / 2.75f)) return end * (7.5625f * value * value) + start;
				if (value < (2 / 2.75f)) { value -= (1.5f / 2.75f); return end * (7.5625f * value * value + .75f) + start; }
				if (value < (2.5f / 2.75f)) { value -= (2.25f / 2.75f); return end * (7.5625f * value * value + .9375f) + start; }
				value -= (2.625f / 2.75f);
				return end * (7.5625f * value * value + .984375f) + start;
			case EaseType.easeOutElastic:
			{
				end -= start;
				float p = .3f, s, a = 0;
				if (value == 0) return start;
				if (value == 1) return start + end;
				if (a == 0f || a < Mathf.Abs(end)) { a = end; s = p * 0.25f; }
				else s = p / (2 * Mathf.PI) * Mathf.Asin(end / a);
				return a * Mathf.Pow(2, -10 * value) * Mathf.Sin((value - s) * (2 * Mathf.PI) / p) + end + start;
			}
			default:
				return Mathf.Lerp(start, end, value);
		}
	}
}
