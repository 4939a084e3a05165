/*
 * While the train is stopped at station 2, casts a 20-unit ray forward. If the ray hits a collider
 * tagged Train, the object creeps forward and crossfades to the Run animation. Touching the train
 * deactivates the object.
 */
using UnityEngine;

public class PeopleUpScript : MonoBehaviour 
{
	
	void Start ()
	{
	}

	void Update () 
	{
		RaycastHit hit;
		if(Global._state == Global.StationState.Reached && Global.StationNumber == 2 && TrainEngine.gearLevel == 0.0f)
		if (Physics.Raycast (this.transform.position, this.transform.forward, out hit, 20.0f)) 
		  {
			  if (hit.collider.gameObject.tag == "Train") 
			  {
				 // Moves 0.1 units per second along the object's own forward axis.
				 this.transform.Translate(Vector3.forward * Time.deltaTime * 0.1f); 
				 this.animation.CrossFade("Run");  
			  }
		   }
	}

	void OnCollisionEnter(Collision Col) 
	{
		if (Col.gameObject.tag == "Train") 
	    {
			this.gameObject.SetActive(false);
		}
	}
}
