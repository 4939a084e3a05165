/*
 * Runs the main menu: it mirrors Global.SoundState into AudioListener.pause and the sound button
 * sprite, shows ads through an object named Admob when one exists, and handles the play, sound,
 * store-link and exit buttons. Play and the startup ad calls run as one-second coroutines.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	// Use this for initialization
	public UnityEngine.UI.Image sound_btn;
	public Sprite soundON,soundOff;
	public GameObject exitPanel,Admob;
	bool  sound_flag;


	void Start () {
		if(Global.SoundState)
		{
			sound_flag=true;
			AudioListener.pause = false;
		}
		else
		{
			sound_flag=false;
			AudioListener.pause = true;
		}

		Admob = GameObject.Find("Admob");
		if(Admob!=null)
		{
			
			StartCoroutine("AdmobDelay");
			
		}
	

	}
	
	// Update is called once per frame
	void Update () {
		// The sprite is reapplied every frame from sound_flag, so sound() only has to update the
		// flag.
		if(sound_flag==true)
			sound_btn.sprite = soundON;
		else
			sound_btn.sprite = soundOff;
	}
	public void play()
	{
		if(Admob!=null)
		{
			
			Admob.GetComponent<AdmobAdTest>().HideMyBanner();
			
		}
		StartCoroutine("Delay");
	}
	public  void sound()
	{
		Global.SoundState = !Global.SoundState;
		if(Global.SoundState)
		{

			sound_flag=true;

		}
		else
		{
			sound_flag = false;
		

		}
		// Flipping pause rather than setting it from SoundState relies on Start having left pause
		// equal to !SoundState. The two stay in step only while nothing else changes either one.
		AudioListener.pause = !AudioListener.pause;
	}
	public void more()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	public void rate()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.train.driving.passenger.simulation");
	}
	public void exit()
	{
		if(Admob!=null)
		{

			Admob.GetComponent<AdmobAdTest>().ShowMyInterstitial();
			
		}
		exitPanel.SetActive(true);

	}
	public void yes()
	{
		Application.Quit ();
	}
	public void no()
	{
		exitPanel.SetActive(false);
	}

	private IEnumerator Delay()
	{
		yield return new WaitForSeconds (1f);
		Application.LoadLevel("SelectLevel"); 
	}
	private IEnumerator AdmobDelay()
	{
		yield return new WaitForSeconds (1f);
		Admob.GetComponent<AdmobAdTest>().ShowMyBanner();
		Admob.GetComponent<AdmobAdTest>().ShowMyInterstitial();
		
	}
}
