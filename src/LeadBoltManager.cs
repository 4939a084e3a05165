/*
 * Persists across scene loads. ShowLeadBolt initialises and loads an audio ad, starts a tracking
 * session, and then loads a display ad, using section ids set as Inspector strings.
 */
using UnityEngine;

public class LeadBoltManager : MonoBehaviour 
{
	public string AppFireWorks;
	public string AppAD;
	public string AppAudio;
    
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

	void Start () 
	{
	}

	void Update () {
	
	}

	public void ShowLeadBolt()
	{    
		AdController.initAdWithSectionId(AppAudio,AdController.TYPE_AUDIO);
		AdController.loadAudioAd();
		AppTrackerAndroid.startSession(AppFireWorks);

		loadDisplayAd();
    }

	/// <summary>
	/// Retries loading the display ad with the same section id.
	/// </summary>
	private void onModuleFailedEvent()
	{
      loadDisplayAd();
	}

	void loadDisplayAd()
	{
		AdController.initAdWithSectionId(AppAD,AdController.TYPE_DISPLAY);
		AdController.loadAd();
    }
}
