// Stand-in for the ad network helper (not its code): an ad service is not rebuilt, so every request
// loads nothing and no interstitial, banner or rewarded video is ever shown.
using UnityEngine;

public class AdManagerHelper : MonoBehaviour
{
	public void RequestInterstitial(string iosUnitId, string androidUnitId) { }
	public void ShowInterstitial() { }
	public void RequestNativeExpressAdView(string iosUnitId, string androidUnitId, int width, int height) { }
	public void DestroyNative() { }
	public void RequestRewardBasedVideo(string iosUnitId, string androidUnitId) { }
	public void ShowRewardBasedVideo() { }
}
