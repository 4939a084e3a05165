/*
 * Pressing F9 saves a screenshot under the first unused numbered name, counting on from the last
 * number tried.
 */
using UnityEngine;
using System.IO;

public class TakeScreenshot : MonoBehaviour {

	
	private int screenshotCount; 

	void Update() {
		
		if(Input.GetKeyDown("f9")) {  
			string name;
			do {
				screenshotCount++;
				name = "screenshot" + screenshotCount + ".png";                
			} while(File.Exists(name));
			
			Application.CaptureScreenshot(name);  
		}
	}
}
