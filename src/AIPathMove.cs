/*
 * Holds a train still until StartMove(true) arrives, then each frame steers it toward the current
 * waypoint of path. Once the train is inside path.Radius, the waypoint index advances or loops.
 * Steer returns one mass-th of the gap between the desired velocity and the current one, and
 * Update adds that to velocity and moves the train by velocity directly.
 */
using UnityEngine;

/// <summary>
/// AI train, held until StartMove, following a path while its speed eases from 20 toward max.
/// </summary>
public class AIPathMove : MonoBehaviour
{
	public float speed = 20.0f;
	public float mass = 5.0f;
	public Path1 path;
	private float max = 0.5f;
	




	private float curSpeed ;
	private int curPathIndex;
	private float pathLength;
	private float min;

	Vector3 targetPoint;
	Vector3 velocity ;
	public bool isLooping = true;

	private bool speed_flag = false;
	// Use this for initialization
	void Start ()
	{ 

		pathLength = path.Length;
		curPathIndex = 0;
		
		velocity = transform.forward;
	
		
	}
		


	void Update ()
	{
		if(speed_flag == true)
		{
			// t is deltaTime*0.002, so at 60 fps speed drops by about 0.00065 per frame from 20
			// toward 0.5, and curSpeed follows it.
			speed = Mathf.Lerp (speed, max, Time.deltaTime * 0.002f);
		}
		else
			return;
		
		// move ahead
		curSpeed = speed * Time.deltaTime;
		
		// calculate distance to target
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
			transform.rotation = Quaternion.LookRotation(velocity);
		
		}
	
	}
	
	public Vector3 Steer(Vector3 target, bool bFinalPoint = false)
	{
		Vector3 desiredVelocity = (target - transform.position);
		float dist = desiredVelocity.magnitude;
				
		desiredVelocity.Normalize();
		
		// Within 10 units of a final, non-looping point, the desired length scales by dist/10. For
		// example, 4 units away gives 0.4 of curSpeed, so the train eases into its stop.
		if(bFinalPoint && dist<10f)
			desiredVelocity *= (curSpeed * (dist/10f));
		else
			desiredVelocity *= curSpeed;
		
		Vector3 steeringForce = desiredVelocity - velocity;
		Vector3 acceleration = steeringForce / mass;
			
		
		return acceleration;
		
	}
	private void StartMove(bool flag)
	{
		if(flag == true)
		{
			speed_flag = true;
		}
	}
	

}
