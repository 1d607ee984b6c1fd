/*
 * Counts Human-tagged trigger entries in a static counter that the bus scripts read and reset.
 */
using UnityEngine;

public class DestroyPassenger : MonoBehaviour {
	
	public static int count;

	void Start ()
	{
		count = 0;
	}

	void Update()
	{
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Human") 
		{
			count ++;
		}
	}
}
