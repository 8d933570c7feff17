/*
 * Level-select screen. On each level button, child 0 is a lock overlay and child 1 is a selection
 * highlight. Levels at or beyond the saved lock index are shown locked, and the saved level is
 * highlighted. Pressing a locked level opens a dialog, while pressing an unlocked one saves it as
 * "levelNo". Next and Home load the gameplay and main menu scenes.
 */
using UnityEngine;

[System.Serializable]
public class SelectionUI : MonoBehaviour {
	public GameObject[] Levels;
	public GameObject LockDialog;
	public bool isSelectedHoverChange;
	public SoundController GameSounds;
	public GameObject Loading;
	// Use this for initialization
	public virtual void Start () {
		// TotalLevel holds the last valid index; for example, 5 buttons give 4.
		GameConstants.TotalLevel=Levels.Length-1;
		Debug.Log("GameConstants.TotalLevel "+GameConstants.LevelNo+" to "+GameConstants.TotalLevel);
		Loading.SetActive(false);
		LockDialog.SetActive(false);
		LockedLevels();
	}
	
	public virtual void LockedLevels(){
		
		GameConstants.LevelNo=PlayerPrefs.GetInt("levelNo");
		GameConstants.LevelLockFrom=PlayerPrefs.GetInt("levelLockFrom");
		// An unset lock index reads 0 and is raised to 1, so on first run only level 0 is
		// unlocked.
		if(PlayerPrefs.GetInt("levelLockFrom")==0){
			PlayerPrefs.SetInt("levelLockFrom",1);
			GameConstants.LevelLockFrom=PlayerPrefs.GetInt("levelLockFrom");
		}
		for(int i=0;i<Levels.Length;i++){
			if(i>=GameConstants.LevelLockFrom)
				Levels[i].transform.GetChild(0).gameObject.SetActive(true);
			else
				Levels[i].transform.GetChild(0).gameObject.SetActive(false);
			
			if(i==GameConstants.LevelNo)
				Levels[i].transform.GetChild(1).gameObject.SetActive(true);
			else
				Levels[i].transform.GetChild(1).gameObject.SetActive(false);
		}
	}
	
	public virtual void LevelBPressed(int LNo){
		GameSounds.ButtonAudioSource.Play();
		// The flag records whether the pressed level is locked. In that case the other highlights
		// are left alone, so the previous selection stays visible.
		if(Levels[LNo].transform.GetChild(0).gameObject.activeSelf)
			isSelectedHoverChange=true;
		else
			isSelectedHoverChange=false;
		for(int i=0;i<Levels.Length;i++){
			if(i==LNo){
				if(Levels[i].transform.GetChild(0).gameObject.activeSelf){
					LockDialog.SetActive(true);
				}
				else{
					Levels[i].transform.GetChild(1).gameObject.SetActive(true);
					// The choice is saved so that ObjectiveController picks up the same index when
					// the gameplay scene loads.
					PlayerPrefs.SetInt("levelNo",LNo);
					GameConstants.LevelNo=PlayerPrefs.GetInt("levelNo");
				}
			}
			else{
				if(!isSelectedHoverChange)
					Levels[i].transform.GetChild(1).gameObject.SetActive(false);
			}
		}
		Debug.Log("selectedlevelNo "+GameConstants.LevelNo);
	}

	public virtual void OkUnlockDialog(){
		GameSounds.ButtonAudioSource.Play();
		LockDialog.SetActive(false);
	}

	public virtual void NextClick(){
		Loading.SetActive(true);
		GameSounds.ButtonAudioSource.Play();
		Application.LoadLevel("GamePlay");
	}

	public virtual void HomeClick(){
		Loading.SetActive(true);
		GameSounds.ButtonAudioSource.Play();
		Application.LoadLevel("MainMenu");
	}
	
}
