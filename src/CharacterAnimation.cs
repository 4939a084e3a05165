/*
 * Walks a passenger toward the train at station 1 while the train stands in gear 0 and a forward
 * ray within 20 units hits a Train-tagged object. Touching the train deactivates the passenger.
 */
using UnityEngine;

public class CharacterAnimation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		if (Global._state == Global.StationState.Reached && Global.StationNumber == 1 && TrainEngine.gearLevel == 0) {

			if(Physics.Raycast(transform.position ,transform.forward,out hit,20)) {
				if(hit.collider.gameObject.tag == "Train") {
					transform.Translate(Vector3.forward * Time.deltaTime *0.1f);
					animation.CrossFade("Run");
				}
			}
		}
	}

	void OnCollisionEnter(Collision Col){
		if(Col.gameObject.tag == "Train") {
			gameObject.SetActive(false);
		}
	}
}
