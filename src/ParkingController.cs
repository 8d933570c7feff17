/*
 * Runs a bus stop trigger. When the bus comes to rest inside it, the handbrake is applied, the
 * view switches to the gate camera nearer the stop point, the driving UI is hidden, and the
 * passengers are told through their MoveToBus flags to board or alight. FixedUpdate then polls the
 * passengers until all of them report arrival and updates GameController's counts. One second
 * later EveryBodyFinish restores driving, deactivates this stop, and either reveals the drop
 * station or pays the fare. The bus and gate references come from InitValues, which runs one
 * second after Start.
 */
using UnityEngine;

[System.Serializable]
public class ParkingController : MonoBehaviour {
	[HideInInspector]
	public GameObject Bus;
	public bool isReachedAtStop;
	public ControlScript controllerScript;
	public GameObject[] People;
	public SoundController GameSounds;
	public Camera MainCamera;
	public GameObject Shade;
	[HideInInspector]
	public GameObject G1Camera;
	[HideInInspector]
	public GameObject G2Camera;
	
	[HideInInspector]
	public GameObject G1;
	[HideInInspector]
	public GameObject G2;
	public bool isCheckingStart;
	public GameObject point;
	public bool isPickPeople=true;
	public bool isDropPeople;
	
	public GameController gameController;

	public GameObject UpperMenuController;
	public GameObject DriveController;

	public bool isDone;
	public int Fare=200;

	public ArrowController ArrowHandler;

	public Transform BusPosition1;
	public Transform BusPosition2;
	public int pickNum;

	// Use this for initialization
	public virtual void Start () {
	
		Invoke("InitValues",1f);

	
	}
	
	public virtual void InitValues(){
		DriveController.SetActive(true);
		UpperMenuController.SetActive(true);
		Bus=controllerScript.newVehicle;
		G1Camera=controllerScript.newVehicleScript.Gate1Camera;
		G2Camera=controllerScript.newVehicleScript.Gate2Camera;
		G1=controllerScript.newVehicleScript.Gate1;
		G2=controllerScript.newVehicleScript.Gate2;

		// At a pickup stop the passengers wait in view. At a drop stop they start hidden and
		// appear in ManageDropPeople.
		for(int i=0;i<People.Length;i++){
			if(isDropPeople)
				People[i].SetActive(false);
			else
				People[i].SetActive(true);
		}
	}
	
	public virtual void OnTriggerStay (Collider other) {
		// Forward speed is the velocity projected onto the bus's facing direction. Only values in
		// [-0.1, 0.1) count as stopped: 0.05 passes, 0.2 does not.
		float forwardSpeed=Vector3.Dot(Bus.rigidbody.velocity,Bus.transform.forward);
		Debug.Log("other "+other.name);
		if((forwardSpeed<0.1f)&&(forwardSpeed>=-0.1f)){
			// isReachedAtStop makes the stop sequence run once while the bus stays in the trigger;
			// EveryBodyFinish clears it.
			if(isReachedAtStop==false)
			{
				controllerScript.HandBreakDownEI(1);
				controllerScript.HandBreakEB(true);
				isReachedAtStop=true;
				controllerScript.RaceClick(0);
				controllerScript.BreaknReverseClick(0);
				// The gate nearer to point decides both the camera that is shown and the preset
				// rotation the bus snaps to; when the distances are equal, gate 2 is used.
				float dis1=Vector3.Distance(point.transform.position,G1.transform.position);
				float dis2=Vector3.Distance(point.transform.position,G2.transform.position);
				if(dis1<dis2){
					Debug.Log("right ");
					MainCamera.enabled=false;
					G1Camera.SetActive(true);
					Bus.transform.rotation=BusPosition1.rotation;
				}
				else{
					Debug.Log("Wrong ");
					MainCamera.enabled=false;
					G2Camera.SetActive(true);
					Bus.transform.rotation=BusPosition2.rotation;
				}
				if(isPickPeople)
					ManagePickPeople();

				if(isDropPeople)
					ManageDropPeople();

				Shade.SetActive(false);
				// The collider is removed one second later, so this stop stops receiving trigger
				// calls.
				Destroy(gameObject.collider,1f);
				DriveController.SetActive(false);
				UpperMenuController.SetActive(false);
			}
		}
	}

	public virtual void FixedUpdate(){
		// isCheckingStart is set by ManagePickPeople or ManageDropPeople and cleared on
		// completion, so polling happens only while passengers are moving.
		if(isCheckingStart&&isPickPeople)
			PickPeopleChecking();

		if(isCheckingStart&&isDropPeople)
			DropPeopleChecking();
	}

	public virtual void ManagePickPeople(){
		isCheckingStart=true;
		for(int i=0;i<People.Length;i++){
			MoveToBus moveToBus=People[i].GetComponent(typeof(MoveToBus)) as MoveToBus;
			moveToBus.isBusReachedAtPoint=true;
		}
	}

	public virtual void PickPeopleChecking(){
		
		// Completion needs count to reach People.Length, meaning every passenger's flag is set.
		// With 3 passengers of whom 2 are aboard, count ends at 2 and polling continues.
		int count=0;
		for(int i=0;i<People.Length;i++){
			MoveToBus moveToBus=People[i].GetComponent(typeof(MoveToBus)) as MoveToBus;
			if(moveToBus.isPoliceInBus){
				count++;
				Debug.Log("count "+count+"People.Length "+People.Length);
				if(count==People.Length){
					isCheckingStart=false;
					// The whole group is added and the total is capped at NoOfPickPeoples; for
					// example, 8 + 4 with a cap of 10 gives 10.
					gameController.CurrentPickPeople=gameController.CurrentPickPeople+People.Length;
					if(gameController.CurrentPickPeople>=gameController.NoOfPickPeoples )
						gameController.CurrentPickPeople=gameController.NoOfPickPeoples;
					Invoke("EveryBodyFinish",1f);
				}
			}
		}
	}

	public virtual void EveryBodyFinish(){
		Debug.Log("EveryBody up ....");
		MainCamera.enabled=true;
		G1Camera.SetActive(false);
		G2Camera.SetActive(false);
		controllerScript.HandBreakDownEI(0);
		controllerScript.HandBreakEB(false);
		// Deactivating this stop object halts its FixedUpdate and its trigger.
		gameObject.SetActive(false);
		isCheckingStart=false;
		isReachedAtStop=false;
		DriveController.SetActive(true);
		UpperMenuController.SetActive(true);
		if(isPickPeople)
		{
			// After a pickup, the drop station at index pickNum is shown and becomes the arrow's
			// target, and every pickup station is hidden.
			gameController.LevelDetails.DropStations[pickNum].SetActive(true);
			ArrowHandler.Target=gameController.LevelDetails.DropStations[pickNum].transform;
			for(int i=0;i<gameController.LevelDetails.PickStations.Length;i++){
				gameController.LevelDetails.PickStations[i].SetActive(false);
			}
		}
		if(isDropPeople){
			// After a drop-off, the pickup stations return and Fare is added to the saved "Cash"
			// value; for example, 500 + 200 is saved and shown as 700. The cash popup is hidden
			// two seconds later by DolarShowingEnd.
			gameController.LevelDetails.ResetArrow();
			for(int i=0;i<gameController.LevelDetails.PickStations.Length;i++){
				gameController.LevelDetails.PickStations[i].SetActive(true);
			}
			gameController.DolarShowing.SetActive(true);
			GameSounds.SoundAudioSource.Play();
			gameController.Dollar.animation.Play("PopUpCash");
			Invoke("DolarShowingEnd",2f);
			int cash=PlayerPrefs.GetInt("Cash");
			int totalCash=cash+Fare;
			PlayerPrefs.SetInt("Cash",totalCash);
			gameController.CashText.text=""+totalCash;
			isDone=true;
		}
	}

	public virtual void DolarShowingEnd(){
		gameController.DolarShowing.SetActive(false);
	}

	public virtual void ManageDropPeople(){
		isCheckingStart=true;
		for(int i=0;i<People.Length;i++){
			People[i].SetActive(true);
			MoveToBus moveToBus=People[i].GetComponent(typeof(MoveToBus)) as MoveToBus;
			// Each passenger is placed at the gate before the flag starts its walk to the station.
			moveToBus.ResetPosition();
			moveToBus.isBusStopAtPoint=true;
		}
	}

	public virtual void DropPeopleChecking(){
		
		int count=0;
		for(int i=0;i<People.Length;i++){
			MoveToBus moveToBus=People[i].GetComponent(typeof(MoveToBus)) as MoveToBus;
			if(moveToBus.isPoliceOutBus){
				count++;
				Debug.Log("count "+count+"People.Length "+People.Length);
				if(count==People.Length){
					isCheckingStart=false;
					gameController.CurrentDropPeople=gameController.CurrentDropPeople+People.Length;
					if(gameController.CurrentDropPeople>=gameController.NoOfDropPeoples )
						gameController.CurrentDropPeople=gameController.NoOfDropPeoples;
					Invoke("EveryBodyFinish",1f);
				}
			}
		}
	}
}
