using UnityEngine;

public class DownPassengerMovement : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// The object drifts forward at 0.09 units per second until it enters a "StationIn"
		// trigger, where it is destroyed.
		transform.Translate(Vector3.forward * Time.deltaTime *0.09f);
	}

	void OnTriggerEnter (Collider col) {
		if (col.gameObject.tag == "StationIn") {
			Destroy(gameObject);
		}
	}
}
