/*
 * Refuels the player's vehicle when it stops inside this station's trigger, paying 100 from the
 * saved Cash. InitValues runs one second after Start and takes the vehicle and gate camera from
 * controllerScript, so the trigger needs those set before it fires. A stopped vehicle either
 * starts a five second refill (hand brake on, throttle and brake zeroed, gate camera shown) or,
 * when cash is short, opens FuelController. Either way isFuelFilling locks the station until
 * ActiveThisStation runs 30 seconds later.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[System.Serializable]
public class FuelStation : MonoBehaviour
{
	[HideInInspector]
	public GameObject Bus;
	public ControlScript controllerScript;
	[HideInInspector]
	public bool isFuelFilling;
	public Camera MainCamera;
	[HideInInspector]
	public GameObject G1Camera;
	public Text FuelText;
	public Text CashText;
	public GameObject shade;

	public GameObject DriveController;
	public GameObject UpperMenuController;
	public GameObject FuelController;
	public GameObject FuelIndicator;
	public GameObject FillingIndicator;
	private Animator animator;

	// Use this for initialization
	public virtual void Start ()
	{
		FillingIndicator.SetActive(false);
		animator = (Animator) FuelIndicator.GetComponent(typeof(Animator));
		FuelController.SetActive(false);
		Invoke("InitValues", 1);
	}
	
	public virtual void InitValues ()
	{
		isFuelFilling = false;
		Bus = controllerScript.newVehicle;
		G1Camera = controllerScript.newVehicleScript.Gate1Camera;
	}
	
	public virtual void OnTriggerStay (Collider other)
	{
		// The vehicle counts as stopped only when its forward speed lies in [-0.1, 0.1), so moving
		// in either direction skips refuelling.
		if ((Vector3.Dot(Bus.rigidbody.velocity, Bus.transform.forward) >= 0.1f || Vector3.Dot(Bus.rigidbody.velocity, Bus.transform.forward) < -0.1f) == false)
		{
			if (isFuelFilling == false)
			{
				int Cash = PlayerPrefs.GetInt("Cash");
					isFuelFilling = true;
					// With 99 cash the station opens FuelController instead, and it still locks
					// itself for 30 seconds.
					if (Cash >= 100)
					{
						FillingIndicator.SetActive(true);
						shade.SetActive(false);
						Invoke("FuelCompleted", 5);
						controllerScript.HandBreakDownEI(1.0f);
						controllerScript.HandBreakEB(true);
						controllerScript.RaceClick(0.0f);
						controllerScript.BreaknReverseClick(0.0f);
						MainCamera.enabled = false;
						G1Camera.SetActive(true);
						DriveController.SetActive(false);
						UpperMenuController.SetActive(false);
					}
					else
					{
						FuelController.SetActive(true);
						Invoke("ActiveThisStation", 30);
					}
			}
		}

	}
	
	public virtual void FuelCompleted ()
	{
		int Cash = PlayerPrefs.GetInt("Cash");
		int UpdatedCash = Cash - 100;
		PlayerPrefs.SetInt("Cash", UpdatedCash);
		CashText.text = string.Empty + UpdatedCash;
		// Fuel is set to full rather than increased, then read back for display.
		PlayerPrefs.SetInt("Fuel", 100);
		int Fuel = PlayerPrefs.GetInt ("Fuel");
		FuelText.text = string.Empty + Fuel;
		Finished ();
	}

	public virtual void Finished ()
	{
		animator.SetBool("lowFuel", false);
		MainCamera.enabled = true;
		G1Camera.SetActive(false);
		controllerScript.HandBreakDownEI(0.0f);
		controllerScript.HandBreakEB(false);
		DriveController.SetActive(true);
		UpperMenuController.SetActive(true);
		FillingIndicator.SetActive(false);
		Invoke("ActiveThisStation", 30);
	}
	
	public virtual void ActiveThisStation ()
	{
		shade.SetActive(true);
		isFuelFilling = false;
	}
}
