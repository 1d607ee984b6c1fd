/*
 * Shows level lock icons based on saved progress. When a level is chosen, it tries an
 * interstitial, shows a loading screen, and loads the level after a delay. Native banners levels1
 * and levels2 appear on start and are removed in the loading coroutine.
 */
using UnityEngine;
using System.Collections;
using admob;

public class LevelSelection : MonoBehaviour {
	
	public GameObject lock1;
	public GameObject lock2;
	public GameObject lock3;
	public GameObject lock4;
	public GameObject lock5;
	public GameObject lock6;
	public GameObject lock7;
	public GameObject loading;
	bool 			  adBool;
	void Start ()
	{
		Time.timeScale = 1;
		adBool = true;
		admob.Admob.Instance().showNativeBannerRelative(new AdSize(550,80),AdPosition.TOP_CENTER,0,
			"ADMOB_NATIVE_BANNER_ID","levels1");
		admob.Admob.Instance().showNativeBannerRelative(new AdSize(360,280),AdPosition.BOTTOM_LEFT,0,
			"ADMOB_NATIVE_LARGE_ID","levels2");
		admob.Admob.Instance().initAdmob(string.Empty, "ADMOB_INTERSTITIAL_ID");
		admob.Admob.Instance().loadInterstitial();

	}


	void Update ()
	{
		// Each lock object follows the key one number higher: when Lock2 is 1, written after
		// finishing Level1, lock1 hides. Missing keys read as 0, so every lock shows on a fresh
		// save. Re-reading every frame keeps the icons current.
		if (PlayerPrefs.GetInt ("Lock2") == 1) 
		{
			lock1.SetActive (false);
		} else 
		{
			lock1.SetActive (true);
		} 
		if (PlayerPrefs.GetInt ("Lock3") == 1)
		{
			lock2.SetActive(false);
		} else
		{
			lock2.SetActive(true);
		}
			if (PlayerPrefs.GetInt ("Lock4") == 1)
		{
			lock3.SetActive(false);
		} else
		{
			lock3.SetActive(true);
		}
		if (PlayerPrefs.GetInt ("Lock5") == 1)
		{
			lock4.SetActive(false);
		} else
		{
			lock4.SetActive(true);
		}
		if (PlayerPrefs.GetInt ("Lock6") == 1)
		{
			lock5.SetActive(false);
		} else
		{
			lock5.SetActive(true);
		}
		if (PlayerPrefs.GetInt ("Lock7") == 1)
		{
			lock6.SetActive(false);
		} else
		{
			lock6.SetActive(true);
		}
		if (PlayerPrefs.GetInt ("Lock8") == 1)
		{
			lock7.SetActive(false);
		} else
		{
			lock7.SetActive(true);
		}
	}

	public void LoadLevel(string name)
	{
		if (adBool) 
		{
			// The interstitial is shown at most once per visit and only if it is already loaded;
			// loading goes ahead either way.
			if (admob.Admob.Instance ().isInterstitialReady ())
			{
				admob.Admob.Instance ().showInterstitial ();
				adBool = false;
			}
		}
		loading.SetActive (true);
		StartCoroutine (LoadNow (name));
	}
	IEnumerator LoadNow(string name)
	{
		// WaitForSeconds uses scaled time, so this five-second delay depends on Start having set
		// timeScale to 1.
		yield return new WaitForSeconds (5);
		Application.LoadLevel(name);
		admob.Admob.Instance().removeNativeBanner("levels1");
		admob.Admob.Instance().removeNativeBanner("levels2");
		yield return null;
	}

}
