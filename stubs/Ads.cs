// Stand-ins for the ad SDKs that AdManager calls (Unity Ads, AppBrain, and the AdMob controller
// with its banner): no network and no ads. Each call is printed; a banner is loaded once it is
// created, and a video ad that is shown finishes.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isShowing { get { return false; } }

		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Console.WriteLine("video ad shown: " + (placementId ?? "default placement"));
			options.resultCallback(ShowResult.Finished);
		}
	}
}

namespace AppBrainSdk
{
	public static class AppBrain
	{
		public static void Init()
		{
			Console.WriteLine("AppBrain SDK initialised");
		}
	}
}

public enum GADBannerSize { SMART_BANNER }

public class AndroidAdMobController
{
	public static readonly AndroidAdMobController instance = new AndroidAdMobController();

	public void Init(string bannerId)
	{
		Console.WriteLine("AdMob initialised with banner id " + bannerId);
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		Console.WriteLine("AdMob banner created: " + size + " at " + anchor);
		return new GoogleMobileAdBanner();
	}
}

public class GoogleMobileAdBanner
{
	public bool IsLoaded { get { return true; } }

	// The banner is already loaded, so asking for it to show on load shows it now.
	public bool ShowOnLoad
	{
		set
		{
			if (value)
				Show();
		}
	}

	public void Show()
	{
		Console.WriteLine("banner shown");
	}

	public void Hide()
	{
		Console.WriteLine("banner hidden");
	}
}
