/*
 * Drives a route of stops in order. For the stop at currentIndex, it shows a marker while the bus
 * is farther than 1.5 units away. Inside the 1 to 1.5 band it freezes the bus, opens the door,
 * switches cameras, spawns up to five characters and walks Human-tagged objects to BusPoint.
 * IndexAdder, run 22 seconds later, moves on to the next stop and releases the bus. Once
 * currentIndex equals stopPoints.Length, Update does nothing.
 */
using UnityEngine;

public class STopPoints : MonoBehaviour {

	public Transform[] stopPoints;
	public GameObject[] characters;
	public GameObject[] SpawnPoints;
	public Transform   Bus;
	public GameObject  door;
	public GameObject  BusPoint;
	public GameObject  inSpawnPoints;
	public int 		  currentIndex;
	public int        passIndex;
	public int        endIndex;
    bool               once;
    bool               close;
	public float       distance;
	public float       doorReached;
	public Camera      rccCam;
	public Camera      animCamer;
	public AudioClip shootSound;
	AudioSource source;

	void Start ()
	{
		source = GetComponent<AudioSource> ();
		currentIndex = 0;
		passIndex = 0;
		endIndex = 0;
		once = true;
		close = true;
		rccCam.enabled = true;
		animCamer.enabled = false;
		foreach (Transform point in stopPoints) 
		{
			point.gameObject.SetActive (false);
		}
	}

	
	void Update ()
	{
		GameObject[] humans = GameObject.FindGameObjectsWithTag("Human");
		if (currentIndex == stopPoints.Length)
			return;
		// Example: at 1.2 units the stop logic runs, at 1.6 the marker shows, and at 0.8 neither
		// branch runs.
		distance = Vector3.Distance (Bus.position , stopPoints[currentIndex].position);
       if (distance > 1.5)
       {
        	stopPoints[currentIndex].gameObject.SetActive(true);
            close = false;
       	}

			if ( distance >= 1 && distance <= 1.5) 
			{
			Bus.GetComponent< Rigidbody> ().constraints = RigidbodyConstraints.FreezePosition|RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ;

				// once limits the door, sound and spawning to one start per stop; IndexAdder sets
				// it again.
				if (once) {
					door.GetComponent<Animation> ().Play ("DoorOpen");
				source.PlayOneShot (shootSound);
					if (endIndex < 5) {
						InvokeRepeating ("CharacterSpawner", 2, 2.5f);
					}
					once = false;
				}
				rccCam.enabled = false;
				animCamer.enabled = true;
				foreach (GameObject human in humans) {
					human.GetComponent<Animation> ().Play ("Move_Walk225");
					human.transform.LookAt (BusPoint.transform);
					human.transform.position = Vector3.MoveTowards (human.transform.position, BusPoint.transform.position, 1 * Time.deltaTime);
				
				// This is scheduled inside the loop, so it waits until at least one Human exists;
				// IsInvoking stops timers from stacking.
				if (!IsInvoking ("IndexAdder"))
					Invoke ("IndexAdder", 22);

			}

				close = true;
				stopPoints[currentIndex].gameObject.SetActive(false);
			

		
			}
	}
   
	void CharacterSpawner ()
	{
		// Spawning halts if the bus leaves the band. characters needs five entries and SpawnPoints
		// one per stop, since passIndex reaches 4 and currentIndex indexes SpawnPoints.
		if (distance >= 1 && distance <= 1.5 && endIndex < 5) {
			Instantiate (characters [passIndex], 
				SpawnPoints [currentIndex].transform.position,
				SpawnPoints [currentIndex].transform.rotation);
		passIndex ++;
		endIndex ++;
		}
	}
	void CharacterSpawner2 ()
	{
		if (distance >= 1 && distance <= 1.5 && endIndex < 5) {
			Instantiate (characters [passIndex], 
				inSpawnPoints.transform.position,
				inSpawnPoints.transform.rotation);
			passIndex ++;
			endIndex ++;
		}
	}
	void IndexAdder()
	{
		// The stop advances only if the bus was in the band since close was last cleared; the bus
		// is released and the cameras swap back either way.
		if (close) 
		{
			currentIndex ++;
			CancelInvoke ("CharacterSpawner");
			door.GetComponent<Animation> ().Play ("doorClose");
			close = false;
			passIndex = 0;
			endIndex = 0;
			once = true;
		}
		Bus.GetComponent< Rigidbody> ().constraints = RigidbodyConstraints.None;
		Invoke ("ChangeCams", 2);
	}

	void ChangeCams()
	{
		rccCam.enabled = true;
		animCamer.enabled = false;
	}
	
}
