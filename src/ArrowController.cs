/*
 * Turns this object each frame to face Target on the horizontal plane only. Setup is deferred one
 * second to InitValues, which, like ResetArrow, is empty here for subclasses to override.
 */
using UnityEngine;

[System.Serializable]
public class ArrowController : MonoBehaviour
{
	public Transform Target;
	public GameController gameController;

	[HideInInspector]
	public GameObject[] stationArr;
	public int stationNo;

	// Use this for initialization
	public virtual void Start ()
	{
		Invoke("InitValues", 1);
	}

	public virtual void InitValues()
	{
	}

	public virtual void ResetArrow()
	{
	}
	// Update is called once per frame
	public virtual void Update ()
	{
		if (Target != null)
		{
			Vector3 targetPos = Target.position;
			transform.LookAt(new Vector3(targetPos.x, transform.position.y, targetPos.z));
		}
	}
}
