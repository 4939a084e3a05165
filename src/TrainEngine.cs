/*
 * Moves a train along waypoint paths and models its throttle, engine sound, signal lamps and crash
 * or arrival outcomes. Update turns the slider into gearLevel and then curSpeed, and SafeDirection
 * steers toward the current waypoint of whichever path the static Global flags select. The trigger
 * callbacks set those flags as the train enters tagged zones, so the route depends on the order in
 * which triggers are hit. Collisions and the third station arrival start coroutines that call
 * CanvasScript.LevelFailed or LevelClear after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrainEngine : MonoBehaviour {



	/// <summary>
	/// Route followed under firstDirection or LastDirection, indexed by curPathIndex.
	/// </summary>
	public Path1 path;
	/// <summary>
	/// Shared by Level3FirstChangePath and secondDirection, and both advance the same
	/// tempPathIndex.
	/// </summary>
	public TurnPath path_1;
	/// <summary>
	/// Followed under thirdDirection with tempPathIndex2.
	/// </summary>
	public TurnPath_2 path_2;
	/// <summary>
	/// Followed under FiveDirection with tempPathIndex4, not tempPathIndex3.
	/// </summary>
	public TurnPath_3 path_3;
	/// <summary>
	/// Followed under FourthDirection with tempPathIndex3.
	/// </summary>
	public TurnPath_4 path_4;
	/// <summary>
	/// Throttle, treated as 0 to 1 by the bands in Update; a value above 1 matches no band and
	/// leaves gearLevel unchanged.
	/// </summary>
	public	Slider 			speedValue;
	/// <summary>
	/// Parallel to BlueSignal by index, so BlueSignal needs at least as many entries.
	/// </summary>
	public  Transform[]		RedSignalPosistions;
	public  GameObject[]	BlueSignal;
	public 	Transform  DamageTrain;
	public  GameObject Explosion;
	public  GameObject  FireExplosion;
	public  AudioClip   TrainRunSound_out;
	public  AudioClip   TrainCrash;
	public  AudioSource TrainSound_out;
	public  AudioSource TrainCrashSound;

	/// <summary>
	/// Per-frame step scale, gearLevel * Time.deltaTime, so movement needs no further deltaTime
	/// factor.
	/// </summary>
	private float curSpeed ;
	public float speed = 20.0f;
	public float mass = 5.0f;
	public bool isLooping = true;
	public int curPathIndex;
	public int tempPathIndex2;
	public int tempPathIndex3;
	public int tempPathIndex4;
	private int tempPathIndex;
	/// <summary>
	/// Reloaded from whichever path block is running, before that block's index checks.
	/// </summary>
	private float pathLength;

	/// <summary>
	/// Rate of the indicator alpha ping-pong.
	/// </summary>
	[HideInInspector]
	public float colorDumping = 2.5f;


	private float MaxSound = 1f;
	private float Minsound = 0.5f;

	public Transform MyTrain;

	private Vector3 targetPoint;
	private Vector3 firstRotation;
	/// <summary>
	/// Persists across frames and across path switches; Steer's result is added to it rather than
	/// replacing it.
	/// </summary>
	private Vector3 velocity;

	/// <summary>
	/// Set by a StrongStop zone entered at low throttle and cleared on exit. While set, a nonzero
	/// slider leaves gearLevel frozen and a zero slider brakes about twelve times faster.
	/// </summary>
	private bool StrongFlag ;
	private bool flag;
	private bool LastDirection;

	public Image direction_btn_1;
	public Image direction_btn_2;
	public Image direction_btn_3;

	public GameObject _dicator;
	public GameObject UIControlPanel;
	public GameObject GUIManager;
	public GameObject admob;
	/// <summary>
	/// Static, so every TrainEngine shares it; Start resets it to 0.
	/// </summary>
	public static float gearLevel = 0f;

	/// <summary>
	/// Resets the shared Global race state so a reloaded scene starts on the main path with no
	/// stations counted.
	/// </summary>
	void Start () {
		Global.firstDirection = true;
		firstRotation  		= transform.eulerAngles;
		pathLength			= path.Length;
		curPathIndex 		= 0;
		tempPathIndex		= 0;
		velocity			= transform.forward;
		gearLevel			= 0;
		speedValue.value 	= 0;
		curSpeed			= 0;
		StrongFlag			= false;
		Global.DirectionState  = false;
		Global.StationNumber   = 0;
		Global.Passenger_Number_2 = 0;
		Global.Crashed		   = false;
		Global.Level3FirstChangePath = false;
		Global.secondDirection       = false;
		Global.thirdDirection        = false;
		Global.FourthDirection       = false;
		Global.LastDirection		 = false;
		Global.FiveDirection		 = false;
		Global._state				 = Global.StationState.Unreached;
		Global.UIHide				 = false;
		Global.dicator_flag			 = false;
		admob			= GameObject.Find("Admob");
	}
	/// <summary>
	/// SafeDirection runs before curSpeed is recomputed at the end of this method, so each frame
	/// moves with the previous frame's speed.
	/// </summary>
	void Update () {
		SafeDirection();

		//	Dicator Color Animation
		if(Global.dicator_flag == true){	
			Color c = _dicator.GetComponent<Image>().color;
			// Alpha ping-pongs between 0 and 0.9. At a rate of 2.5 a full fade-out-and-in takes
			// 1.8 / 2.5 = 0.72 s.
			c.a     = Mathf.PingPong(Time.time*colorDumping, 0.9f);
			_dicator.GetComponent<Image>().color =  c;
		}



		 	if(!Global.BrakeState){

			// Each band lerps gearLevel toward the slider times a gear factor, so gearLevel eases
			// toward its target and never jumps.
			if(!StrongFlag){	      
					//	Engine On
				if(speedValue.value == 1){
					// Full throttle targets 3.5, but the rate is tiny. At 60 fps t = 0.0167 *
					// 0.0015 = 0.000025, so the first frame from 0 adds about 0.0000875.
					gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 3.5f, Time.deltaTime * 0.0015f);
				}else if(speedValue.value >= 0.6f && speedValue.value < 1){
					// For example, a slider at 0.8 targets 2.0.
					gearLevel = Mathf.Lerp(gearLevel, speedValue.value*2.5f, Time.deltaTime * 0.008f);
				}else if(speedValue.value > 0.4f && speedValue.value < 0.6f){
					gearLevel = Mathf.Lerp(gearLevel, speedValue.value*2f, Time.deltaTime * 0.008f);
				}else if(speedValue.value > 0f && speedValue.value <= 0.4f){
					gearLevel = Mathf.Lerp(gearLevel, speedValue.value*1.5f, Time.deltaTime * 0.008f);
				}else if(speedValue.value == 0){
					gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 0.09f);
					// Without the snap the lerp only approaches 0, and curSpeed would never reach
					// the 0 that stops movement.
					if(gearLevel <= 0.01f){
						gearLevel = 0;
						curSpeed  = 0;
					}
				}
			}else if(speedValue.value == 0){
				// Rate 1.1 against 0.09 in the unflagged case.
				gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 1.1f);
				if(gearLevel <= 0.01f){
					gearLevel = 0;
					curSpeed  = 0;
				}
			}
			
		}else if(Global.BrakeState == true){

			// Braking forces the slider to 0 every frame, so throttle input is ignored until
			// BrakeState clears.
			if(!StrongFlag){
				//	Engine Off
				speedValue.value = 0;
				gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 0.09f);
				if(gearLevel <= 0.01f){
					gearLevel = 0;
					curSpeed  = 0;
				}
			}else{
				speedValue.value = 0;
				gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 1.1f);
				if(gearLevel <= 0.01f){
					gearLevel = 0;
					curSpeed  = 0;
				}
			}
	
		}
			//	Train Speed
			curSpeed = gearLevel * Time.deltaTime;



	}

	/// <summary>
	/// Each active flag runs the same waypoint-following routine on its own path and index. Flags
	/// are not exclusive: if two are set, velocity receives two steering additions and the train
	/// moves twice in one frame. A return inside any block also skips every later block for that
	/// frame.
	/// </summary>
	private void SafeDirection(){
		if(!Global.DirectionState){

			if(Global.LastDirection){
				pathLength = path.Length;
				targetPoint = path.GetPoint (curPathIndex);
				// Inside the path's Radius the waypoint counts as reached. The index then
				// advances, wraps to 0 when looping, or stops this frame on a non-looping last
				// point.
				if(Vector3.Distance (transform.position, targetPoint) < path.Radius){
					if(curPathIndex < pathLength - 1){
						curPathIndex++;
					}else if(isLooping){
						curPathIndex = 0;
					}else{
						return;
					}
				}

				// Guards GetPoint against an index beyond the path's end on the next frame.
				if(curPathIndex >= pathLength){return;}
				// On the last point of a non-looping path, Steer is asked to slow down within 10
				// units.
				if(curPathIndex >= pathLength - 1 && !isLooping)
					velocity += Steer (targetPoint, true);
				else
					velocity += Steer (targetPoint);
				// The move is skipped at zero speed. The heading turns smoothly toward the
				// velocity at a rate of 5.5 * deltaTime.
				if(velocity != Vector3.zero && curSpeed > 0){
					transform.position += velocity;
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(velocity),Time.deltaTime * 5.5f);
				}
			}
		


			if(Global.firstDirection){
				pathLength = path.Length;
				targetPoint = path.GetPoint (curPathIndex);
				if(Vector3.Distance (transform.position, targetPoint) < path.Radius){
					if(curPathIndex < pathLength - 1){
						curPathIndex++;
					}else if(isLooping){
						curPathIndex = 0;
					}else{
						return;
					}
				}
				
				if(curPathIndex >= pathLength){return;}
				if(curPathIndex >= pathLength - 1 && !isLooping)
					velocity += Steer (targetPoint, true);
				else
					velocity += Steer (targetPoint);
				if(velocity != Vector3.zero && curSpeed > 0){
					transform.position += velocity;
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(velocity),Time.deltaTime * 5.5f);
				}
			}

			// Active once the Third trigger has switched firstDirection off.
			if(Global.thirdDirection){
				pathLength = path_2.Length;
				targetPoint = path_2.GetPoint (tempPathIndex2);
				if(Vector3.Distance (transform.position, targetPoint) < path_2.Radius){
					if(tempPathIndex2 < pathLength - 1){
						tempPathIndex2++;
					}else if(isLooping){
						tempPathIndex2 = 0;
					}else{
						return;
					}
				}
				
				if(tempPathIndex2 >= pathLength){return;}
				if(tempPathIndex2 >= pathLength - 1 && !isLooping)
					velocity += Steer (targetPoint, true);
				else
					velocity += Steer (targetPoint);
				if(velocity != Vector3.zero && curSpeed > 0){
					transform.position += velocity;
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(velocity),Time.deltaTime * 5.5f);
				}

			}
			
			// Active once the Last trigger has switched thirdDirection off.
			if(Global.FiveDirection){
				pathLength = path_3.Length;
				targetPoint = path_3.GetPoint (tempPathIndex4);
				if(Vector3.Distance (transform.position, targetPoint) < path_3.Radius){
					if(tempPathIndex4 < pathLength - 1){
						tempPathIndex4++;
					}else if(isLooping){
						tempPathIndex4 = 0;
					}else{
						return;
					}
				}
				
				if(tempPathIndex4 >= pathLength){return;}
				if(tempPathIndex4 >= pathLength - 1 && !isLooping)
					velocity += Steer (targetPoint, true);
				else
					velocity += Steer (targetPoint);
				if(velocity != Vector3.zero && curSpeed > 0){
					transform.position += velocity;
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(velocity),Time.deltaTime * 5.5f);
				}
				
			}
			
		}else if(Global.DirectionState == true){
			// Set by the Level3First and Level4First triggers.
			if(Global.Level3FirstChangePath){
				pathLength = path_1.Length;
				targetPoint = path_1.GetPoint (tempPathIndex);
				if(Vector3.Distance (transform.position, targetPoint) < path_1.Radius){
					if(tempPathIndex < pathLength - 1){
						tempPathIndex++;
					}else if(isLooping){
						tempPathIndex = 0;
					}else{
						return;
					}
				}
				
				if(tempPathIndex >= pathLength){return;}
				if(tempPathIndex >= pathLength - 1 && !isLooping)
					velocity += Steer (targetPoint, true);
				else
					velocity += Steer (targetPoint);
				if(velocity != Vector3.zero && curSpeed > 0){
					transform.position += velocity;
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(velocity),Time.deltaTime * 5.5f);
				}

			}
			// If Level3FirstChangePath is also set, both blocks advance tempPathIndex in the same
			// frame.
			if(Global.secondDirection){
				pathLength = path_1.Length;
				targetPoint = path_1.GetPoint (tempPathIndex);
				if(Vector3.Distance (transform.position, targetPoint) < path_1.Radius){
					if(tempPathIndex < pathLength - 1){
						tempPathIndex++;
					}else if(isLooping){
						tempPathIndex = 0;
					}else{
						return;
					}
				}

				if(tempPathIndex >= pathLength){return;}
				if(tempPathIndex >= pathLength - 1 && !isLooping)
					velocity += Steer (targetPoint, true);
				else
					velocity += Steer (targetPoint);
				if(velocity != Vector3.zero && curSpeed > 0){
				    transform.position += velocity;
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(velocity),Time.deltaTime * 5.5f);
				}
				
			}

			// Active once the Four trigger has switched secondDirection off.
			if(Global.FourthDirection){
				pathLength = path_4.Length;
				targetPoint = path_4.GetPoint (tempPathIndex3);
				if(Vector3.Distance (transform.position, targetPoint) < path_4.Radius){
					if(tempPathIndex3 < pathLength - 1){
						tempPathIndex3++;
					}else if(isLooping){
						tempPathIndex3 = 0;
					}else{
						return;
					}
				}
				
				if(tempPathIndex3 >= pathLength){return;}
				if(tempPathIndex3 >= pathLength - 1 && !isLooping)
					velocity += Steer (targetPoint, true);
				else
					velocity += Steer (targetPoint);
				if(velocity != Vector3.zero && curSpeed > 0){
					transform.position += velocity;
					transform.rotation = Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(velocity),Time.deltaTime * 5.5f);
				}
			}
			

		}

	}



	/// <summary>
	/// Sound and signal checks run on the physics step, where Time.deltaTime returns the fixed
	/// step.
	/// </summary>
	void FixedUpdate(){
		SoundFunction();
		SignalLampDistance();
	}

	
	/// <summary>
	/// Seek steering returns (desired - velocity) / mass, so each call closes one fifth of the gap
	/// when mass is 5. With curSpeed 0.02 and zero velocity the result is 0.004 toward the target.
	/// On a final point 4 units away the desired speed is scaled by 0.4.
	/// </summary>
	public Vector3 Steer (Vector3 target, bool bFinalPoint = false)
	{
		Vector3 desiredVelocity = (target - transform.position);
		float dist = desiredVelocity.magnitude;
		
		desiredVelocity.Normalize();
		
		if (bFinalPoint && dist < 10.0f)
			desiredVelocity *= (curSpeed * (dist / 10.0f));
		else
			desiredVelocity *= curSpeed;
		
		Vector3 steeringForce = desiredVelocity - velocity;
		Vector3 acceleration = steeringForce / mass;
		return acceleration;
	}
	/// <summary>
	/// Within 2.9 units a lamp shows its blue object and hides the red one; otherwise the red one
	/// returns.
	/// </summary>
	private void SignalLampDistance(){
		if(RedSignalPosistions != null){
			for(int i = 0; i < RedSignalPosistions.Length; i++){
				float dis = Vector3.Distance(transform.position, RedSignalPosistions[i].position);
				if(dis <= 2.9f){
					RedSignalPosistions[i].gameObject.SetActive(false);
					BlueSignal[i].SetActive(true);
				}else if(dis > 2.9f){
					RedSignalPosistions[i].gameObject.SetActive(true);
					BlueSignal[i].SetActive(false);
				}
			}
			
		}
	}
	/// <summary>
	/// The clip is assigned and started only once. After that, volume and pitch ease toward the
	/// slider value. In a 0.02 s fixed step volume closes 0.1 percent of the gap per step.
	/// </summary>
	private void SoundFunction(){
		if(TrainSound_out.clip != TrainRunSound_out)
		{
			TrainSound_out.clip = TrainRunSound_out;
			TrainSound_out.Play();
		}
		if(speedValue.value > 0)
		{
			TrainSound_out.volume = Mathf.Lerp(TrainSound_out.volume, speedValue.value, Time.deltaTime * 0.05f);
			TrainSound_out.pitch  = Mathf.Lerp(TrainSound_out.pitch , speedValue.value, Time.deltaTime * 0.07f);
		}else if(speedValue.value == 0)
		{
			TrainSound_out.volume = Mathf.Lerp(TrainSound_out.volume, speedValue.value, Time.deltaTime * 0.05f);
			// At zero throttle pitch falls slightly faster (0.09) than it rises (0.07).
			TrainSound_out.pitch  = Mathf.Lerp(TrainSound_out.pitch , speedValue.value, Time.deltaTime * 0.09f);
		}
	}

	void OnTriggerEnter(Collider col_In){
		// StationNumber counts KHAVA and VLADI arrivals together.
		switch (col_In.gameObject.tag) {
		case "KHAVA":
		 			Global.StationNumber ++;
					Global._state  	   = Global.StationState.Reached;
					Global.UIHide	   = true;
			break;
		case "VLADI":
					Global.StationNumber++;
					Global._state  	   = Global.StationState.Reached;
					// The third arrival decides the level. With Passenger_Number_2 at 0 it shows
					// the crash screen and fails after 12 s; otherwise it shows completion and
					// clears after 5 s.
					if(Global.StationNumber == 3){
						if(Global.Passenger_Number_2 == 0){
							if(GUIManager != null){
								GUIManager.SendMessage("CrashedEffectScreen", true, SendMessageOptions.DontRequireReceiver);
							}
							StartCoroutine("TrainCrashFunction");
						}else{
							if(GUIManager != null){
								GUIManager.SendMessage("TrainCompleteEffectScreen", true, SendMessageOptions.DontRequireReceiver);
							}
							StartCoroutine("TrainComplete");
						}
					}
			break;
		default:
		break;

		}
		if(col_In.gameObject.tag == "MoveAI" && DamageTrain != null){
			DamageTrain.gameObject.GetComponent<hoMove>().enabled = true;
		}
		// Latches only when entered at a slider of 0.35 or less.
		if(col_In.gameObject.tag == "StrongStop" && speedValue.value <= 0.35f){
			StrongFlag = true;
		}
		if(col_In.gameObject.tag == "WholeStop"){
			StartCoroutine("CompleteStop");
		}
		if(col_In.gameObject.tag == "Turn"){
			Global.Direction_Enabled = true;
 		}
		if(col_In.gameObject.tag == "Level3First"){
			Global.Level3FirstChangePath = true;
			direction_btn_1.gameObject.SetActive(true);
		}
		if(col_In.gameObject.tag == "Level4First"){
			Global.Level3FirstChangePath = true;
			direction_btn_1.gameObject.SetActive(true);
		}
		if(col_In.gameObject.tag == "LastDirection"){
			Global.LastDirection = true;
			if(Global.levelnumber == 2 || Global.levelnumber == 3){
				direction_btn_3.gameObject.SetActive(true);
			}

		}
		if(col_In.gameObject.tag == "second"){
			Global.secondDirection  = true;
			direction_btn_2.gameObject.SetActive (true);
		}
		// Turns the main path off so that only path_2 drives this zone.
		if(col_In.gameObject.tag == "Third"){
			Global.thirdDirection = true;
			Global.firstDirection = false;
			direction_btn_2.gameObject.SetActive(true);
		}
		// Hands steering from path_1 to path_4.
		if(col_In.gameObject.tag == "Four"){
			Global.secondDirection = false;
			Global.FourthDirection = true;
			direction_btn_2.gameObject.SetActive(true);
		}
		// Hands steering from path_2 to path_3.
		if(col_In.gameObject.tag == "Last"){
			Global.thirdDirection  = false;
			Global.FiveDirection = true;
			direction_btn_2.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Only KHAVA restores UIHide on exit; VLADI leaves it as it was.
	/// </summary>
	void OnTriggerExit(Collider col_exit){
		switch (col_exit.gameObject.tag) {
		case "KHAVA":
					Global._state 	 = Global.StationState.Unreached;
					Global.UIHide	 = false;
			break;
		case "VLADI":
					Global._state  	 = Global.StationState.Unreached;
			break;
		default:
		break;
		}


		if(col_exit.gameObject.tag == "Turn"){
			Global.Direction_Enabled = false;
 		}
		if(col_exit.gameObject.tag == "Level3First"){
			// dicator_flag is cleared only when _dicator is assigned, so the pulse stops only
			// then.
			if(_dicator != null){
				_dicator.SetActive(false);
				Global.dicator_flag = false;
			}
		}
		if(col_exit.gameObject.tag == "StrongStop"){
			StrongFlag = false;
		}

	}
	/// <summary>
	/// Enemy fails the level at once. OIL defers the failure and the Crashed flag by 2 s.
	/// </summary>
	void OnCollisionEnter(Collision col){


		if(col.gameObject.tag == "Enemy"){
			if(GUIManager != null){
				GUIManager.SendMessage("CrashedEffectScreen", true, SendMessageOptions.DontRequireReceiver);
			}

			CanvasScript.LevelFailed();
			speedValue.value 	= 0;
			// With the slider at 0, Update decays 0.2 at a rate of 0.09. It falls below 0.01 after
			// roughly 3.0 / 0.09, about 33 s, so the wreck coasts.
			gearLevel			= 0.2f;
			Global.StationNumber= 0;
			Global.Crashed 		= true;
			if(MyTrain != null){
				// Each direct child of MyTrain must carry a Rigidbody. Releasing it from kinematic
				// and pushing it up scatters the cars.
				foreach(Transform child in MyTrain.transform){
					child.gameObject.rigidbody.isKinematic = false;
					child.gameObject.rigidbody.AddForce(0,50f,0);
				}
			}


			if(Explosion != null || FireExplosion != null){
					if(Explosion != null) Explosion.SetActive(true);
					if(FireExplosion != null) FireExplosion.SetActive(true);
					// Fires the fire effect again after 2 s, even though it was just activated.
					StartCoroutine("FireDelay");
			}
			if(TrainCrash != null){
				TrainCrashSound.clip = TrainCrash;
				TrainCrashSound.Play ();
			}
		}

		if(col.gameObject.tag == "OIL")
		{
			if(GUIManager != null){
				GUIManager.SendMessage("CrashedEffectScreen", true, SendMessageOptions.DontRequireReceiver);
			}
			speedValue.value 	= 0;
			gearLevel			= 0.2f;
			Global.StationNumber= 0;
			if(MyTrain != null){
				foreach(Transform child in MyTrain.transform){
					child.gameObject.rigidbody.isKinematic = false;
					child.gameObject.rigidbody.AddForce(0,50f,0);
				}
			}
			if(TrainCrash != null){
				TrainCrashSound.clip = TrainCrash;
				TrainCrashSound.Play ();
			}
			StartCoroutine("TrainOilTankCollider");

		}
	}
	/// <summary>
	/// The Admob object is looked up in Start. The AdmobAdTest component must be on it.
	/// </summary>
	private IEnumerator TrainCrashFunction(){
		yield return new WaitForSeconds(12f);
			CanvasScript.LevelFailed();
				if(admob != null){
					admob.GetComponent<AdmobAdTest>().ShowMyInterstitial();
				}

		}
	private IEnumerator TrainComplete(){
		yield return new WaitForSeconds(5f);
			CanvasScript.LevelClear();
				if(admob != null){
					admob.GetComponent<AdmobAdTest>().ShowMyInterstitial();
				}

	}
	/// <summary>
	/// Holds the slider at 0 and leaves 0.2 decaying for 3 s, then zeroes gearLevel, which halts
	/// the train.
	/// </summary>
	private IEnumerator CompleteStop(){
		speedValue.value = 0f;
		gearLevel		 = 0.2f;
		yield return new WaitForSeconds(3f);
		speedValue.value = 0f;
		gearLevel		 = 0f;
	}
	private IEnumerator TrainOilTankCollider(){
		yield return new WaitForSeconds(2f);
			Global.Crashed = true;
			gearLevel  = 0.2f;
			CanvasScript.LevelFailed();
				if(FireExplosion != null || Explosion != null){
					if(Explosion != null) Explosion.SetActive(true);
					if(FireExplosion != null) FireExplosion.SetActive(true);
				}

	}
	private IEnumerator FireDelay(){
		yield return new WaitForSeconds(2f);
		if(FireExplosion != null){
			FireExplosion.SetActive(true);
		}
	}

}
