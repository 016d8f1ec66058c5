// Stand-in for the iTween tweening library: each call adds an iTween component to the target that runs one tween
// in Update over game time and ends on the final value.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutQuad
	}

	private float time;
	private float elapsed;
	private EaseType easeType;
	private Action<float> apply;
	private Action complete;

	/// <summary>
	/// Name/value pairs: Hash("time", 1f, "easetype", EaseType.linear).
	/// </summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveBy(GameObject target, Vector3 amount, float time)
	{
		MoveBy(target, Hash("amount", amount, "time", time));
	}

	/// <summary>
	/// Moves by "amount" in world space over "time", adding each step to the position so other movement still applies.
	/// </summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Transform transform = target.transform;
		Vector3 amount = (Vector3)args["amount"];
		Vector3 moved = Vector3.zero;
		Launch(target, args, t =>
		{
			Vector3 step = amount * t - moved;
			transform.position += step;
			moved += step;
		}, null);
	}

	/// <summary>
	/// Fades the alpha of the target's renderer material.
	/// </summary>
	public static void FadeTo(GameObject target, float alpha, float time)
	{
		Material material = target.GetComponent<Renderer>().material;
		float from = material.color.a;
		Launch(target, Hash("time", time), t =>
		{
			Color color = material.color;
			color.a = from + (alpha - from) * t;
			material.color = color;
		}, null);
	}

	/// <summary>
	/// Sends the value going from "from" to "to" to the target's "onupdate" method (an int when both ends are ints),
	/// then calls its "oncomplete" method.
	/// </summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		float from = Convert.ToSingle(args["from"]);
		float to = Convert.ToSingle(args["to"]);
		bool ints = args["from"] is int && args["to"] is int;
		string onUpdate = args["onupdate"] as string;
		string onComplete = args["oncomplete"] as string;
		Launch(target, args, t =>
		{
			if (onUpdate != null)
			{
				float value = from + (to - from) * t;
				target.SendMessage(onUpdate, ints ? (object)(int)Math.Round(value) : value, SendMessageOptions.DontRequireReceiver);
			}
		}, onComplete == null ? null : () => target.SendMessage(onComplete, null, SendMessageOptions.DontRequireReceiver));
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	private static void Launch(GameObject target, Hashtable args, Action<float> apply, Action complete)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.time = Convert.ToSingle(args["time"]);
		tween.easeType = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		tween.apply = apply;
		tween.complete = complete;
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		apply(easeType == EaseType.easeOutQuad ? t * (2f - t) : t);
		if (t >= 1f)
		{
			enabled = false;
			Destroy(this);
			if (complete != null)
			{
				complete();
			}
		}
	}
}
