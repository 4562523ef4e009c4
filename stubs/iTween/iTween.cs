// Stand-in for iTween: the calls the game's scripts make (Hash, PunchScale, Stop). Each tween is an
// iTween component on its target that runs in Update on the engine stand-in's frame clock and
// removes itself when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 amount, start;
	float time = 1f, delay, elapsed;
	bool punching, stopped;

	/// <summary>Pairs of key and value into a table.</summary>
	public static Hashtable Hash (params object [] args)
	{
		var table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2) table [args [i]] = args [i + 1];
		return table;
	}

	/// <summary>Shakes the local scale by x, y and z (swinging out and dying away) over time seconds,
	/// after delay seconds, ending at the scale it started from.</summary>
	public static void PunchScale (GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.amount = new Vector3 (Number (args, "x", 0f), Number (args, "y", 0f), Number (args, "z", 0f));
		tween.time = Number (args, "time", 1f);
		tween.delay = Number (args, "delay", 0f);
	}

	/// <summary>Stops every iTween on the object where it is.</summary>
	public static void Stop (GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween> ()) {
			tween.stopped = true;
			Destroy (tween);
		}
	}

	static float Number (Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey (key) ? Convert.ToSingle (args [key]) : otherwise;
	}

	void Update ()
	{
		if (stopped) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!punching) {
			punching = true;
			start = transform.localScale;
		}
		float t = time <= 0f ? 1f : Mathf.Clamp01 ((elapsed - delay) / time);
		transform.localScale = t >= 1f ? start : start + amount * Punch (t);
		if (t >= 1f) {
			stopped = true;
			Destroy (this);
		}
	}

	/// <summary>Zero at both ends, swinging to either side in between and dying away.</summary>
	static float Punch (float t) { return Mathf.Sin (t * Mathf.PI * 6f) * (1f - t) * (1f - t); }
}
