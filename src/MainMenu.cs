/*
 * Shows a loading panel for up to six seconds while trying to show one interstitial, then reveals
 * the menu. The buttons load car selection or open the control settings panel.
 */
using UnityEngine;
using admob;

public class MainMenu : MonoBehaviour {

	private float 	timer;
	bool      		adBool;

	public GameObject loading;
	public GameObject controlPanel;

	void Start ()
	{
		loading.SetActive (true);
		controlPanel.SetActive(false);
		adBool = true;
		timer = 6;
		admob.Admob.Instance().showNativeBannerRelative(new AdSize(450,80),AdPosition.TOP_CENTER,0,
			"ADMOB_NATIVE_BANNER_ID","main1");
		admob.Admob.Instance().showNativeBannerRelative(new AdSize(360,280),AdPosition.BOTTOM_RIGHT,0,
			"ADMOB_NATIVE_LARGE_ID","main2");
		admob.Admob.Instance().initAdmob(string.Empty, "ADMOB_INTERSTITIAL_ID");
		admob.Admob.Instance().loadInterstitial();
		admob.Admob.Instance().interstitialEventHandler += new Admob.AdmobEventHandler(AdClose);
	}
	

	void Update () 
	{
		timer -= Time.deltaTime;

		// An interstitial is tried only during the countdown, and adBool limits it to one show.
		if (timer > 0) 
		{
			if (adBool) 
			{
				if (admob.Admob.Instance().isInterstitialReady ()) 
				{
					admob.Admob.Instance().showInterstitial ();
					adBool = false;
				}	
			}

		}

		// Once the timer passes zero the loading panel stays hidden; the timer keeps decreasing,
		// but nothing else reads it.
		if (timer <= 0) 
		{
			loading.SetActive(false);
		}
	}

	public void Play()
	{
		admob.Admob.Instance().removeNativeBanner("main1");
		admob.Admob.Instance().removeNativeBanner("main2");
		Application.LoadLevel ("CarSelection");
	}

	public void MoreGames()
	{
		Application.OpenURL (string.Empty);
	}

	public void RateUs()
	{
		Application.OpenURL (string.Empty);
	}

	public void Setting()
	{
		admob.Admob.Instance().removeNativeBanner("main1");
		admob.Admob.Instance().removeNativeBanner("main2");
		controlPanel.SetActive(true);
	}

	/// <summary>
	/// Closing the interstitial sets the timer below zero, so the next Update hides the loading
	/// panel at once, and a fresh interstitial is requested.
	/// </summary>
	void AdClose(string eventName , string msg)
	{
		if(eventName == AdmobEvent.onAdClosed)
		{
			timer = -1;
			Admob.Instance().loadInterstitial();
		}
	}
}
