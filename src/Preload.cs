using UnityEngine;
using System.Collections;

public class Preload : MonoBehaviour {

	// Use this for initialization
	void Start () {

		// Started before the ad call, so MainMenu still loads after 1 s even if that call throws.
		StartCoroutine ("Loading");
		// Needs an object named LeadboltController in the scene.
		GameObject LeadBoltController = GameObject.Find("LeadboltController");
		LeadBoltController.transform.GetComponent<LeadBoltManager>().ShowLeadBolt();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	private IEnumerator Loading()
	{
		yield return new WaitForSeconds (1f);
		Application.LoadLevel("MainMenu"); 
	}

}
