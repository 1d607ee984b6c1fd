/*
 * Records the chosen control scheme in two static flags (steering, tilt, or neither for buttons),
 * then loads car selection. The flags keep their values across the scene load.
 */
using UnityEngine;

public class ControlSelection : MonoBehaviour {

	public static bool 	steering;
	public static bool  tilt;

	void Start ()
	{
		steering = false;
		tilt     = false;
	}
	
	public void SteerSelect()
	{
		tilt = false;
		steering = true;
		Application.LoadLevel ("CarSelection");
	}

	public void tiltSelect()
	{
		tilt = true;
		steering = false ;
		Application.LoadLevel("CarSelection");
	}

	public void ButtonSelect()
	{
		steering = false;
		tilt     = false;
		Application.LoadLevel("CarSelection");
	}
}
