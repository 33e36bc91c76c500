// Stand-in for the iTween tween plug-in (a small replacement, not iTween itself): Hash, MoveTo and ValueTo,
// run frame by frame as an iTween component on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear }
	public enum LoopType { none, pingPong }

	public string type;
	public float time = 1f;
	public float delay;
	public LoopType loopType = LoopType.none;
	public bool isRunning;

	Hashtable args;
	float runningTime;
	bool reverse;
	Vector3 startPos, endPos;
	float fromValue, toValue;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// An odd trailing argument is silently dropped here, whereas iTween logs an error and
		// returns null for an odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, "value"); }

	static void Launch(GameObject target, Hashtable args, string type)
	{
		// A new tween replaces running ones of the same kind on the object.
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.type == type) Destroy(old);
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		if (t.args.Contains("time")) t.time = Num("time", t.args);
		if (t.args.Contains("delay")) t.delay = Num("delay", t.args);
		if (t.args.Contains("looptype")) t.loopType = (LoopType)t.args["looptype"];
	}

	static float Num(string key, Hashtable h) { return Convert.ToSingle(h[key]); }

	void Begin()
	{
		isRunning = true;
		if (type == "move")
		{
			bool local = args.Contains("islocal") && (bool)args["islocal"];
			startPos = local ? transform.localPosition : transform.position;
			endPos = startPos;
			if (args.Contains("x")) endPos.x = Num("x", args);
			if (args.Contains("y")) endPos.y = Num("y", args);
			if (args.Contains("z")) endPos.z = Num("z", args);
			if (args.Contains("speed"))
				time = (endPos - startPos).magnitude / Num("speed", args);
		}
		else
		{
			fromValue = Num("from", args);
			toValue = Num("to", args);
		}
	}

	void Update()
	{
		if (!isRunning)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}
		runningTime += Time.deltaTime;
		// Progress is always linear: any easetype in the arguments is ignored, while iTween eases
		// by the given type and is not linear by default.
		float p = time > 0f ? Mathf.Min(1f, runningTime / time) : 1f;
		Apply(reverse ? 1f - p : p);
		if (p < 1f) return;
		if (loopType == LoopType.none) { Destroy(this); return; }
		runningTime = 0f;
		if (loopType == LoopType.pingPong) reverse = !reverse;
	}

	void Apply(float p)
	{
		if (type == "move")
		{
			Vector3 pos = Vector3.Lerp(startPos, endPos, p);
			if (args.Contains("islocal") && (bool)args["islocal"]) transform.localPosition = pos;
			else transform.position = pos;
		}
		else if (args.Contains("onupdate"))
		{
			GameObject to = args.Contains("onupdatetarget") ? (GameObject)args["onupdatetarget"] : gameObject;
			to.SendMessage((string)args["onupdate"], Mathf.Lerp(fromValue, toValue, p), SendMessageOptions.DontRequireReceiver);
		}
	}
}
