using UnityEngine;

public class AITrainStopped : MonoBehaviour {
	
	public GameObject sendObj;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider col)
	{
		
		// An Enemy entering makes sendObj turn off its lights and stop its AI movers.
		if(col.gameObject.tag=="Enemy")
		{
			sendObj.SendMessage("LightDisabled", true, SendMessageOptions.DontRequireReceiver);
		}
	}
}
