/*
 * Starts the AI object when a Player-tagged collider enters this trigger, and on
 * LightDisabled(true) switches off every Light object and removes hoMove from each direct child of
 * AI.
 */
using UnityEngine;

public class AIMove : MonoBehaviour {

	// Use this for initialization

	public Transform AI;
	public GameObject[] Light;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col)
	{
		
		if(col.gameObject.tag=="Player")
		{
			// DontRequireReceiver keeps this silent if nothing on AI handles StartMove.
			AI.gameObject.SendMessage("StartMove", true, SendMessageOptions.DontRequireReceiver);
		}
	}
	void LightDisabled(bool flag)
	{

		if(flag==true)
		{
			for(int i =0 ; i<Light.Length; i++)
			{
				Light[i].SetActive(false);
			}
			foreach(Transform t in AI.transform){
				
				Destroy( t.gameObject.GetComponent<hoMove>());
			}
		}
						   
	}

}
