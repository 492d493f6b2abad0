// Stand-in for the ad service: shows no ads; it prints what it was asked and keeps whether the banner is up.
using UnityEngine;

public class AdsController
{
	public static AdsController Instance = new AdsController();

	public bool BannerShown;

	public void ShowFull()
	{
		Debug.Log("Ad: full screen");
	}

	public void ShowBanner()
	{
		BannerShown = true;
		Debug.Log("Ad: banner shown");
	}

	public void HideBanner()
	{
		BannerShown = false;
		Debug.Log("Ad: banner hidden");
	}
}
