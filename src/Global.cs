/*
 * Static state shared by the gameplay and UI scripts: station progress, game phase, control
 * toggles and level-3 flags. The fields are static, so they hold one value for the whole session
 * rather than one per scene, and nothing in this class resets them.
 */
using UnityEngine;

public class Global : MonoBehaviour 
{
	public enum StationState
	{
		Unreached,
		Reached
	}
	public enum GameState
	{
		Starting,
		Failed,
		Complete
	}

	public static bool SoundState = true;
	public static bool BrakeState;
	public static bool DirectionState;
	public static bool Direction_Enabled; 
	public static int  levelnumber;
    public static int StationNumber;
	/// <summary>
	/// Unreached makes the drop-off scripts zero their timers; Reached enables spawning.
	/// </summary>
	public static StationState _state;
	public static GameState gamestate;
	
	public static bool Crashed = false;


    //Level3
     public static bool Level3FirstChangePath = false;
	 public static bool firstDirection = false;
	 public static bool secondDirection = false;
	 public static bool thirdDirection = false;
	 public static bool FourthDirection = false;
	 public static bool LastDirection = false;
	 public static bool FiveDirection = false;
	 public static bool UIHide = false;
	 /// <summary>
	 /// Passenger counter. Station 3 drop-offs need it above zero, and the UI compares it with the
	 /// child count of passengers.
	 /// </summary>
	 public static int Passenger_Number_2 = 0;
	public static bool dicator_flag = false;
}
