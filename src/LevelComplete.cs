/*
 * Ends a level when a Human-tagged object enters its trigger. It shows one interstitial, replaces
 * the gameplay banner with completion banners com1 and com2, shows the complete panel and pauses
 * time. It also sets InBusUnLoad.completed so the next level gets unlocked.
 */
using UnityEngine;
using admob;
using Heyzap;
using UnityEngine.Advertisements;

public class LevelComplete : MonoBehaviour {

	public GameObject levelComplete;
	private bool 	   adBool;

	void Start ()
	{
		adBool = true;
		HeyzapAds.Start ("HEYZAP_PUBLISHER_ID",HeyzapAds.FLAG_NO_OPTIONS);
		HZInterstitialAd.Fetch ();
		Advertisement.Initialize ("UNITY_ADS_GAME_ID");
		StartApp.StartAppWrapper.init ();
		StartApp.StartAppWrapper.loadAd ();

	}
	void OnTriggerEnter(Collider  col)
	{
		if (col.tag == "Human") 
		{
			// Tries Heyzap, then Unity Ads, then StartApp. adBool allows one attempt per scene,
			// but the panel and pause repeat on every entry.
			if (adBool) {
				if (HZInterstitialAd.IsAvailable ()) 
				{
					HZInterstitialAd.Show ();		
					HZInterstitialAd.Fetch ();
					adBool = false;
				}
				else if (Advertisement.IsReady ()) 
				{
					Advertisement.Show ();
					adBool = false;
				} else {
					StartApp.StartAppWrapper.showAd ();
					StartApp.StartAppWrapper.loadAd ();
					adBool = false;
				}
			}
			admob.Admob.Instance().removeNativeBanner("gamePlay");
			admob.Admob.Instance().showNativeBannerRelative(new AdSize(550,80),AdPosition.TOP_CENTER,0,
				"ADMOB_NATIVE_BANNER_ID","com1");
			admob.Admob.Instance().showNativeBannerRelative(new AdSize(360,280),AdPosition.BOTTOM_LEFT,0,
				"ADMOB_NATIVE_LARGE_ID","com2");
			levelComplete.SetActive(true);
			Time.timeScale = 0;
			InBusUnLoad.completed = true;
		}
	}
}
