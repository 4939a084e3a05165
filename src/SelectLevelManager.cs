/*
 * Builds the level-select screen: it applies the stored sound state, shows ads via an Admob object
 * if one is found, and reveals one UnLock or Lock child per level based on the saved highest
 * level. Each LevelN button hides the banner and panel, records N-1 in Global.levelnumber and
 * loads its scene after a 0.05 s coroutine; Back returns to MainMenu after one second.
 */
using UnityEngine;
using System.Collections;

public class SelectLevelManager : MonoBehaviour {
	public Transform UnLock ,Lock;
	public GameObject panel,Admob;
	private int maxLevel;
	private int SelectMissionNum;

	// Use this for initialization
	void Start () {
		
		Admob = GameObject.Find("Admob");
		if(Admob!=null)
		{
			
			StartCoroutine("AdmobDelay");
			
		}


		if(Global.SoundState)
			AudioListener.pause = false;
		else
			AudioListener.pause = true;
		
		
		maxLevel = TrainSimulation.GlobalScript.getMaxLevel();
		
		int i=0;
		// Children are taken in hierarchy order, with index i standing for level i+1, so maxLevel
		// 2 shows the first three UnLock children and hides the rest.
		foreach(Transform t in UnLock)
		{
			
			if(i <= maxLevel)
			{
				t.gameObject.SetActive(true);
			}
			else
			{
				t.gameObject.SetActive(false);
			}
			i++;
		}
		
		int ii=0;
		
		// Lock children take the opposite state, so for maxLevel 2 the first three locks hide and
		// later ones show; both lists must be ordered the same way.
		foreach(Transform t1 in Lock)
		{
			
			if(ii <= maxLevel)
			{
				t1.gameObject.SetActive(false);
			}
			else
			{
				t1.gameObject.SetActive(true);
			}
			ii++;
		}
		

	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void Level1()
	{
		if(Admob!=null)
		{
			
			Admob.GetComponent<AdmobAdTest>().HideMyBanner();
			
		}
		panel.SetActive(false);

		// levelnumber is zero-based here: Level1 stores 0 and Level5 stores 4.
		Global.levelnumber = 0;

		StartCoroutine("level1");
	}
	public void Level2()
	{
		if(Admob!=null)
		{
			
			Admob.GetComponent<AdmobAdTest>().HideMyBanner();
			
		}
	
		panel.SetActive(false);
		Global.levelnumber = 1;
		StartCoroutine("level2");
	}
	public void Level3()
	{
		
		if(Admob!=null)
		{
			
			Admob.GetComponent<AdmobAdTest>().HideMyBanner();
			
		}
		panel.SetActive(false);
		Global.levelnumber = 2;
		StartCoroutine("level3");
	}
	public void Level4()
	{
		
		if(Admob!=null)
		{
			
			Admob.GetComponent<AdmobAdTest>().HideMyBanner();
			
		}
		panel.SetActive(false);
		Global.levelnumber = 3;
		StartCoroutine("level4");
	}
	public void Level5()
	{
		
		if(Admob!=null)
		{
			
			Admob.GetComponent<AdmobAdTest>().HideMyBanner();
			
		}
		panel.SetActive(false);
		Global.levelnumber = 4;
		StartCoroutine("level5");


	}
	public void Back()
	{
		StartCoroutine ("delay");

	}

	private IEnumerator delay()
	{
		yield return new WaitForSeconds(1f);
		Application.LoadLevel("MainMenu");
	}
	private IEnumerator level1()
	{
		yield return new WaitForSeconds(0.05f);
		Application.LoadLevel("Level1");
	}
	private IEnumerator level2()
	{
		yield return new WaitForSeconds(0.05f);
		Application.LoadLevel("Level2");
	}
	private IEnumerator level3()
	{
		yield return new WaitForSeconds(0.05f);
		Application.LoadLevel("Level3");
	}
	private IEnumerator level4()
	{
		yield return new WaitForSeconds(0.05f);
		Application.LoadLevel("Level4");
	}
	private IEnumerator level5()
	{
		yield return new WaitForSeconds(0.05f);
		Application.LoadLevel("Level5");
	}


	private IEnumerator AdmobDelay()
	{
		// The ad calls wait only 0.02 s, against the main menu's one-second delay.
		yield return new WaitForSeconds (0.02f);
		Admob.GetComponent<AdmobAdTest>().ShowMyBanner();
		Admob.GetComponent<AdmobAdTest>().ShowMyInterstitial();
		
	}
}
