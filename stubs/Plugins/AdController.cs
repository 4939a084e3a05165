// Stand-in for the LeadBolt ad SDK: each call prints what was asked for; no ad is shown.
using UnityEngine;

public static class AdController {
	public const string TYPE_AUDIO = "audio";
	public const string TYPE_DISPLAY = "display";

	public static void initAdWithSectionId(string sectionId, string type) {
		Debug.Log("[LeadBolt] init " + type + " ad, section " + sectionId);
	}
	public static void loadAudioAd() { Debug.Log("[LeadBolt] load audio ad"); }
	public static void loadAd() { Debug.Log("[LeadBolt] load display ad"); }
}

public static class AppTrackerAndroid {
	public static void startSession(string appKey) {
		Debug.Log("[LeadBolt] start tracking session " + appKey);
	}
}
