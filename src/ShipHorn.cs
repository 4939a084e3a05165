using UnityEngine;

public class ShipHorn : MonoBehaviour {
public AudioClip ShipWhistle;
public AudioSource Ship;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider Col)
	{
		// Plays each time the Player enters; PlayOneShot lets the whistles overlap.
		if(Col.gameObject.tag == "Player" )
		{
			Ship.PlayOneShot(ShipWhistle);
		}
	}
}
