/*
 * Shows timed, fading on-screen messages and switches the control panel and camera_screen from
 * shared Global state. Start clears the texts, records the number of children under passengers,
 * and starts a 12 s delay that shows the panel and hides camera_screen. Each Update starts a new
 * coroutine while the game is Starting or while the panel should stay hidden. Every coroutine run
 * adds one frame's deltaTime to its timer after its wait, so the fades advance over many
 * overlapping coroutines. At station 3, the message depends on whether any passengers were
 * counted.
 */
using UnityEngine;
using System.Collections;

public class GUITextManager : MonoBehaviour 
{
    
	public GUIText _text;
	public GUIText Passenger_text;
	public GUIText Passenger_text_2;
	public GameObject camera_screen;
	public GameObject UIControlPanel;
	public Transform passengers;
	
	/// <summary>
	/// Seconds the station-3 message has run; the message stops updating at 10.
	/// </summary>
	float Showtime = 0.0f;
	float InitTime = 0.0f;
	float MiddleTime = 0.0f;
    /// <summary>
    /// Child count of passengers at Start. Panel handling waits until Global.Passenger_Number_2
    /// reaches it.
    /// </summary>
    int passengerNumber;

    private bool hidePanel = true;
	
	void Start () 
	{
		Showtime = 0.0f;
		InitTime = 0.0f;
		MiddleTime = 0.0f;
		if(Passenger_text != null)
		{
		  Passenger_text.text = string.Empty;
		}
		_text.text = string.Empty;
		Passenger_text_2.text = string.Empty;
		StartCoroutine("UIControlShowTimeDelay");
		passengerNumber = passengers.childCount;
		hidePanel = true;
	}

	void Update()
	{
        if (Global.gamestate == Global.GameState.Starting)
		{
		  // A coroutine is started on every frame in which the game is Starting.
		  StartCoroutine ("MessageShowTimeDelay");
		}
		 if(Global.StationNumber == 3)
		{
		  if(Global.Passenger_Number_2 == 0 && Showtime < 10.0f)
		   {
			 camera_screen.SetActive(true);
		     Showtime += Time.deltaTime;
			 if(Showtime < 3.0f)
			 {   
				// Alpha equals the elapsed time, so it rises from 0 and stays fixed from 3 s to 5
				// s.
				_text.color = new Color(_text.color.r,_text.color.g,_text.color.b,Showtime);
			 }
			 else if(Showtime > 5.0f && Showtime < 10.0f)
			 {   
				// Fade-out: at Showtime 7 alpha is 2.8, and it reaches 0 at 9.8.
				_text.color = new Color(_text.color.r,_text.color.g,_text.color.b,10.0f - Showtime - 0.2f);
			 }
		     _text.text = "No Passengers! Retry!";
		   }

		  // Gear must be exactly zero, so the arrival message only runs while the train is
		  // stopped.
		  if(Global.Passenger_Number_2 > 0 && (TrainEngine.gearLevel == 0.0f) && (Showtime < 10.0f))
		   {
		     camera_screen.SetActive(true);
		     Showtime += Time.deltaTime;
			 if(Showtime < 3.0f)
			 {   
				_text.color = new Color(_text.color.r,_text.color.g,_text.color.b,Showtime);
			 }
			 else if(Showtime > 5.0f && Showtime < 10.0f)
			 {   
				_text.color = new Color(_text.color.r,_text.color.g,_text.color.b,10.0f - Showtime - 0.2f);
			 }
			 _text.text = "You`re reached at last station!";
		   }
		 }

		// While hidePanel is true the panel stays hidden; the middle message sets it false once it
		// has run 10 s, which shows the panel again.
		if (Global.UIHide && Global.Passenger_Number_2 >= passengerNumber)
        {
        	if(hidePanel)
        	{
        		  if (UIControlPanel != null)
	              {
				    UIControlPanel.SetActive (false);
				  }
				  // Runs on every frame while hidePanel is true, so many instances overlap and
				  // each adds to MiddleTime.
				  StartCoroutine("MiddleMessageShowTimeDelay");
        	}
            else
            {
            	 if (UIControlPanel != null)
	           {
				   UIControlPanel.SetActive (true);
			    } 
            }
		}
	}

	/// <summary>
	/// After a 5 s wait, advances InitTime by one frame. Alpha rises while InitTime is under 2 and
	/// falls as 5 − InitTime − 0.2, reaching 0 at 4.8. At 5 the text clears.
	/// </summary>
	IEnumerator MessageShowTimeDelay() 
	{
		yield return new WaitForSeconds (5.0f);
		if(Passenger_text != null)
		{
		   if(InitTime < 5.0f)
		   {
			 InitTime += Time.deltaTime;
			 if(InitTime < 2.0f)
			 {
				Passenger_text.color = new Color(Passenger_text.color.r,Passenger_text.color.g,Passenger_text.color.b,InitTime);
			 }
			 else if(InitTime > 2.0f && InitTime < 5.0f)
			 {
				Passenger_text.color = new Color(Passenger_text.color.r,Passenger_text.color.g,Passenger_text.color.b,5.0f - InitTime - 0.2f);
			 }
		     Passenger_text.text = "Let`s GO!";
		   }
		   else
		   {
		     Passenger_text.text = string.Empty;
		   }
		}
	}

	/// <summary>
	/// After 2 s, adds one frame's deltaTime to MiddleTime and uses the same fade as the station
	/// message. Once MiddleTime reaches 10 it hides camera_screen and clears hidePanel, which lets
	/// Update show the panel.
	/// </summary>
	IEnumerator MiddleMessageShowTimeDelay() 
	{
		yield return new WaitForSeconds (2.0f);
        if(MiddleTime < 10.0f)
		   {
		   	     camera_screen.SetActive(true);
                 hidePanel = true;
			     MiddleTime += Time.deltaTime;
			     if(MiddleTime < 3.0f)
			     {
				     Passenger_text_2.color = new Color(Passenger_text_2.color.r,Passenger_text_2.color.g,Passenger_text_2.color.b,MiddleTime);
			     }
			     else if(MiddleTime > 5.0f && MiddleTime < 10.0f)
			     {
				     Passenger_text_2.color = new Color(Passenger_text_2.color.r,Passenger_text_2.color.g,Passenger_text_2.color.b,10.0f - MiddleTime - 0.2f);
			     }
		         Passenger_text_2.text = "Let`s GO!";
		   }
		   else
		   {
		   	    camera_screen.SetActive(false);
                hidePanel = false;
		        Passenger_text_2.text = string.Empty;
		   }
	}

	/// <summary>
	/// Runs once from Start and reveals the panel 12 s into the scene.
	/// </summary>
	IEnumerator UIControlShowTimeDelay() 
	{
		yield return new WaitForSeconds (12.0f);
		if(UIControlPanel != null)
		{
		   UIControlPanel.SetActive (true);
		}
		camera_screen.SetActive(false);
	}
}
