/*
 * Gathers Human-tagged passengers that enter its trigger and walks up to four of them to two
 * target points, alternating between them. When the shared DestroyPassenger counter reaches 4, it
 * destroys the group, sets entered, resets the counter and clears the list two seconds later.
 * Start disables the sibling InBusUnLoad, so only boarding runs until another script swaps them.
 */
using UnityEngine;
using System.Collections.Generic;

public class InBusScript : MonoBehaviour {

	public Transform[] nextPos;
	public List< GameObject> incoming;

	public static bool toNext;
	public static bool entered;

	public int NextPosIndex;

	public int counter;



	void Start () 
	{
		toNext = false;
		entered = false;
		NextPosIndex = -1;
		GetComponent< InBusUnLoad>().enabled = false;
	}


	void Update () 
	{
		if (toNext) 
		{
			// Passengers 0 and 2 head for nextPos[0] and passengers 1 and 3 for nextPos[1], at 2
			// units per second; nextPos needs at least two entries.
			incoming [0].transform.LookAt (nextPos [0]);
			incoming [0].transform.position = Vector3.MoveTowards (incoming [0].transform.position, nextPos [0].position, 2 * Time.deltaTime);

			if (incoming.Count > 1) 
			{
				incoming [1].transform.LookAt (nextPos [1]);
				incoming [1].transform.position = Vector3.MoveTowards (incoming [1].transform.position, nextPos [1].position, 2 * Time.deltaTime);
			}

			if (incoming.Count > 2) 
			{
				incoming [2].transform.LookAt (nextPos [0]);
				incoming [2].transform.position = Vector3.MoveTowards (incoming [2].transform.position, nextPos [0].position, 2 * Time.deltaTime);
			}

			if (incoming.Count > 3) 
			{
				incoming [3].transform.LookAt (nextPos [1]);
				incoming [3].transform.position = Vector3.MoveTowards (incoming [3].transform.position, nextPos [1].position, 2 * Time.deltaTime);
			}

			if (DestroyPassenger.count == 4) 
			{
				foreach (GameObject passenger in incoming) 
				{
					Destroy (passenger);
					Invoke("Clear",2);
					toNext = false;
					entered = true;
					DestroyPassenger.count = 0;
				}

			}
		}

	}

	void Clear()
	{
		incoming.Clear ();
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.tag == "Human") 
		{
			// The Contains check stops a passenger who re-enters from being added twice.
			if (!incoming.Contains (col.gameObject)) 
			{
				incoming.Add (col.gameObject);
				if (NextPosIndex > nextPos.Length) 
				{
					NextPosIndex =-1;

				}

				NextPosIndex++;
				toNext = true;
			}
		}
	}
}
