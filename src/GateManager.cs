/*
 * Plays both gate animations the first time the bus comes within 8 units of the gate point; once
 * then blocks any replay.
 */
using UnityEngine;

public class GateManager : MonoBehaviour {

	public GameObject bus;
	public GameObject gatePoint;
	public GameObject gate1;
	public GameObject gate2;
	public float      distance;
	private bool      once;

	void Start()
	{
		once = true;
	}

	
	void Update () 
	{
		distance = Vector3.Distance (bus.transform.position , gatePoint.transform.position);

		if (distance < 8 && once) 
		{
			gate2.GetComponent<Animation> ().Play ("GateAnim2");
			gate1.GetComponent<Animation> ().Play ("gateAnim");
			once = false;
		}
	}
}
