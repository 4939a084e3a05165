// Stand-in for the Google Analytics plug-in: a logged screen is printed, nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour {
	public void LogScreen(string title) {
		Debug.Log("[analytics] screen " + title);
	}
}
