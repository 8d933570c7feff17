/*
 * Runs a gameplay level: it activates the level chosen by the saved levelNo, shows the objective
 * dialog, starts the timer, and ends the level when pick and drop counts reach their targets.
 * Start schedules two chains. Initializing, after 0.6 seconds, takes cameras and police lights
 * from the vehicle and applies the saved control scheme. DialogApearing, after 3 seconds, leads
 * through DialogDisApearing to InitializeValues. Other scripts raise CurrentPickPeople and
 * CurrentDropPeople, and FixedUpdate compares them with the level targets. Buttons handle
 * controls, cameras, horn, siren, pause and scene loads, several of them changing Time.timeScale.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class GameController : MonoBehaviour
{
	/// <summary>
	/// Camera cycle step: 0 means both extra cameras are off, 1 means Camera1 is on, and 2 means
	/// Camera2 is on.
	/// </summary>
	private int cameraCount;
	/// <summary>
	/// Holds the control scheme the next SwitchButtonClick will select, not the current one;
	/// ManageDrivingControl sets it one step ahead.
	/// </summary>
	private int switchCount;
	private GameObject GCCamera1;
	private GameObject GCCamera2;
	
	private GameObject GCPoliceLight1;
	private GameObject GCPoliceLight2;
	
	[HideInInspector]
	public LevelInfo LevelDetails;
	public ControlScript controllerScript;
	public GameObject blackOut;
	public GameObject policeOnLight;
	public GameObject policeOffLight;
	public GameTimer gameTimerController;
	public Text timeText;
	public Text ObjectiveText;
	public GameObject[] Levels;
	public int NoOfPickPeoples;
	public int NoOfDropPeoples;
	public GameObject ObjectiveDia;
	public GameObject PauseController;
	public GameObject GameCompletedController;
	
	public SoundController GameSounds;
	public int CurrentPickPeople;
	public int CurrentDropPeople;
	public bool isGameCompleted;
	public GameObject TiltController;
	public GameObject StreeingController;
	public GameObject ArrowController;
	public GameObject TiltImage;
	public GameObject StreeingImage;
	public GameObject ArrowImage;
	
	public GameController()
	{
		// Placeholder targets of 5 keep FixedUpdate from finishing the level at 0/0 before
		// InitializeValues loads the level's real targets.
		NoOfPickPeoples = 5;
		NoOfDropPeoples = 5;
	}
	public Text CashText;
	public GameObject DolarShowing;
	public GameObject Dollar;
	
	public virtual void Start ()
	{
		DolarShowing.SetActive(false);
		GameConstants.LevelNo = PlayerPrefs.GetInt("levelNo");
		ObjectiveDia.SetActive(false);
		PauseController.SetActive(false);
		GameCompletedController.SetActive(false);
		Invoke("DialogApearing", 3);
		initLevels();
		ManageCash();

		// The blackout covers the screen until Initializing removes it 0.6 seconds later.
		blackOut.SetActive(true);
		Invoke("Initializing", 0.6f);
	}
	
	public virtual void ManageCash ()
	{
		int Cash = PlayerPrefs.GetInt("Cash");
		CashText.text = string.Empty + Cash;
	}
	
	public virtual void ManageDrivingControl ()
	{
		TiltController.SetActive(false);
		StreeingController.SetActive(false);
		ArrowController.SetActive(false);
		
		TiltImage.SetActive(false);
		StreeingImage.SetActive(false);
		ArrowImage.SetActive(false);
		
		// Values 0, 1 and 2 select arrow, steering and tilt controls, and each shows the image of
		// the next scheme in the cycle. Any other value leaves every control and image off and
		// switchCount unchanged.
		int controlSelect = PlayerPrefs.GetInt("selectedControl");
		Debug.Log("controlSelect " + controlSelect);
		if (controlSelect == 0)
		{
			StreeingImage.SetActive(true);
			ArrowController.SetActive(true);
			switchCount = 1;
		}
		
		if (controlSelect == 1)
		{
			TiltImage.SetActive(true);
			StreeingController.SetActive(true);
			switchCount = 2;
		}
		
		if (controlSelect == 2)
		{
			ArrowImage.SetActive(true);
			TiltController.SetActive(true);
			switchCount = 0;
		}
	}
	
	public virtual void SwitchButtonClick ()
	{
		GameSounds.ButtonAudioSource.Play();
		// Cycles 0, 1, 2 and back to 0. For example, with switchCount 1 the click saves scheme 1,
		// enables the steering control, shows the tilt image and sets switchCount to 2.
		if (switchCount == 0)
		{
			PlayerPrefs.SetInt("selectedControl", 0);
			switchCount = 1;
			TiltController.SetActive(false);
			StreeingController.SetActive(false);
			ArrowController.SetActive(true);
			
			TiltImage.SetActive(false);
			StreeingImage.SetActive(true);
			ArrowImage.SetActive(false);
		}
		else
		{
			if (switchCount == 1)
			{
				PlayerPrefs.SetInt("selectedControl", 1);
				switchCount = 2;
				TiltController.SetActive(false);
				StreeingController.SetActive(true);
				ArrowController.SetActive(false);
				
				TiltImage.SetActive(true);
				StreeingImage.SetActive(false);
				ArrowImage.SetActive(false);
			}
			else
			{
				if (switchCount == 2)
				{
					PlayerPrefs.SetInt("selectedControl", 2);
					switchCount = 0;
					TiltController.SetActive(true);
					StreeingController.SetActive(false);
					ArrowController.SetActive(false);
					
					TiltImage.SetActive(false);
					StreeingImage.SetActive(false);
					ArrowImage.SetActive(true);
				}
			}
		}
	}
	
	public virtual void DialogApearing ()
	{
		ObjectiveDia.SetActive(true);
		// The dialog stays for five seconds unless okClick closes it sooner.
		Invoke("DialogDisApearing", 5);
	}
	
	public virtual void DialogDisApearing ()
	{
		ObjectiveDia.SetActive(false);
		Invoke("InitializeValues", 0.5f);
	}
	
	public virtual void initLevels ()
	{
		// Only the entry of Levels at LevelNo is activated; if LevelNo is out of range, none is,
		// and LevelDetails stays unset.
		for(int i = 0 ; i < Levels.Length ; i++)
		{
			if(i == GameConstants.LevelNo)
			{
				Levels[i].SetActive(true);
				LevelDetails = ((LevelInfo) Levels[i].GetComponent(typeof(LevelInfo)));
				// The timer gets one second as a placeholder; InitializeValues sets the level's
				// real time.
				gameTimerController.displaySeconds = 1;
				gameTimerController.countDownSeconds = 1;
			}
			else
			{
				Levels[i].SetActive(false);
			}
		}
	}
	
	public virtual void InitializeValues ()
	{
		gameTimerController.displaySeconds = 1;
		gameTimerController.countDownSeconds = LevelDetails.time;
		NoOfPickPeoples = LevelDetails.PickPeople;
		NoOfDropPeoples = LevelDetails.DropPeople;
		// isGameStart is set only here, after the objective dialog closes.
		gameTimerController.isGameStart = true;
		ObjectiveText.text = "\t\tPick Passengers : " + CurrentPickPeople + " / " + NoOfPickPeoples;
	}
	
	public virtual void Initializing ()
	{
		blackOut.SetActive(false);
		// ControlScript must sit on this same object, and its newVehicleScript must be ready 0.6
		// seconds after Start.
		controllerScript = ((ControlScript) GetComponent(typeof(ControlScript)));
		GCCamera1 = controllerScript.newVehicleScript.Camera1;
		GCCamera2 = controllerScript.newVehicleScript.Camera2;
		if (GCCamera1)
			GCCamera1.SetActive(false);
		if (GCCamera2)
			GCCamera2.SetActive(false);
		GCPoliceLight1 = controllerScript.newVehicleScript.PoliceLight1;
		GCPoliceLight2 = controllerScript.newVehicleScript.PoliceLight2;
		if (GCPoliceLight1)
			GCPoliceLight1.SetActive(false);
		if (GCPoliceLight2)
			GCPoliceLight2.SetActive(false);
		ManageDrivingControl();
	}
	
	public virtual void HornClick ()
	{
		Debug.Log("ppppppoooooooooppppp");
		GameSounds.HornAudioSource.Play();
		// Looping keeps the horn sounding while it is held; HornClickEnd only clears loop, so the
		// current clip plays to its end.
		GameSounds.HornAudioSource.loop = true;
	}
	
	public virtual void HornClickEnd ()
	{
		Debug.Log("ooooooo");
		GameSounds.HornAudioSource.loop = false;
	}
	
	public virtual void PoliceLightClick ()
	{
		Debug.Log("PoliceLightClick");
		// A visible on-button means the siren is currently off, so this click turns the siren and
		// vehicle lights on and swaps the buttons.
		if (policeOnLight.activeSelf)
		{
			GameSounds.policeSirenAudioSource.Play();
			policeOffLight.SetActive(true);
			policeOnLight.SetActive(false);
			GCPoliceLight1.SetActive(true);
			GCPoliceLight2.SetActive(true);
		}
		else
		{
			GameSounds.policeSirenAudioSource.Stop();
			policeOffLight.SetActive(false);
			policeOnLight.SetActive(true);
			GCPoliceLight1.SetActive(false);
			GCPoliceLight2.SetActive(false);
		}
	}
	
	public virtual void CameraClick ()
	{
		GameSounds.ButtonAudioSource.Play();
		if (cameraCount == 0)
		{
			cameraCount++;
			GCCamera1.SetActive(true);
			GCCamera2.SetActive(false);
		}
		else
		{
			if (cameraCount == 1)
			{
				cameraCount++;
				GCCamera1.SetActive(false);
				GCCamera2.SetActive(true);
			}
			else
			{
				if (cameraCount == 2)
				{
					cameraCount = 0;
					GCCamera1.SetActive(false);
					GCCamera2.SetActive(false);
				}
			}
		}
	}
	
	public virtual void FixedUpdate ()
	{
		if (isGameCompleted == false)
		{
			// isGameCompleted makes this check fire GameCompleted only once. The two second delay
			// runs on scaled time, so it waits while the game is paused.
			if (CurrentPickPeople == NoOfPickPeoples && CurrentDropPeople == NoOfDropPeoples)
			{
				isGameCompleted = true;
				Invoke("GameCompleted", 2);
			}
			ObjectiveText.text = "\tPick Passengers : " + CurrentPickPeople + " / " + NoOfPickPeoples;
		}
	}
	
	public virtual void GameCompleted ()
	{
		// Unlocks one more level, capped at TotalLevel + 1: with 8 levels, a saved 8 becomes 9 and
		// a saved 9 stays 9.
		int Level = PlayerPrefs.GetInt("levelLockFrom");
		Level++;
		if (Level > GameConstants.TotalLevel + 1)
			Level = GameConstants.TotalLevel + 1;
		
		PlayerPrefs.SetInt("levelLockFrom", Level);
		GameConstants.LevelLockFrom = PlayerPrefs.GetInt("levelLockFrom");
		GameObject.Find("AdInitializer").SendMessage("ShowGameCompleteScreenAddNonStatic");
		GameCompletedController.SetActive(true);
		// Time stays stopped until Restart, Next or Home sets timeScale back to 1.
		Time.timeScale = 0;
		Debug.Log("Game Completed");
	}
	
	public virtual void Update ()
	{
		timeText.text = gameTimerController.text;
	}

	public virtual void okClick ()
	{	
		GameSounds.ButtonAudioSource.Play();
		// Cancelling the pending call keeps DialogDisApearing, and so InitializeValues, from
		// running a second time.
		CancelInvoke("DialogDisApearing");
		DialogDisApearing();
	}
	
	public virtual void PauseClick ()
	{	
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 0;
		PauseController.SetActive(true);
	}
	
	public virtual void ResumeClick ()
	{	
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 1;
		PauseController.SetActive(false);
	}
	
	public virtual void RestartClick ()
	{	
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 1;
		Debug.Log("Restart Level Num " + GameConstants.LevelNo);
		Application.LoadLevel("GamePlay");
	}
	
	public virtual void NextClick ()
	{	
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 1;
		GameConstants.LevelNo++;
		// The level index is capped at TotalLevel, so from level 8, Next reloads level 8.
		if (GameConstants.LevelNo > GameConstants.TotalLevel)
			GameConstants.LevelNo = GameConstants.TotalLevel;
		PlayerPrefs.SetInt("levelNo", GameConstants.LevelNo);
		Debug.Log("Next Level Num " + GameConstants.LevelNo + "GameConstants.TotalLevel " + GameConstants.TotalLevel);
		Application.LoadLevel("GamePlay");
	}
	
	public virtual void HomeClick ()
	{	
		GameSounds.ButtonAudioSource.Play();
		Time.timeScale = 1;
		Debug.Log("Level Num " + GameConstants.LevelNo);
		Debug.Log("Level Lock From " + GameConstants.LevelLockFrom);
		Application.LoadLevel("SelectionScene");
		GameObject.Find("AdInitializer").SendMessage("ShowBackToMainMenuScreenAddNonStatic");
	}
}
