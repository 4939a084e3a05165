using UnityEngine;

public class PlayerPassScript : MonoBehaviour {
	public GameObject signal;
	public GameObject Bell_Signal; 
	public GameObject yellow;
	public GameObject[] light;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter(Collider col)
	{
		// On Pass, the signal clears and the bell rings; light needs at least two entries.
		if(col.gameObject.tag == "Pass")
		{
			signal.SetActive(false);
			Bell_Signal.SetActive(true);
			yellow.SetActive(false);
			light[0].SetActive(false);
			light[1].SetActive(true);

		}
	}
}
