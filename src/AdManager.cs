/*
 * Keeps one persistent ad object that sets up the AdMob banner controller and AppBrain in Awake,
 * then creates a bottom-centre smart banner in Start. Other code reaches it through the static
 * instance to show or hide the banner or to play a Unity Ads video.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using AppBrainSdk;
using System.Collections;

public class AdManager : MonoBehaviour {

	public static AdManager instance;

	/// <summary>
	/// Stays null until Start runs.
	/// </summary>
	private GoogleMobileAdBanner banner;
	[SerializeField]
	private string admobBannerId = "YOUR_ADMOB_BANNER_ID";

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
			// Only the surviving instance initialises the SDKs, so they are set up once.
			InitialiseAds();
		}
		else if (this != instance)
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		banner = AndroidAdMobController.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
		// The banner shows itself when it finishes loading.
		banner.ShowOnLoad = true;
	}

	private void InitialiseAds()
	{
		AndroidAdMobController.instance.Init(admobBannerId);
        AppBrain.Init();
	}

	/// <summary>
	/// banner is created in Start, so this must not be called before then; before the banner loads
	/// the call does nothing.
	/// </summary>
	public void ShowAdmobBanner()
	{
		if(banner.IsLoaded)
		{
			banner.Show();
		}
	}

	public void HideAdmobBanner()
	{
		if (banner.IsLoaded)
		{
			banner.Hide();
		}
	}

	public void ShowAd(string zone = "")
	{
		// The no-argument call passes null rather than an empty zone id.
		if (string.Equals(zone, string.Empty))
		{
			zone = null;
		}

		var options = new ShowOptions
		{
			resultCallback = AdCallbackhandler
		};

		// When no ad is ready, nothing is shown and the callback never runs.
		if (Advertisement.IsReady(zone))
		{
			Advertisement.Show(zone, options);
		}
	}

	private void AdCallbackhandler(ShowResult result)
	{
		switch (result)
		{
			case ShowResult.Finished:
			Debug.Log("Unity Ads Finished.");
			break;
			case ShowResult.Skipped:
			Debug.Log("Unity Ads Skipped");
			break;
			case ShowResult.Failed:
			Debug.Log("Unity Ads Failed");
			break;
		}
	}

	private IEnumerator WaitForAd()
	{
		// Yields one frame at a time until Unity Ads stops showing.
		while (Advertisement.isShowing)
		{
			yield return null;
		}
	}
}
