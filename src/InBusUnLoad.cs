/*
 * Handles the unloading stop and level completion. Each Human that enters the trigger replaces the
 * list, and that passenger is walked to the single nextPos. When DestroyPassenger's counter
 * reaches 4, it destroys them, shows the completion panel and pauses time. The static completed
 * flag, set here or by LevelComplete, makes the next Update store the unlock key that
 * LevelSelection reads.
 */
using UnityEngine;
using System.Collections.Generic;
using Heyzap;
using admob;
using UnityEngine.Advertisements;


public class InBusUnLoad : MonoBehaviour {

	public Transform nextPos;
	public List< GameObject> incoming;

	public static bool toNext;
	public static bool entered;

	public int NextPosIndex;

	public int counter;
	public GameObject gameComplete;
	public static bool completed;
	private bool 	   adBool;


	void Start () 
	{
		completed = false;
		toNext = false;
		entered = false;
		adBool  = true;
		NextPosIndex = -1;
		incoming.Clear ();
	}

	void Update () 
	{
		// Update still runs while timeScale is 0, so the unlock is saved even after the completion
		// pause.
		if (completed) 
		{
			
			// Each level unlocks the next: in Level3 this sets Lock4 to 1, which hides lock3 on
			// the level select screen.
			if (Application.loadedLevelName == "Level1") {
				
				PlayerPrefs.SetInt ("Lock2",1);
			}
			if (Application.loadedLevelName == "Level2") {
				PlayerPrefs.SetInt ("Lock3",1);
			}
			if (Application.loadedLevelName == "Level3") {
				PlayerPrefs.SetInt ("Lock4",1);
			}
			if (Application.loadedLevelName == "Level4") {
				PlayerPrefs.SetInt ("Lock5",1);
			}
			if (Application.loadedLevelName == "Level5") {
				PlayerPrefs.SetInt ("Lock6",1);
			}
			if (Application.loadedLevelName == "Level6") {
				PlayerPrefs.SetInt ("Lock7",1);
			}
			if (Application.loadedLevelName == "Level7") {
				PlayerPrefs.SetInt ("Lock8",1);
			}

			// Clearing the flag means the unlock is saved once instead of every frame.
			completed = false;

		}
		if (toNext) {
			
			incoming [0].transform.LookAt (nextPos);
			incoming [0].transform.position = Vector3.MoveTowards (incoming [0].transform.position, nextPos.position, 
				2 * Time.deltaTime);

			if (incoming.Count > 1) {
				incoming [1].transform.LookAt (nextPos);
				incoming [1].transform.position = Vector3.MoveTowards (incoming [1].transform.position, nextPos.position, 
					2 * Time.deltaTime);
			}

			if (incoming.Count > 2) {
				incoming [2].transform.LookAt (nextPos);
				incoming [2].transform.position = Vector3.MoveTowards (incoming [2].transform.position, nextPos.position, 
					2 * Time.deltaTime);
			}

			if (incoming.Count > 3) {
				incoming [3].transform.LookAt (nextPos);
				incoming [3].transform.position = Vector3.MoveTowards (incoming [3].transform.position, nextPos.position, 
					2 * Time.deltaTime);
			}


			if (DestroyPassenger.count == 4) {
				foreach (GameObject passenger in incoming) {
					Destroy (passenger);
					gameComplete.SetActive(true);
					Time.timeScale = 0;
					completed = true;
					Invoke ("Clear", 2);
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
			if (!incoming.Contains (col.gameObject)) 
			{
				// Clearing first keeps the list at one passenger after each entry, so index 0 is
				// the one that moves.
				incoming.Clear ();
				toNext = true;
				incoming.Add (col.gameObject);
				NextPosIndex ++;
			}
		}
	}
}
