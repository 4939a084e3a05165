/*
 * Moves an object along an AIPath by steering. Each Update starts a coroutine, and 2 seconds later
 * that coroutine takes one movement step toward the current path point. Inside path.Radius the
 * step advances to the next point, then loops or stops at the end. Because speed is static, a Stop
 * trigger sets it to 0 for every instance.
 */
using UnityEngine;
using System.Collections;

public class DamageTrainSimulation : MonoBehaviour {


	public AIPath path;

	public static float speed = .6f;
	private float curSpeed;
	public float mass = 5.0f;
	private int curPathIndex;
	private float pathLength;
	private Vector3 targetPoint;
	private Vector3 velocity;
	private Vector3 steeringForce;
	public bool isLooping = true;
	// Use this for initialization
	void Start () {
		pathLength = path.Length;
		curPathIndex = 0;
		velocity = transform.forward;
	}
	
	// Update is called once per frame
	void Update () {
		StartCoroutine("TrainDelay");
	}

	public Vector3 Steer(Vector3 target, bool bFinalPoint = false)
	{
		Vector3 dir = target - transform.position;
		float dist = dir.magnitude;
		dir.Normalize();
		if (bFinalPoint && dist < 10f)
		{
			// Arrival slowdown: at a distance of 5 from the final point, the desired speed is half
			// of curSpeed.
			dir *= curSpeed * (dist/10f);
		}
		else
		{
			dir *= curSpeed;
		}
		// velocity keeps accumulating, and mass scales how fast it turns toward the desired
		// direction.
		Vector3 steeringForce = dir - velocity;
		Vector3 accel = steeringForce/mass;
		return accel;
    }
	IEnumerator TrainDelay ()
	{
		yield return new WaitForSeconds(2); 
		TrainMove();
	}

	void TrainMove () {
		// curSpeed is the distance per frame; once speed is 0, the curSpeed > 0 check stops all
		// movement.
		curSpeed = speed * Time.deltaTime;
		targetPoint = path.GetPoint(curPathIndex);
		if (Vector3.Distance(transform.position, targetPoint) < path.Radius)
		{
			if (curPathIndex < pathLength - 1)
			{
				curPathIndex++;
			}
			else if (isLooping)
			{
				curPathIndex = 0;
			}
			else
			{
				return;
			}
		}
		// Guards against an index past the end before the point is used to steer.
		if (curPathIndex >= pathLength)
		{
			return;
		}
		
		if (curPathIndex >= pathLength - 1 && !isLooping)
		{
			velocity += Steer(targetPoint, true);
		}
		else
		{
			velocity += Steer(targetPoint);
		}
		if (velocity != Vector3.zero && curSpeed > 0)
		{
			transform.position += velocity;
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 7.0f);
		}
	}


	void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "Stop") {
			speed = 0;
		}
    }
}
