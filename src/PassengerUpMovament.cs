/*
 * Walks a passenger forward at 0.09 units/s with a Run animation while station 2 is reached, the
 * gear is 0 and a Train-tagged object lies within 20 units ahead; touching a Train-tagged object
 * deactivates the passenger.
 */
using UnityEngine;

public class PassengerUpMovament : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(Global._state == Global.StationState.Reached && Global.StationNumber == 2 && VehicleFollowing.gearLevel == 0.0f )
		{
			RaycastHit hit;
			if( Physics.Raycast(transform.position, transform.forward,out hit , 20) )
			{
				if(hit.collider.gameObject.tag=="Train")
				{
			transform.Translate(Vector3.forward * Time.deltaTime*0.09f);
			animation.CrossFade("Run");
				}
			}
		}
	}
	void OnCollisionEnter(Collision Col)
	{
		if(Col.gameObject.tag == "Train")
		{
			gameObject.SetActive(false);
		}
	}
}
