// Stand-in for the iTween animation library: Hash, FadeTo and MoveBy, linear, on the engine's frames.
// FadeTo fades the alpha of the object's SpriteRenderer colour.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Fades the object's colour to "alpha" over "time" (default 1 s) after "delay".</summary>
	public static void FadeTo(GameObject target, Hashtable args)
	{
		SpriteRenderer sprite = target.GetComponent<SpriteRenderer>();
		float from = 0;
		Launch(target, args, t =>
		{
			if (t == 0) from = sprite.color.a;
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, Mathf.Lerp(from, Number(args, "alpha", 0), t));
		});
	}

	/// <summary>Moves the object by "x", "y", "z" over "time" (default 1 s) after "delay".</summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Vector3 by = new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));
		Vector3 start = Vector3.zero;
		Launch(target, args, t =>
		{
			if (t == 0) start = target.transform.position;
			target.transform.position = start + by * t;
		});
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static void Launch(GameObject target, Hashtable args, Action<float> apply)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.StartCoroutine(tween.Run(args, apply));
	}

	IEnumerator Run(Hashtable args, Action<float> apply)
	{
		float delay = Number(args, "delay", 0), time = Number(args, "time", 1);
		if (delay > 0) yield return new WaitForSeconds(delay);
		apply(0);
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			apply(t / time);
			yield return null;
		}
		apply(1);
		if (args.ContainsKey("oncomplete"))
		{
			GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
			receiver.SendMessage((string)args["oncomplete"], null, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(this);
	}
}
