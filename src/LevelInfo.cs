/*
 * Describes one level's time limit, passenger targets and stations. On Start it enables every pick
 * station, disables every drop station and points the arrow at a pick station.
 */
using UnityEngine;

[System.Serializable]
public class LevelInfo : MonoBehaviour
{
	public int time;
	public int PickPeople;
	public int DropPeople;
	public GameObject[] PickStations;
	public GameObject[] DropStations;
	public ArrowController ArrowHandler;
	
	public LevelInfo()
	{
		time = 300;
		PickPeople = 5;
		DropPeople = 5;
	}
	
	public virtual void Start ()
	{
		for(int i = 0 ; i < PickStations.Length ; i++)
		{
			PickStations[i].SetActive(true);
		}
		
		for(int i = 0 ; i < DropStations.Length ; i++)
		{
			DropStations[i].SetActive(false);
		}
		ResetArrow();
	}
	
	public virtual void ResetArrow ()
	{
		// A random pick station is tried first. If it is done, the loop ends on the last
		// unfinished one, and when all are done the arrow's Target stays unchanged.
		int stationIndex = Random.Range(0, PickStations.Length);
		if (((ParkingController) PickStations[stationIndex].GetComponent(typeof(ParkingController))).isDone == false)
		{
			ArrowHandler.Target = PickStations[stationIndex].transform;
		}
		else
		{
			for (int i = 0; i < PickStations.Length; i++)
			{
				if (((ParkingController) PickStations[i].GetComponent(typeof(ParkingController))).isDone == false)
				{
					ArrowHandler.Target = PickStations[i].transform;
				}
			}
		}
	}
}
