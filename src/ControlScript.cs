using UnityEngine;
using System;

[System.Serializable]
public class ControlScript : MonoBehaviour
{
	// One entry a vehicle; GameConstants.ExcavatorNo picks the one brought into play.
	public GameObject[] Vehicles;
	[HideInInspector]
	public GameObject newVehicle;
	[HideInInspector]
	public VehicleInfo newVehicleScript;

	private const float Acceleration = 5;
	private const float BrakeForce = 5;
	private const float Drag = 1;
	private const float TopSpeed = 20;
	private const float ReverseSpeed = 5;
	private float race;
	private float breakValue;
	private bool handBreak;

	public virtual void Start ()
	{
		for (int i = 0; i < Vehicles.Length; i++)
		{
			Vehicles[i].SetActive(i == GameConstants.ExcavatorNo);
		}
		newVehicle = Vehicles[GameConstants.ExcavatorNo];
		newVehicleScript = (VehicleInfo) newVehicle.GetComponent(typeof(VehicleInfo));
	}

	public virtual void RaceClick (float value)
	{
		race = value;
	}

	public virtual void BreaknReverseClick (float value)
	{
		breakValue = value;
	}

	public virtual void HandBreakDownEI (float value)
	{
		handBreak = value > 0;
	}

	public virtual void HandBreakEB (bool value)
	{
		handBreak = value;
	}

	/// <summary>
	/// Turns the pedals into the speed along the vehicle's forward. Braking stops at a standstill
	/// for one step before it reverses, and the handbrake holds the vehicle still.
	/// </summary>
	public virtual void FixedUpdate ()
	{
		Vector3 forward = newVehicle.transform.forward;
		float speed = Vector3.Dot(newVehicle.rigidbody.velocity, forward);
		float step = Time.deltaTime;
		if (handBreak)
			speed = 0;
		else if (breakValue > 0 && speed > 0)
			speed = Math.Max(0, speed - BrakeForce * breakValue * step);
		else if (breakValue > 0)
			speed = Math.Max(-ReverseSpeed, speed - Acceleration * breakValue * step);
		else if (race > 0)
			speed = Math.Min(TopSpeed, speed + Acceleration * race * step);
		else
			speed = speed > 0 ? Math.Max(0, speed - Drag * step) : Math.Min(0, speed + Drag * step);
		newVehicle.rigidbody.velocity = forward * speed;
	}
}
