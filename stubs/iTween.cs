// Stand-in for iTween, the third-party tween plug-in, which no registry serves: only moveTo, with
// the keys the game passes (position, time in seconds, transition "linear", oncomplete,
// oncompletetarget). The object moves in a straight line, frame by frame, then the message is sent.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private Vector3 from, to;
	private float duration, elapsed;
	private string oncomplete;
	private GameObject oncompletetarget;

	public static void moveTo (GameObject target, Hashtable args)
	{
		iTween tween = (iTween) target.AddComponent(typeof(iTween));
		tween.from = target.transform.position;
		tween.to = (Vector3) args["position"];
		tween.duration = Convert.ToSingle(args["time"]);
		tween.oncomplete = (string) args["oncomplete"];
		tween.oncompletetarget = (GameObject) args["oncompletetarget"] ?? target;
	}

	public virtual void Update ()
	{
		elapsed += Time.deltaTime;
		float done = duration > 0 ? Math.Min(1, elapsed / duration) : 1;
		transform.position = from + (to - from) * done;
		if (done >= 1)
		{
			Destroy(this);
			if (oncomplete != null)
				oncompletetarget.SendMessage(oncomplete, null, SendMessageOptions.DontRequireReceiver);
		}
	}
}
