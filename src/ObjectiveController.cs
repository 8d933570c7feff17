/*
 * Shows only the objective panel whose index matches the saved level number, and writes that
 * level's passenger count into its description.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class ObjectiveController : MonoBehaviour {
	public GameObject[] Objectives;
	public Text[] Description;


	[HideInInspector]
	public LevelInfo LevelDetails;
	public GameObject[] Levels;
	// Use this for initialization
	public virtual void Awake () {
		// An unset "levelNo" reads as 0. Description and Levels are indexed in step with
		// Objectives, but only at the matching index.
		GameConstants.LevelNo=PlayerPrefs.GetInt("levelNo");
		for(int i=0;i<Objectives.Length;i++){
			if(i==GameConstants.LevelNo){
				Objectives[i].SetActive(true);
				LevelDetails=Levels[i].GetComponent(typeof(LevelInfo)) as LevelInfo;
				Description[i].text="Pick Up "+LevelDetails.PickPeople+" Passengers Drive Fast To Drop Them To Their Destinations";
			}
			else
				Objectives[i].SetActive(false);
		}
	}
}
