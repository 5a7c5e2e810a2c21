// Small working replacement of the iTween tweening library: only MoveTo, Hash, Stop and Count, with
// linear and sine in-out easing, as the scripts call them. A tween is a component of the object it
// moves; a new MoveTo replaces the object's running one.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutSine }

	private Vector3 from, to;
	private float duration, elapsed;
	private EaseType ease;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	// Moves from the current position to "position" over "time" seconds with "easetype".
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Stop(target);
		var tween = target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = (Vector3)args["position"];
		tween.duration = (float)args["time"];
		tween.ease = (EaseType)args["easetype"];
	}

	public static void Stop(GameObject target) => target.components.RemoveAll(c => c is iTween);

	public static int Count(GameObject target) => target.components.Count(c => c is iTween);

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = Math.Min(elapsed / duration, 1f);
		if (ease == EaseType.easeInOutSine)
			t = (1f - (float)Math.Cos(Math.PI * t)) / 2f;
		transform.position = from * (1f - t) + to * t;
		if (elapsed >= duration)
		{
			// Ends exactly on the target.
			transform.position = to;
			gameObject.components.Remove(this);
		}
	}
}
