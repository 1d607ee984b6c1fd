/*
 * Shows a slider value plus the suffix add: 3.5 with "s" gives "3.5s".
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderTextShow : MonoBehaviour {

	private Text txt;
	public string add;
	void Start () 
	{
		txt = GetComponent< Text> ();
	}

	public void ShowValue(float value)
	{
		txt.text = value.ToString () + add;
	}
}
