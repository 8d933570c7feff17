/*
 * Plays the Walk or Idle clip on the object's Animation component.
 */
using UnityEngine;

[System.Serializable]
public class Actions : MonoBehaviour
{
	public virtual void Walk ()
	{
		animation.Play("Walk");
	}

	public virtual void Stay ()
	{
		animation.Play("Idle");
	}
}
