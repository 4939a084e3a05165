/*
 * Collects the object's children, in hierarchy order, as waypoints on Awake. It exposes their
 * count and positions and draws red lines between neighbours when isDebug is set.
 */
using UnityEngine;

public class TurnPath_3 : MonoBehaviour {
	public Transform[] pointA;
	public	bool isDebug = true;
	/// <summary>
	/// Within this distance the train treats a waypoint as reached.
	/// </summary>
	public	float Radius = 2f;
	
	void Awake(){
		GetPathFunction();
	}
	public float Length{
		get{
			return pointA.Length;
		}
	}
	
	void GetPathFunction(){
		int count = transform.childCount;
		pointA = new Transform[count];
		for(int i = 0; i < count; i++){
			pointA[i] = transform.GetChild(i);
		}
	}
	public Vector3 GetPoint(int index){
		return pointA[index].transform.position;
	}
	
	void OnDrawGizmos(){
		if(!isDebug)
			return;
		for(int i = 0; i < pointA.Length; i++){
			if(i + 1 < pointA.Length){
				Debug.DrawLine(pointA[i].transform.position, pointA[i+1].transform.position, Color.red);
			}
		}
	}
}
