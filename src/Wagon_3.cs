/*
 * Moves one wagon along one of several paths chosen by Global direction flags, at a speed taken
 * from a UI slider through gear levels. Each path keeps its own waypoint index, so returning to a
 * path resumes where the wagon left it. While not crashed, FixedUpdate pulls the wagon back to its
 * starting gap from SelfFrontTrain every three seconds.
 */
using UnityEngine;

public class Wagon_3 : MonoBehaviour
{
	public float speed = 20.0f;
	public float mass = 5.0f;
	public Path1 path;
	public TurnPath path_1;
	public TurnPath_2 path_2;
	public TurnPath_3 path_3;
	public TurnPath_4 path_4;
	
	public UnityEngine.UI.Slider speedValue;
	public float gearLevel;
	public GameObject SelfFrontTrain;
	

	private float curSpeed ;
	public int curPathIndex;
	public int tempPathIndex2;
	public int tempPathIndex3;
	public int tempPathIndex4;
	private int tempPathIndex;
	private float pathLength;
	Vector3 targetPoint;

	Vector3 firstRotation;
	Vector3 velocity ;
	public bool isLooping = true;

	private float RealDistance;
	private float TrainDistance;
	private float lastSetTime;

	// Use this for initialization
	void Start ()
	{ 
		firstRotation = transform.eulerAngles;
		pathLength = path.Length;
		curPathIndex = 0;
		tempPathIndex = 0;

		velocity = transform.forward;
		// This start gap becomes the spacing that DistanceCalculate restores.
		TrainDistance = Vector3.Distance(transform.position, SelfFrontTrain.transform.position);
		lastSetTime = 0;

		// Zeroing the slider and curSpeed keeps the wagon still until the slider is moved, because
		// movement requires curSpeed above 0.
		speedValue.value = 0 ;
		curSpeed = 0;

	}
	// Update is called once per frame
	void Update ()
	{
		// Runs before the gear update, so movement this frame uses last frame's curSpeed.
		SafeDirection ();

		if(Global.BrakeState==false)
		{
			
			// The bands target the slider times 3.5, 2.5, 2, 1.5 or 1; for example, 0.8 targets
			// 2.0 and 0.3 targets 0.45. Each band eases from TrainEngine.gearLevel, not from this
			// wagon's own value. Exactly 0.4 falls in the lowest band and exactly 0.6 in the 2.5
			// band, while a value below 0 matches no band and leaves gearLevel unchanged.
			if(speedValue.value==1 )
			{
				// The top band eases more slowly, with t = deltaTime*0.0015 against 0.008 in the
				// others.
				gearLevel = Mathf.Lerp (TrainEngine.gearLevel, speedValue.value * 3.5f, Time.deltaTime * 0.0015f);
			}
			else if(speedValue.value>=0.6f && speedValue.value<1 )
			{
				gearLevel = Mathf.Lerp (TrainEngine.gearLevel, speedValue.value * 2.5f, Time.deltaTime * 0.008f);
				
			}
			else if(speedValue.value>0.4f && speedValue.value<0.6f )
			{
				gearLevel = Mathf.Lerp (TrainEngine.gearLevel, speedValue.value * 2f, Time.deltaTime * 0.008f);
				
			}
			else if(speedValue.value>0f && speedValue.value<=0.4f)
			{
				gearLevel = Mathf.Lerp (TrainEngine.gearLevel, speedValue.value * 1.5f, Time.deltaTime * 0.008f);
				
			}
			
			else if(speedValue.value==0 )
			{
				
				gearLevel = Mathf.Lerp (TrainEngine.gearLevel, speedValue.value, Time.deltaTime * 0.07f);
				// Snapping below 0.01 stops the wagon outright rather than letting the lerp creep
				// toward zero.
				if(gearLevel<=0.01f)
				{
					gearLevel=0;
					curSpeed=0;
				}
				
			}
			
			// A crash overrides every band with a fixed 0.2.
			if(Global.Crashed==true)
			{
				gearLevel = 0.2f;
			}
		}
		else if(Global.BrakeState==true)
		{
			
			// Braking forces the slider to 0, so once the brake is released the train stays
			// stopped until the slider is raised again.
			speedValue.value = 0 ;
			gearLevel = Mathf.Lerp (TrainEngine.gearLevel, speedValue.value, Time.deltaTime * 0.07f);
			if(gearLevel<=0.01f)
			{
				gearLevel=0;
				curSpeed=0;
			}

			if(Global.Crashed==true)
			{
				gearLevel = 0.2f;
			}
			
			
		}

	
	
		// curSpeed is a per-frame distance: gearLevel 2 at 60 fps gives about 0.033, which Steer
		// uses as the desired velocity length.
		curSpeed = gearLevel * Time.deltaTime;
		

	}

	
	
	
	/// <summary>
	/// Runs the path-follow step for every flag that is set, so if two are set in one frame the
	/// wagon steps twice. A return inside any block skips the blocks after it.
	/// </summary>
	private void SafeDirection()

	{
		// With DirectionState false, LastDirection and firstDirection both follow path on the
		// shared curPathIndex, thirdDirection follows path_2 on tempPathIndex2, and FiveDirection
		// follows path_3 on tempPathIndex4.
		if(Global.DirectionState==false)
		{
			if(Global.LastDirection == true)
			{
				// pathLength is shared by every block and reloaded first, so it must match the
				// path the block is about to index.
				pathLength = path.Length;
				targetPoint = path.GetPoint(curPathIndex);
				
				// Within the radius the index advances, wraps to 0 if looping, or ends the call at
				// the last point.
				if(Vector3.Distance(transform.position, targetPoint) < path.Radius) 
				{
					if(curPathIndex < pathLength -1)
						curPathIndex ++;
					else if(isLooping)
						curPathIndex = 0;
					else
						return;
				}
				
				if(curPathIndex >= pathLength)
					return;
				
				if(curPathIndex >= pathLength-1  && !isLooping)
					velocity += Steer(targetPoint, true);
				else
					velocity += Steer(targetPoint, false);
				
				if(velocity!=Vector3.zero && curSpeed>0)
				{
					
					transform.position +=  velocity;
					transform.rotation =Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime*5.5f);
					
				}
				
				
				
				
			}
			if(Global.firstDirection == true)
			{
				pathLength = path.Length;
				targetPoint = path.GetPoint(curPathIndex);
				
				if(Vector3.Distance(transform.position, targetPoint) < path.Radius) 
				{
					if(curPathIndex < pathLength -1)
						curPathIndex ++;
					else if(isLooping)
						curPathIndex = 0;
					else
						return;
				}
				
				if(curPathIndex >= pathLength)
					return;
				
				if(curPathIndex >= pathLength-1  && !isLooping)
					velocity += Steer(targetPoint, true);
				else
					velocity += Steer(targetPoint, false);
				
				if(velocity!=Vector3.zero && curSpeed>0)
				{
					
					transform.position +=  velocity;
					transform.rotation =Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime*5.5f);
					
				}

				


			}
			if(Global.thirdDirection == true)
			{
				pathLength = path_2.Length;
				targetPoint = path_2.GetPoint(tempPathIndex2);
				
				if(Vector3.Distance(transform.position, targetPoint) < path_2.Radius) 
				{
					if(tempPathIndex2 < pathLength -1)
						tempPathIndex2 ++;
					else if(isLooping)
						tempPathIndex2 = 0;
					else
						return;
				}
				
				if(tempPathIndex2 >= pathLength)
					return;
				
				if(tempPathIndex2 >= pathLength-1  && !isLooping)
					velocity += Steer(targetPoint, true);
				else
					velocity += Steer(targetPoint, false);
				
				if(velocity!=Vector3.zero && curSpeed>0)
				{
					
					transform.position +=  velocity;
					transform.rotation =Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime*5.5f);
					
				}
				
				
			}
			if(Global.FiveDirection == true)
			{
				pathLength = path_3.Length;

				targetPoint = path_3.GetPoint(tempPathIndex4);
				
				if(Vector3.Distance(transform.position, targetPoint) < path_3.Radius) 
				{
					if(tempPathIndex4 < pathLength -1)
						tempPathIndex4 ++;
					else if(isLooping)
						tempPathIndex4 = 0;
					else
						return;
				}
				
				if(tempPathIndex4 >= pathLength)
					return;
				
				if(tempPathIndex4 >= pathLength-1  && !isLooping)
					velocity += Steer(targetPoint, true);
				else
					velocity += Steer(targetPoint, false);
				
				if(velocity!=Vector3.zero && curSpeed>0)
				{
					
					transform.position +=  velocity;
					transform.rotation =Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime*5.5f);
					
				}
				
				
				
				
			}

		}
		else if(Global.DirectionState == true)
		{
			// With DirectionState true, Level3FirstChangePath and secondDirection both follow
			// path_1 on tempPathIndex, and FourthDirection follows path_4 on tempPathIndex3.
			if(Global.Level3FirstChangePath == true)
			{
				pathLength = path_1.Length;
				targetPoint = path_1.GetPoint(tempPathIndex);
				
				if(Vector3.Distance(transform.position, targetPoint) < path_1.Radius) 
				{
					if(tempPathIndex < pathLength -1)
						tempPathIndex ++;
					else if(isLooping)
						tempPathIndex = 0;
					else
						return;
				}
				
				if(tempPathIndex >= pathLength)
					return;
				
				if(tempPathIndex >= pathLength-1  && !isLooping)
					velocity += Steer(targetPoint, true);
				else
					velocity += Steer(targetPoint, false);
				
				if(velocity!=Vector3.zero && curSpeed>0)
				{
					
					transform.position +=  velocity;
					transform.rotation =Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime*5.5f);
					
				}
			}
			
			
			if(Global.secondDirection == true)
			{

				pathLength = path_1.Length;
				targetPoint = path_1.GetPoint(tempPathIndex);
				
				if(Vector3.Distance(transform.position, targetPoint) < path_1.Radius) 
				{
					if(tempPathIndex < pathLength -1)
						tempPathIndex ++;
					else if(isLooping)
						tempPathIndex = 0;
					else
						return;
				}
				
				if(tempPathIndex >= pathLength)
					return;
				
				if(tempPathIndex >= pathLength-1  && !isLooping)
					velocity += Steer(targetPoint, true);
				else
					velocity += Steer(targetPoint, false);
				
				if(velocity!=Vector3.zero && curSpeed>0)
				{
					
					transform.position +=  velocity;
					transform.rotation =Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime*5.5f);
					
				}
			}
			if(Global.FourthDirection == true)
			{

				pathLength = path_4.Length;


				targetPoint = path_4.GetPoint(tempPathIndex3);
				
				if(Vector3.Distance(transform.position, targetPoint) < path_4.Radius) 
				{
					if(tempPathIndex3 < pathLength -1)
						tempPathIndex3 ++;
					else if(isLooping)
						tempPathIndex3 = 0;
					else
						return;
				}
				
				if(tempPathIndex3 >= pathLength)
					return;
				
				if(tempPathIndex3 >= pathLength-1  && !isLooping)
					velocity += Steer(targetPoint, true);
				else
					velocity += Steer(targetPoint, false);
				
				if(velocity!=Vector3.zero && curSpeed>0)
				{
					
					transform.position +=  velocity;
					transform.rotation =Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime*5.5f);
					
				}
				
				
				
				
				
				
			}




		}
		
		
		

	}





	/// <summary>
	/// Distance correction runs only while Global.Crashed is false, so after a crash the wagon
	/// stays where it ended up.
	/// </summary>
	void FixedUpdate()
	{
		if(Global.Crashed==false)
		{
			DistanceCalculate();
		}
	}
	void DistanceCalculate()
	{
		// Time.time gates this to once every three seconds. The wagon then translates along its
		// local z by RealDistance minus TrainDistance; for example, a start gap of 15 and a
		// current gap of 13 moves it 2 back.
		if(Time.time- lastSetTime > 3)
		{
			RealDistance = Vector3.Distance(transform.position, SelfFrontTrain.transform.position );
			if(RealDistance < TrainDistance)
			{
				transform.Translate(0, 0, -(TrainDistance - RealDistance))  ; 
			}
			if(RealDistance > TrainDistance)
			{
				transform.Translate(0, 0, RealDistance-TrainDistance)  ; 
				
			}
			lastSetTime = Time.time;
			
		}
	}
	
	/// <summary>
	/// Returns one mass-th of the gap between the desired velocity (toward target, length curSpeed)
	/// and velocity, so with mass 5 each call closes 20% of that gap.
	/// </summary>
	public Vector3 Steer(Vector3 target, bool bFinalPoint = false)
	{
		Vector3 desiredVelocity = (target - transform.position);
		float dist = desiredVelocity.magnitude;
		
		desiredVelocity.Normalize();
		
		// For a final non-looping point within 10 units, the desired length scales by dist/10; for
		// example, 5 units away halves it.
		if(bFinalPoint && dist<10f)
			desiredVelocity *= (curSpeed * (dist/10f));
		else
			desiredVelocity *= curSpeed;
		
		Vector3 steeringForce = desiredVelocity - velocity;
		Vector3 acceleration = steeringForce / mass;
		
		
		return acceleration;
		
	}
	

}
