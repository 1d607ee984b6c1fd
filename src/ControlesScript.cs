/*
 * Toggles paired forward and reverse UI objects, starting in the forward state, and keeps the
 * screen awake.
 */
using UnityEngine;

public class ControlesScript : MonoBehaviour {

	public GameObject reverseImg;
	public GameObject forwardImg;
	public GameObject accelator;
	public GameObject reversepadal;
	public GameObject Launcher;
	void Awake()
	{
		reverseImg.SetActive (false);
		forwardImg.SetActive (true);
		accelator.SetActive (true);
		reversepadal.SetActive (false);
	}

	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	void Update () 
	{
	}
	
	/// <summary>
	/// Restores the forward set: the forward image and accelerator are shown and the reverse ones
	/// hidden.
	/// </summary>
	public void Reversing()
	{
		forwardImg.SetActive (true);
		reverseImg.SetActive (false);
		accelator.SetActive (true); 
		reversepadal.SetActive (false);
	}

	/// <summary>
	/// Shows the reverse image and pedal and hides the forward ones.
	/// </summary>
	public void Forwarding()
	{
		reverseImg.SetActive (true);
		forwardImg.SetActive (false);
		accelator.SetActive (false);
		reversepadal.SetActive (true);
	}
}
