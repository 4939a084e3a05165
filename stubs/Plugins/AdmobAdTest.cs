// Stand-in for the AdMob ad component: each call prints what was asked for, and it keeps whether
// the banner shows. No ad is shown.
using UnityEngine;

public class AdmobAdTest : MonoBehaviour {
	public bool bannerShown { get; private set; }

	public void ShowMyBanner() { bannerShown = true; Debug.Log("[AdMob] show banner"); }
	public void HideMyBanner() { bannerShown = false; Debug.Log("[AdMob] hide banner"); }
	public void ShowMyInterstitial() { Debug.Log("[AdMob] show interstitial"); }
}
