/*
 * Hides the dialogController object when Hide is called.
 */
using UnityEngine;

[System.Serializable]
public class DialogEnd : MonoBehaviour
{
	public GameObject dialogController;

	public virtual void Hide()
	{
		dialogController.SetActive(false);
	}
}
