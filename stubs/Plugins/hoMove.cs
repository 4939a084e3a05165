// Stand-in for the waypoint-mover plug-in's hoMove component: while enabled it moves its object
// forward at speed units per second. It has no waypoints of its own.
using UnityEngine;

public class hoMove : MonoBehaviour {
	public float speed = 1;

	void Update() {
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
