/*
 * Waits three seconds after the scene starts, then loads whichever of Level1 to Level5 matches
 * Global.levelnumber; any other value leaves the loading scene open.
 */
using UnityEngine;
using System.Collections;

public class LoadingManager : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		StartCoroutine("LevelDelay");
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	private void LoadSelectedLevel()
	{
		switch (Global.levelnumber) {
		case 1:
			Application.LoadLevel( "Level1"); 
			break;
		case 2:
				Application.LoadLevel( "Level2"); 
			break;
		case 3:
				Application.LoadLevel( "Level3"); 
			break;
		case 4:
			Application.LoadLevel( "Level4"); 
			
			break;
			case 5:
			Application.LoadLevel( "Level5"); 
			
			break;
		}
		
		
		
	}
	private IEnumerator LevelDelay()
	{
		yield return new WaitForSeconds (3f);
		LoadSelectedLevel ();
		
	}
}
