/*
 * Moves one passenger figure between a station point and whichever of the bus's two gates is
 * closer to the station. An outside controller sets isBusReachedAtPoint or isBusStopAtPoint.
 * Update consumes each flag once and, after a random delay of up to one second, starts a walk
 * toward the bus or back to the station. The gate references are read from the controller's
 * vehicle in InitValues, which runs one second after Start. On arrival the figure sets
 * isPoliceInBus or isPoliceOutBus, and ParkingController polls those flags.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class MoveToBus : MonoBehaviour {
	public GameObject BusPoint;
	public GameObject StationPoint;
	public GameObject People;
	public float movingTowardBusSpeed=15f;
	public float movingTowardStationSpeed=15f;
	public bool isBusReachedAtPoint;
	public bool isBusStopAtPoint;
	[HideInInspector]
	public Actions ActionController;
	public GameObject Controller;
	[HideInInspector]
	public ControlScript ControllerScript;
	[HideInInspector]
	public GameObject  Gate1;
	[HideInInspector]
	public GameObject  Gate2;
	public bool isPoliceInBus;
	public bool isPoliceOutBus;
	
	
	// Use this for initialization
	public virtual void Start () {
		isPoliceInBus=false;
		// Gate lookups are deferred by one second, and until InitValues runs, Gate1 and Gate2 stay
		// unset.
		Invoke ("InitValues",1f);
		ActionController=People.GetComponent(typeof(Actions)) as Actions;
	}
	
	public virtual void InitValues(){
		ControllerScript=Controller.GetComponent(typeof(ControlScript)) as ControlScript;
		Gate1=ControllerScript.newVehicleScript.Gate1;
		Gate2=ControllerScript.newVehicleScript.Gate2;
	}
	// Update is called once per frame
	public virtual void Update () {
		MovingTowardBusGates();
		MovingTowardBusStop();
	}
	
	public virtual void MovingTowardBusGates(){
		if(isBusReachedAtPoint)
		{
			// Clearing the flag before scheduling means each request starts only one walk, even
			// though Update checks the flag every frame.
			isBusReachedAtPoint=false;
			Invoke("ManagePeopleTowardBus",Random.Range(0f,1f));
		}
	}
	
	public virtual void ManagePeopleTowardBus(){
		// Pending arrival calls from an earlier walk are cancelled so they cannot fire partway
		// through this one.
		CancelInvoke("PeopleReachedOnStation");
		CancelInvoke("PeopleReachedOnBus");
		People.SetActive(true);
		People.transform.position=StationPoint.transform.position;
		ActionController.Walk();
		// The figure starts at the station and heads for whichever gate is nearer; when both
		// distances are equal it takes Gate2.
		float dis1=Vector3.Distance(People.transform.position,Gate1.transform.position);
		float dis2=Vector3.Distance(People.transform.position,Gate2.transform.position);
		if(dis1<dis2){
			People.transform.LookAt(Gate1.transform);
			iTween.moveTo(People,new Hashtable{{"position",Gate1.transform.position},{"time",movingTowardBusSpeed},{"transition","linear"},{"oncomplete","PeopleReachedOnBus"},{"oncompletetarget",People}});
		}
		else{
			People.transform.LookAt(Gate2.transform);
			iTween.moveTo(People,new Hashtable{{"position",Gate2.transform.position},{"time",movingTowardBusSpeed},{"transition","linear"},{"oncomplete","PeopleReachedOnBus"},{"oncompletetarget",People}});
		}
		// movingTowardBusSpeed is a duration in seconds, used both as the tween time and as this
		// delay. The arrival handler on this component therefore runs when the walk ends; a value
		// of 15 gives a 15-second walk.
		Invoke("PeopleReachedOnBus",movingTowardBusSpeed);
		
	}
	
	public virtual void MovingTowardBusStop(){
		if(isBusStopAtPoint)
		{
			isBusStopAtPoint=false;
			Invoke("ManagePeopleTowardStation",Random.Range(0f,1f));
		}
	}
	
	public virtual void ManagePeopleTowardStation(){
		CancelInvoke("PeopleReachedOnBus");
		CancelInvoke("PeopleReachedOnStation");
		People.SetActive(true);
		ResetPosition();
		ActionController.Walk();
		iTween.moveTo(People,new Hashtable{{"position",StationPoint.transform.position},{"time",movingTowardStationSpeed},{"transition","linear"},{"oncomplete","PeopleReachedOnStation"},{"oncompletetarget",People}});
		Invoke("PeopleReachedOnStation",movingTowardStationSpeed);
	}
	
	/// <summary>
	/// Places the figure at the gate nearest the station and turns it toward the station.
	/// ParkingController also calls this before setting isBusStopAtPoint.
	/// </summary>
	public virtual void ResetPosition(){
		float dis1=Vector3.Distance(StationPoint.transform.position,Gate1.transform.position);
		float dis2=Vector3.Distance(StationPoint.transform.position,Gate2.transform.position);
		if(dis1<dis2)
			People.transform.position=Gate1.transform.position;
		else
			People.transform.position=Gate2.transform.position;
		People.transform.LookAt(StationPoint.transform);
	}
	
	public virtual void PeopleReachedOnBus(){
		// Hiding the figure stands for boarding. Nothing in this class clears isPoliceInBus
		// afterwards.
		People.SetActive(false);
		isPoliceInBus=true;
	}
	
	public virtual void PeopleReachedOnStation(){
		isPoliceOutBus=true;
		// Once back at the station, the figure faces the bus and switches to its idle action.
		People.transform.LookAt(BusPoint.transform);
		ActionController.Stay();
	}
}
