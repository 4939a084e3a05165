using UnityEngine;

public class DeadTime : MonoBehaviour {
	public float LifeTime = 3;

	// Use this for initialization
	void Start () {
		// This destroys the object LifeTime seconds after it spawns.
		Destroy (gameObject, LifeTime);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
