// Stand-ins for the four ad SDKs (admob, Heyzap, Unity Ads, StartApp): no ads are fetched.
// Each show puts up one more banner, which stays until removed by its name; an interstitial
// is ready after its load and used up by its show, which writes one line to the log.
using System;
using System.Collections.Generic;

class Interstitial
{
	public bool		ready;
	string			sdk;

	public Interstitial (string sdk)
	{
		this.sdk = sdk;
	}

	public bool Show ()
	{
		if (!ready)
			return false;
		ready = false;
		Console.WriteLine ("ad: " + sdk + " interstitial");
		return true;
	}
}

namespace admob
{
	public class Admob
	{
		public delegate void AdmobEventHandler (string eventName, string msg);
		public event AdmobEventHandler	interstitialEventHandler;
		public static List<string>		banners = new List<string> ();
		static Admob					instance = new Admob ();
		Interstitial					ad = new Interstitial ("Admob");

		public static Admob Instance ()
		{
			return instance;
		}

		public void showNativeBannerRelative (AdSize size, int position, int marginY, string id, string name)
		{
			banners.Add (name);
		}

		public void removeNativeBanner (string name)
		{
			banners.RemoveAll (b => b == name);
		}

		public void initAdmob (string bannerId, string interstitialId)
		{
		}

		public void loadInterstitial ()
		{
			ad.ready = true;
		}

		public bool isInterstitialReady ()
		{
			return ad.ready;
		}

		// Shown and, as when the user closes it, closed at once.
		public void showInterstitial ()
		{
			if (ad.Show () && interstitialEventHandler != null)
				interstitialEventHandler (AdmobEvent.onAdClosed, string.Empty);
		}
	}

	public class AdSize
	{
		public int	width, height;

		public AdSize (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class AdPosition
	{
		public const int	TOP_CENTER = 1, BOTTOM_CENTER = 2, BOTTOM_LEFT = 3, BOTTOM_RIGHT = 4;
	}

	public class AdmobEvent
	{
		public const string	onAdClosed = "onAdClosed";
	}
}

namespace Heyzap
{
	public class HeyzapAds
	{
		public const int	FLAG_NO_OPTIONS = 0;

		public static void Start (string publisherId, int options)
		{
		}
	}

	public class HZInterstitialAd
	{
		static Interstitial	ad = new Interstitial ("Heyzap");

		public static void Fetch ()
		{
			ad.ready = true;
		}

		public static bool IsAvailable ()
		{
			return ad.ready;
		}

		public static void Show ()
		{
			ad.Show ();
		}
	}
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static Interstitial	ad = new Interstitial ("Unity Ads");

		public static void Initialize (string gameId)
		{
			// Ready at once here, whereas real Unity Ads is ready only once an ad has been
			// fetched.
			ad.ready = true;
		}

		public static bool IsReady ()
		{
			return ad.ready;
		}

		public static void Show ()
		{
			ad.Show ();
		}
	}
}

namespace StartApp
{
	public static class StartAppWrapper
	{
		static Interstitial	ad = new Interstitial ("StartApp");

		public static void init ()
		{
		}

		public static void loadAd ()
		{
			ad.ready = true;
		}

		public static void showAd ()
		{
			ad.Show ();
		}
	}
}
