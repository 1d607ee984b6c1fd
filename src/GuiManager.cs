/*
 * Runs the gameplay HUD. It applies the car texture saved by car selection, counts a level timer
 * down, and shows the fail panel when the timer expires. It also handles pause, resume, restart
 * and exit. Ad networks are started in Start, and each menu action swaps native banners by their
 * string ids, removing ones other screens may have left, such as the completion banners.
 * Time.timeScale is set to 1 before every scene load because it is global and would otherwise
 * carry a pause into the next scene.
 */
using UnityEngine;
using admob;
using Heyzap;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GuiManager : MonoBehaviour {

	private bool 		adBool;
	private bool        adBool1;

	public GameObject 	PausePanel;
	public GameObject   levelFail;
	public Texture[]	carColors;
	public int			currentIndex;
	public GameObject   carBody;

	public Text         failTime;
	public float        timer;



	void Start ()
	{
		Time.timeScale = 1;
		adBool  = true;
		adBool1 = true;
		admob.Admob.Instance().showNativeBannerRelative(new AdSize(400,80),AdPosition.TOP_CENTER,0,"ADMOB_NATIVE_BANNER_ID","gamePlay");
		HeyzapAds.Start ("HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZInterstitialAd.Fetch ();
		Advertisement.Initialize ("UNITY_ADS_GAME_ID");
		StartApp.StartAppWrapper.init ();
		StartApp.StartAppWrapper.loadAd ();


	}

	void Awake()
	{
		// Awake runs before Start, so the saved index is ready for the first Update. A missing key
		// reads as 0, the first texture.
		currentIndex = PlayerPrefs.GetInt ("CarColor");
	}

	void Update ()
	{
		// Uses scaled time, so pausing with timeScale 0 also stops the countdown.
		timer -= Time.deltaTime;

		carBody.GetComponent<Renderer> ().material.mainTexture = carColors [currentIndex];

		// The check on the panel's active state makes this block run once, since after
		// SetActive(true) below later frames skip it.
		if (timer <= 0 && !levelFail.activeSelf) 
		{
			admob.Admob.Instance().removeNativeBanner("gamePlay");
			admob.Admob.Instance().showNativeBannerRelative(new AdSize(550,80),AdPosition.TOP_CENTER,0,"ADMOB_NATIVE_BANNER_ID","fail1");
			admob.Admob.Instance().showNativeBannerRelative(new AdSize(360,280),AdPosition.BOTTOM_LEFT,0,"ADMOB_NATIVE_LARGE_ID","fail2");
			// Interstitial fallback order here is Heyzap, then Unity Ads, then StartApp; adBool
			// limits it to one attempt per scene load.
			if (adBool) 
			{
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
			levelFail.SetActive(true);
           
		}

		// The cast truncates toward zero: 12.7 shows as 12 and -0.4 as 0.
		int  showTime = (int)timer;

		failTime.text = showTime.ToString ();
	}

	public void Pause()
	{
		if (adBool1) 
		{
			// Pause tries Unity Ads before Heyzap, the reverse of the fail order, and has its own
			// once-only flag.
			if (Advertisement.IsReady ()) 
			{
				Advertisement.Show ();
				adBool1 = false;
			}
			else if (HZInterstitialAd.IsAvailable ()) 
			{
				HZInterstitialAd.Show ();		
				HZInterstitialAd.Fetch ();
				adBool1 = false;
			} else {
				StartApp.StartAppWrapper.showAd ();
				StartApp.StartAppWrapper.loadAd ();
				adBool1 = false;
			}
		}
		admob.Admob.Instance().removeNativeBanner("gamePlay");
		admob.Admob.Instance().showNativeBannerRelative(new AdSize(550,80),AdPosition.TOP_CENTER,0,"ADMOB_NATIVE_BANNER_ID","pause1");
		admob.Admob.Instance().showNativeBannerRelative(new AdSize(360,280),AdPosition.BOTTOM_LEFT,0,"ADMOB_NATIVE_LARGE_ID","pause2");
		PausePanel.SetActive (true);
		Time.timeScale = 0;
	}

	public void Resume()
	{
		Time.timeScale = 1;
		admob.Admob.Instance().showNativeBannerRelative(new AdSize(400,80),AdPosition.TOP_CENTER,0,"ADMOB_NATIVE_BANNER_ID","gamePlay");
		admob.Admob.Instance().removeNativeBanner("pause1");
		admob.Admob.Instance().removeNativeBanner("pause2");
		PausePanel.SetActive (false);

	}

	public void Restart()
	{   
		Time.timeScale = 1;
		admob.Admob.Instance().removeNativeBanner("fail1");
		admob.Admob.Instance().removeNativeBanner("fail2");
		admob.Admob.Instance().removeNativeBanner("pause1");
		admob.Admob.Instance().removeNativeBanner("pause2");
		admob.Admob.Instance().removeNativeBanner("com1");
		admob.Admob.Instance().removeNativeBanner("com2");
		Application.LoadLevel (Application.loadedLevel);
	}

	public void mainMenu()
	{
		Time.timeScale = 1;
		admob.Admob.Instance().removeNativeBanner("fail1");
		admob.Admob.Instance().removeNativeBanner("fail2");
		admob.Admob.Instance().removeNativeBanner("pause1");
		admob.Admob.Instance().removeNativeBanner("pause2");
		admob.Admob.Instance().removeNativeBanner("com1");
		admob.Admob.Instance().removeNativeBanner("com2");
		Application.LoadLevel ("MainMenu");

	}
	public void Next()
	{   
		Time.timeScale = 1;
		admob.Admob.Instance().removeNativeBanner("pause1");
		admob.Admob.Instance().removeNativeBanner("pause2");
		admob.Admob.Instance().removeNativeBanner("com1");
		admob.Admob.Instance().removeNativeBanner("com2");
		Application.LoadLevel ("LevelSelection");

	}
}
