/*
 * Holds references to a vehicle's gate, camera and police-light objects, which the scene builder
 * sets.
 */
using UnityEngine;

[System.Serializable]
public class VehicleInfo : MonoBehaviour
{
	public GameObject Gate1;
	public GameObject Gate2;
	public GameObject Gate1Camera;
	public GameObject Gate2Camera;
	public GameObject Camera1;
	public GameObject Camera2;
	public GameObject PoliceLight1;
	public GameObject PoliceLight2;
}
