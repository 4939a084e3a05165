/*
 * Moves a passenger toward the train at station 2. The passenger either walks straight when its
 * ray hits the train, or turns to face the nearest tagged object inside its aim cone. Each frame
 * in that state, LookAtTarget runs first and the ray is used only while no target is set. Once a
 * target is set, it is followed every frame, even after the station condition ends. Touching the
 * train raises the shared Passenger_Number_2 count and deactivates the object.
 */
using UnityEngine;

public class CubeShootMissile : MonoBehaviour {

	public string[] TargetTag;
	private GameObject target, tmpTarget;
	public GameObject Rayposition;
	/// <summary>
	/// Slerp clamps its factor to 1, so this large value makes the turn complete in one frame;
	/// LookAt then sets the same facing.
	/// </summary>
	private float Damping = 10000;
	public float Speed = 80;
	public float SpeedMax = 80;
	public float SpeedMult = 1;
	public float explosionRadius = 1;
	public float explosionPower = 3;
	public float AimDirection = 15;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// For each tag, this picks the nearest object that lies within AimDirection degrees of
	/// forward. tmpTarget is kept across calls, so an earlier pick remains the target.
	/// </summary>
	void LookAtTarget () {
		for (int i = 0; i < TargetTag.Length; i++) {
			if(GameObject.FindGameObjectsWithTag(TargetTag[i]).Length > 0) {
				GameObject[] Enemies = GameObject.FindGameObjectsWithTag(TargetTag[i]);
				// Acts as "no candidate yet", so the first object inside the cone always wins.
				float distance = int.MaxValue;
				for (int j = 0; j < Enemies.Length; j++) {
					if (Enemies[j]) {
						Vector3 posDelta = (Enemies[j].transform.position - transform.position).normalized;
						float directionValue = Vector3.Dot(posDelta, transform.forward);
						float camDistance = Vector3.Distance(Enemies[j].transform.position, transform.position);
						// With AimDirection 15, cos 15° is about 0.966, so only objects within 15
						// degrees of forward qualify, and the nearest of those is chosen.
						if (directionValue >= Mathf.Cos(AimDirection * Mathf.Deg2Rad) && distance > camDistance) {
							distance = camDistance;
							tmpTarget = Enemies[j];
						}
					}
				}
				if (tmpTarget != null) {
					target = tmpTarget;
				}	
			}		
		}
	}


	// Update is called once per frame
	void Update () {
		if (Global._state == Global.StationState.Reached && Global.StationNumber == 2 && TrainEngine.gearLevel == 0) {
			LookAtTarget();
			RaycastHit hit;
			// The ray walk applies only while no target has been found; Debug.DrawRay shows the
			// ray in the editor for 10 seconds.
			if(target == null && Physics.Raycast(Rayposition.transform.position,Rayposition.transform.forward,out hit,20)) {
				Debug.DrawRay(Rayposition.transform.position,Rayposition.transform.forward,Color.blue,10);
				if(hit.collider.gameObject.tag == "Train") {
					transform.Translate(Vector3.forward * Time.deltaTime *0.1f);
					animation.CrossFade("Run");
				}
			}
		}

		if (target != null) {
			Quaternion targetRotation = Quaternion.LookRotation(target.transform.position - transform.position);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * Damping );
			transform.LookAt(target.transform);
			transform.Translate(Vector3.forward * Time.deltaTime *0.1f);
			animation.CrossFade("Run");
		}

	
	}

	void OnCollisionEnter(Collision Col){
		if(Col.gameObject.tag == "Train") {
			Global.Passenger_Number_2++;
			gameObject.SetActive(false);
		}
	}
}
