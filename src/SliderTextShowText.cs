/*
 * Labels a slider's whole-number setting in the sibling Text, according to type.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderTextShowText : MonoBehaviour {


	public enum Type
	{
		GearType,DrivingType
	}

	private Text txt;
	public Type type;
	void Start () 
	{
		txt = GetComponent< Text> ();
	}

	public void ShowValue(float value)
	{
		// Floors the value, so 2.9 counts as 2 and shows MANUAL or RWD. A value of 3 only labels
		// DrivingType; other values leave the text unchanged.
		switch (Mathf.FloorToInt (value)) 
		{
		case 1:
			switch (type) 
			{
			case Type.GearType:
				txt.text = "AUTO";
				break;
			case Type.DrivingType:
				txt.text = "FWD";
				break;
			}
			break;
		case 2:
			switch (type) 
			{
			case Type.GearType:
				txt.text = "MANUAL";
				break;
			case Type.DrivingType:
				txt.text = "RWD";
				break;
			}
			break;
		case 3:
			switch(type)
			{
			case Type.DrivingType:
				txt.text = "AWD";
				break;

			}
			break;
		}

	}
}
