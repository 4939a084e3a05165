/*
 * Drives a menu-scene train along path with the same waypoint-seeking steering as the AI train,
 * looping by default, with no start gate and a smoothed turn. It also sounds a horn on a timer:
 * Update steers and moves, while FixedUpdate only handles the horn.
 */
using UnityEngine;

public class MainMenuSimulation : MonoBehaviour
{
	public float speed = 20.0f;
	public float mass = 5.0f;
	public Path1 path;
	public AudioClip horn;
	public AudioSource horn_sound;
	

	
	
	
	private float curSpeed ;
	private int curPathIndex;
	private float pathLength;

	Vector3 targetPoint;
	private float LastTime;

	Vector3 velocity ;
	public bool isLooping = true;
	
	// Use this for initialization
	void Start ()
	{  
		pathLength = path.Length;
		curPathIndex = 0;
		
		velocity = transform.forward;
		LastTime = 0;
	}
	// Update is called once per frame
	void Update ()
	{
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

		transform.position +=  velocity;
		// Slerp with t = deltaTime*5.5 turns about 9% of the way to the velocity heading each
		// frame at 60 fps, so curves look smooth instead of snapping.
		transform.rotation =Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime*5.5f);
		
		
		
	}
	void FixedUpdate ()
	{

		// LastTime starts at 0, so the first horn plays once Time.time passes 40 s, and again each
		// time another 40 s have gone by.
		if (Time.time - LastTime > 40) {
			horn_sound.PlayOneShot (horn);
			LastTime = Time.time;
		}

	}
	public Vector3 Steer(Vector3 target, bool bFinalPoint = false)
	{
		Vector3 desiredVelocity = (target - transform.position);
		float dist = desiredVelocity.magnitude;
		
		desiredVelocity.Normalize();
		
		if(bFinalPoint && dist<10f)
			desiredVelocity *= (curSpeed * (dist/10f));
		else
			desiredVelocity *= curSpeed;
		
		Vector3 steeringForce = desiredVelocity - velocity;
		Vector3 acceleration = steeringForce / mass;
		
		
		return acceleration;
		
	}


}
