// Stand-in for the ad services (banners, interstitials, native ads, rewarded video, offer wall and
// the SDK's quit dialog): nothing is shown, each call but a native ad's is logged; a native-ad load completes, a
// rewarded video plays to its end and reports success, the offer wall pays 0 points, and the
// SDK's own quit dialog is never there.
using System;
using System.Collections;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	public enum BANNER_POS { BOTTOM }
	public enum CUSTOM_AD_KIND : byte { TWO_LINE }

	/// <summary>Native-ad slots named by where they are shown.</summary>
	public static class AD_TYPE
	{
		public const byte HOME_TO_GAME = 0;
		public const byte CHALLENGE_RETRY = 2;
	}

	/// <summary>Store links of the house ads.</summary>
	public static readonly string[] IM_NATIVE_HOUSE_AD_URL = BuildHouseAdUrls(9);

	static string[] BuildHouseAdUrls(int count)
	{
		var urls = new string[count];
		for (int i = 0; i < count; i++) urls[i] = "market://details?id=house.ad." + i;
		return urls;
	}

	/// <summary>How long the stand-in's rewarded video plays.</summary>
	public const float VIDEO_TIME = 1f;

	static AdManager instance;

	public static AdManager Instance
	{
		get
		{
			if (instance == null)
			{
				var go = new GameObject("AdManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<AdManager>();
			}
			return instance;
		}
	}

	public void ShowBanner(BANNER_POS pos, bool show) { Debug.Log("Ad: banner " + pos + (show ? " shown" : " hidden")); }
	public void ShowFullScreen(int kind = 0) { Debug.Log("Ad: full screen " + kind); }

	/// <summary>Nothing is ever on the screen, so no native ad covers it, and none is logged as shown.</summary>
	public void ShowNativeAd(int kind, bool show = true) { }
	public bool IsShowNativeAd(int kind) { return false; }

	public void NativeLoadStart(Action onLoaded)
	{
		Debug.Log("Ad: native load");
		onLoaded();
	}

	public bool IsCanPlayVideoAds(bool reward = true) { return true; }

	public void PlayVideoAds(Action<bool> onComplete, bool reward = true)
	{
		Debug.Log("Ad: video started");
		StartCoroutine(PlayVideo(onComplete));
	}

	IEnumerator PlayVideo(Action<bool> onComplete)
	{
		yield return new WaitForSeconds(VIDEO_TIME);
		Debug.Log("Ad: video finished");
		onComplete(true);
	}

	public void ShowTapjoyOfferWall() { Debug.Log("Ad: offer wall"); }
	public void GetRewardPoint(Action<int> onPoint) { onPoint(0); }
	public bool ShowAppQuitDialog() { return false; }
}
