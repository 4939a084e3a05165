/*
 * Spawns batches of passenger objects at fixed drop-off points while the train stands still at
 * station 1, 2 or 3, checked every frame from Update through DownFunction. Global._state and
 * Global.StationNumber pick the branch, TrainEngine.gearLevel must be exactly zero, and station 3
 * also needs Global.Passenger_Number_2 above zero. DownTime counts seconds stopped and stops
 * counting at 5 s, which limits how many batches appear. Going back to Unreached resets every
 * timer, so each stop starts from zero.
 */
using UnityEngine;

public class DownPassengers : MonoBehaviour 
{
	/// <summary>
	/// Spawn points paired by index with Passengers; both arrays need at least six entries, or
	/// indexes 0 to 5 throw.
	/// </summary>
	public Transform[] DownPositions;
	public GameObject[] Passengers;
	/// <summary>
	/// Seconds spent stopped at the current station. It is public, but Start and the Unreached
	/// branch zero it.
	/// </summary>
	public float  DownTime;
	/// <summary>
	/// True from a spawn until its timeslice has passed, which blocks another batch in that window.
	/// </summary>
	bool mandowned = false;
	/// <summary>
	/// Value of DownTime when the last batch was spawned.
	/// </summary>
	float mandownedtime = 0.0f;
	/// <summary>
	/// Gap in seconds before spawning again. Start and the Unreached branch force it back to 1.0,
	/// so an Inspector value does not last.
	/// </summary>
	public float timeslice = 1.0f;
	
	void Start () 
	{
		DownTime = 0.0f;
		timeslice = 1.0f;
		mandowned = false;
		mandownedtime = 0.0f;
	}

	void Update () 
	{
		DownFunction ();
	}

	void DownFunction()
	{
		switch (Global._state) 
		{
		  case Global.StationState.Unreached:
			  // Any frame away from a station re-arms everything for the next arrival.
			  DownTime = 0.0f;
		      timeslice = 1.0f;
			  mandowned = false;
			  mandownedtime = 0.0f;
			  break;
		  case Global.StationState.Reached:
			switch(Global.StationNumber)
		    {
			case 1:
                // Exact float equality, so any nonzero gear pauses the timer. Once DownTime
                // reaches 5 the branch is skipped until the Unreached reset.
                if (TrainEngine.gearLevel == 0.0f && DownTime < 5.0f)
			      {
				    DownTime += Time.deltaTime;
				    // Nothing spawns in the first 2 s of standing still.
				    if(DownTime > 2.0f)
				    {
				        if(!mandowned) 
			 		    {
				          // Each clone faces the forward direction of its spawn point.
				          Instantiate(Passengers[0], DownPositions[0].position, Quaternion.LookRotation(DownPositions[0].forward));
						  Instantiate(Passengers[1], DownPositions[1].position, Quaternion.LookRotation(DownPositions[1].forward));
						  Instantiate(Passengers[2], DownPositions[2].position, Quaternion.LookRotation(DownPositions[2].forward));
						  Instantiate(Passengers[3], DownPositions[3].position, Quaternion.LookRotation(DownPositions[3].forward));
						  Instantiate(Passengers[4], DownPositions[4].position, Quaternion.LookRotation(DownPositions[4].forward));
						  Instantiate(Passengers[5], DownPositions[5].position, Quaternion.LookRotation(DownPositions[5].forward));
				          mandowned = true;
				          mandownedtime = DownTime;
				          
				        }
				        // Re-arms for another batch. Trace: a spawn at 2.01 re-arms after 3.01,
				        // the next spawn is near 3.03, then near 4.05. Counting stops at 5, so
				        // there are usually three batches of six.
				        if(mandowned && DownTime > mandownedtime + timeslice) 
				        {
				          mandowned = false;
				        }
				      }
			      }
			      break;
			   case 2:
                if (TrainEngine.gearLevel == 0.0f && DownTime < 5.0f)
			      {
				    DownTime += Time.deltaTime;
				    if(DownTime > 2.0f)
				    {
				        if(!mandowned) 
			 		    {
			 		       Instantiate(Passengers[0], DownPositions[0].position, Quaternion.LookRotation(DownPositions[0].forward));
						   Instantiate(Passengers[1], DownPositions[1].position, Quaternion.LookRotation(DownPositions[1].forward));
						   Instantiate(Passengers[2], DownPositions[2].position, Quaternion.LookRotation(DownPositions[2].forward));
						   Instantiate(Passengers[3], DownPositions[3].position, Quaternion.LookRotation(DownPositions[3].forward));
						   Instantiate(Passengers[4], DownPositions[4].position, Quaternion.LookRotation(DownPositions[4].forward));
						   Instantiate(Passengers[5], DownPositions[5].position, Quaternion.LookRotation(DownPositions[5].forward));
				           mandowned = true;
				           mandownedtime = DownTime;
				          
				        }
				        if(mandowned && DownTime > mandownedtime + timeslice) 
				        {
				          mandowned = false;
				        }
				      }
			      }
			      break;
			   // Only station 3 also needs a positive Global.Passenger_Number_2. Any other station
			   // number does nothing.
			   case 3:
                if (Global.Passenger_Number_2 > 0 && TrainEngine.gearLevel == 0.0f && DownTime < 5.0f)
			      {
				    DownTime += Time.deltaTime;
				    if(DownTime > 2.0f)
				    {
				        if(!mandowned) 
			 		    {
				           Instantiate(Passengers[0], DownPositions[0].position, Quaternion.LookRotation(DownPositions[0].forward));
						   Instantiate(Passengers[1], DownPositions[1].position, Quaternion.LookRotation(DownPositions[1].forward));
						   Instantiate(Passengers[2], DownPositions[2].position, Quaternion.LookRotation(DownPositions[2].forward));
						   Instantiate(Passengers[3], DownPositions[3].position, Quaternion.LookRotation(DownPositions[3].forward));
						   Instantiate(Passengers[4], DownPositions[4].position, Quaternion.LookRotation(DownPositions[4].forward));
						   Instantiate(Passengers[5], DownPositions[5].position, Quaternion.LookRotation(DownPositions[5].forward));
				           mandowned = true;
				           mandownedtime = DownTime;
				          
				        
				        }
				        if(mandowned && DownTime > mandownedtime + timeslice) 
				        {
				          mandowned = false;
				        }
				      }
			      }
			      break;
             
			}
			break;
		}
	}
}
