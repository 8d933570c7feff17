// Stand-in for the ad service: the game asks for its screens by message; this prints which screen
// was asked for and shows nothing.
using UnityEngine;

public class AdInitializer : MonoBehaviour
{
	public virtual void ShowGameCompleteScreenAddNonStatic ()
	{
		Debug.Log("[ad] game complete screen");
	}

	public virtual void ShowBackToMainMenuScreenAddNonStatic ()
	{
		Debug.Log("[ad] back to main menu screen");
	}
}
