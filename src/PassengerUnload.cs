/*
 * Runs the final stop. When the Player enters the trigger, it freezes the vehicle, opens the door
 * once, switches from the driving camera to the animation camera, and swaps firstPos from boarding
 * (InBusScript) to unloading (InBusUnLoad). It then spawns passengers in array order and walks
 * every Human-tagged object toward firstPos.
 */
using UnityEngine;

public class PassengerUnload : MonoBehaviour {

	public GameObject[] passengers;
	public GameObject	spawnPoint;
	public GameObject   firstPos;
	public GameObject   secondPos;
	public GameObject   Scripts;
	public GameObject   door;
	public GameObject   completeCube;
	public Camera 		rccCamera;
	public Camera		AnimCamera;

	bool                once;
	public int 			passIndex;
	bool                reached;
	bool                second;

	void Start ()
	{
		completeCube.SetActive (false);
		reached = false;
		once = true;
		second = true;
	}

	void Update () 
	{
		GameObject[] humans = GameObject.FindGameObjectsWithTag("Human");
		 
		if (reached) 
		{
			// reached is consumed here, so the repeating spawn starts once per trigger entry:
			// first after 2 seconds, then every 3.
			InvokeRepeating("Spawner" , 2 , 3);
			reached = false;
		}

		foreach (GameObject human in humans) {
			if (second) {
				human.GetComponent<Animation> ().Play ("Move_Walk225");
				human.transform.position = Vector3.MoveTowards (human.transform.position, firstPos.transform.position, 0.5f * Time.deltaTime);

			}
			}
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.tag == "Player") 
		{
			completeCube.SetActive (true);
			firstPos.GetComponent< InBusScript> ().enabled = false;
			firstPos.GetComponent<InBusUnLoad> ().enabled = true;
			reached = true;
			if (once)
			{
				door.GetComponent<Animation> ().Play ("DoorOpen");
				once = false;
			}
			Scripts.SetActive (false);
			col.gameObject.GetComponent< Rigidbody> ().constraints = RigidbodyConstraints.FreezeRotation |RigidbodyConstraints.FreezePositionZ |RigidbodyConstraints.FreezePositionX |RigidbodyConstraints.FreezePositionY ;
			rccCamera.enabled = false;
			AnimCamera.enabled = true;
		}
	}

	void Spawner ()
	{
		Instantiate(passengers [passIndex] ,spawnPoint.transform.position , spawnPoint.transform.rotation);
		passIndex ++;
		// Stops after the last prefab: with three passengers it spawns indices 0, 1 and 2, then
		// cancels.
		if (passIndex == passengers.Length)
			CancelInvoke ("Spawner");
	}
}
