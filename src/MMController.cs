/*
 * Runs the main menu: on Start it shows the saved cash, refills fuel and sets first-run flags, and
 * it handles the play, store-page and ad buttons.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class MMController : MonoBehaviour
{
	public SoundController GameSounds;
	public Text CashText;
	
	public virtual void Start ()
	{	
		int Cash = PlayerPrefs.GetInt("Cash");
		CashText.text = string.Empty + Cash;
		// Fuel is reset to full on every main menu load.
		PlayerPrefs.SetInt("Fuel", 100);
		// GetInt returns 0 when FirstTime is absent or after GameConstants.ResetAll, so the help
		// flag is reset to 0 once.
		if (PlayerPrefs.GetInt("FirstTime") == 0)
		{
			PlayerPrefs.SetInt("FirstTime", 1);
			PlayerPrefs.SetInt("ShowHelp", 0);
		}
	}

	public virtual void ShowGameCompleteAd()
	{
		GameObject.Find("AdInitializer").SendMessage("ShowGameCompleteScreenAddNonStatic");

	}

	public virtual void PlayClick ()
	{	
		GameSounds.ButtonAudioSource.Play();
		Application.LoadLevel("SelectionScene");
	}
	
	public virtual void MoreAppClick ()
	{
		GameSounds.ButtonAudioSource.Play();
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
		Debug.Log("MoreApp ......click");
	}
	
	public virtual void RateUsClick ()
	{
		GameSounds.ButtonAudioSource.Play();
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.driver2016.moderntaxi");
		Debug.Log("MoreApp ......click");
	}
}
