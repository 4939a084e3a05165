/*
 * Keeps this object at the spacing it had from SelfFrontTrain at start. Once a second it measures
 * the gap and translates along its own local z by the difference; for example, a start gap of 12
 * and a current gap of 14 moves it 2 forward.
 */
using UnityEngine;

public class TrainBetweenDistance : MonoBehaviour {

	// Use this for initialization
	public GameObject SelfFrontTrain;
	private float RealDistance;
	private float TrainDistance;
	private float lastSetTime;
	
	void Start () {
		TrainDistance = Vector3.Distance(transform.position, SelfFrontTrain.transform.position);
		
		lastSetTime = 0;
		
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Time.time- lastSetTime > 1)
		{
			RealDistance = Vector3.Distance(transform.position, SelfFrontTrain.transform.position );
			if(RealDistance < TrainDistance)
			{
				transform.Translate(0, 0, -(TrainDistance - RealDistance))  ; 
			}
			if(RealDistance > TrainDistance)
			{
				transform.Translate(0, 0, RealDistance-TrainDistance)  ; 
				
			}
			lastSetTime = Time.time;
			
		}
	}
}
