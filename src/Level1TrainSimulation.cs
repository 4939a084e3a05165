/*
 * Moves the object along AIPath waypoints, with speed set by a UI slider. Each Update maps the
 * slider band to a target gear, eases gearLevel toward it, and turns the gear into a per-frame
 * distance in curSpeed. It advances to the next waypoint when within path.Radius, then adds the
 * Steer acceleration to velocity and moves by velocity. Braking forces the slider to zero so the
 * gear eases down.
 */
using UnityEngine;

public class Level1TrainSimulation : MonoBehaviour {
	
	public AIPath path;
	
	public float speed = 20.0f;
	public float mass = 5.0f;
	public bool isLooping = true;
	
	public UnityEngine.UI.Slider speedValue;
	/// <summary>
	/// Instance field, separate from the static TrainEngine.gearLevel that other scripts read.
	/// </summary>
	public float gearLevel = 0.0f;
	private float curSpeed;
	
	private int curPathIndex;
	private float pathLength;
	
	private Vector3 targetPoint;
	private Vector3 firstRotation;
	private Vector3 velocity;
	private Vector3 steeringForce;


	void Start () 
	{
		firstRotation = this.transform.eulerAngles;
		pathLength = path.Length;
		curPathIndex = 0;
		
		velocity = this.transform.forward ;
	}
	
	void Update () 
	{
		if(Global.BrakeState == false)
		{
		   // The first matching band wins. A slider at 1 targets 10, 0.8 targets 3.6, 0.6 targets
		   // 2.7 and 0.4 targets 1.0. The Lerp factor is tiny (about 0.00013 per frame at 60 fps),
		   // so the gear changes very slowly.
		   if (speedValue.value == 1.0f) 
			    gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 10.0f, Time.deltaTime * 0.002f);
		   else if((speedValue.value < 1.0f)  && (speedValue.value >= 0.6f))
		        gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 4.5f, Time.deltaTime * 0.008f);
		   else if((speedValue.value <= 0.6f) && (speedValue.value > 0.4f))
		        gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 3.0f, Time.deltaTime * 0.008f);
		   else if((speedValue.value <= 0.4f) && (speedValue.value > 0.0f))
		        gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 2.5f, Time.deltaTime * 0.008f);
		   else if(speedValue.value == 0.0f)
		   {
		        gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 0.08f);
			  // Snaps to zero below 0.01, since the Lerp alone would never reach exactly zero.
			  if (gearLevel <= 0.01f)
			  {
				  gearLevel = 0.0f;
				  curSpeed = 0.0f;
			  }
		   }
		}
		else if(Global.BrakeState == true)
		{
			 speedValue.value = 0.0f; 
		     gearLevel = Mathf.Lerp (gearLevel, speedValue.value, Time.deltaTime * 0.1f);
			  if (gearLevel <= 0.01f)
			  {
				  gearLevel = 0.0f;
				  curSpeed = 0.0f;
			  }
		}
		

		
		// This overwrites any earlier curSpeed, so it is always gear times frame time, in units
		// per frame.
		curSpeed = gearLevel * Time.deltaTime;
		
		targetPoint = path.GetPoint(curPathIndex);
		
		// The waypoint counts as reached within path.Radius. Past the last waypoint the index
		// wraps to 0 when looping; otherwise Update stops.
		if(Vector3.Distance(this.transform.position , targetPoint) < path.Radius)
		{
			if(curPathIndex < pathLength-1)
			{
			  curPathIndex ++;
			}
			else
			{
			  if (isLooping)
				curPathIndex = 0;
			  else
			  {
				return ;
			  }
			}
		}
		
		if(curPathIndex >= pathLength)
		{
			return ;
		}
			
		if(curPathIndex >= pathLength - 1 && !isLooping)
		{
			velocity += Steer(targetPoint ,true);
		}
		else
		{
			velocity += Steer(targetPoint,false);
		}
		// Only moves when speed is positive. velocity is already per-frame, so it is added without
		// scaling.
		if(velocity != Vector3.zero && curSpeed > 0.0f)
		{
			this.transform.position += velocity;
			this.transform.rotation = Quaternion.Slerp(this.transform.rotation,Quaternion.LookRotation(velocity), Time.deltaTime * 2.5f);
		}
	}
	
	//==============================================
	// Steer to the target
	//==============================================
	public Vector3 Steer( Vector3 target ,bool bFinalPoint = false)
	{
		// The desired velocity is the direction to the target times curSpeed. Within 10 units of
		// the final point it shrinks in proportion: at distance 4 it is 0.4 × curSpeed. The result
		// is (desired − velocity)/mass, so with mass 5 velocity closes a fifth of the gap each
		// frame.
		Vector3 desiredVelocity = (target - this.transform.position);
		float dist = desiredVelocity.magnitude;
		
		desiredVelocity.Normalize();
		
		if(bFinalPoint && dist < 10.0f)
		{
			desiredVelocity *= (curSpeed * (dist / 10.0f));
		}
		else
		{
			desiredVelocity *= curSpeed ;
		}
		
		Vector3 steeringForce = desiredVelocity - velocity;
		Vector3 acceleration =steeringForce / mass;
		
		return acceleration;
	}
}
