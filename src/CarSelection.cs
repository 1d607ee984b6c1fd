/*
 * Previews car textures on a model while the camera circles it, then saves the chosen index under
 * CarColor and loads level selection.
 */
using UnityEngine;
using admob;

public class CarSelection : MonoBehaviour {
	public Texture[]	carTextures;
	public int			currentIndex;
	public GameObject   playerCar;
	public GameObject   Cam;

	void Start ()
	{
		Admob.Instance().showNativeBannerRelative(new AdSize(550,80),AdPosition.TOP_CENTER,0,"ADMOB_NATIVE_BANNER_ID","car1");
		Admob.Instance().showNativeBannerRelative(new AdSize(360,80),AdPosition.BOTTOM_CENTER,0,"ADMOB_NATIVE_BANNER_ID","car2");
	}

	void Update () 
	{
		playerCar.GetComponent<Renderer>().material.mainTexture = carTextures [currentIndex];

		// Aiming before moving each frame keeps the camera on the car as it slides sideways, so it
		// orbits the model.
		Cam.transform.LookAt (playerCar.transform);
		Cam.transform.Translate (Vector3.left * (Time.deltaTime * 3));
	}

	public void Next ()
	{
		// Wraps around: with three textures, index 2 goes to 3 and then resets to 0.
		currentIndex ++;

		if (currentIndex > carTextures.Length - 1) 
		{
			currentIndex = 0;
		}
		
	}

	public void Previous()
	{
		currentIndex --;

		// Stops at 0 instead of wrapping.
		if (currentIndex < 0)
		{
			currentIndex = 0;
		}
	}


	public void Select()
	{
		Admob.Instance().removeNativeBanner("car1");
		Admob.Instance().removeNativeBanner("car2");
		PlayerPrefs.SetInt("CarColor",currentIndex);
		Application.LoadLevel("LevelSelection");
	}

	public void MainMenu()
	{
		Time.timeScale = 1;
		Application.LoadLevel("MainMenu");
	}

}
