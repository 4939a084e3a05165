/*
 * Runs the in-level controls and end-of-level flow of the train game. Button handlers switch the
 * camera, engine, wagon, weather, sky and lights, toggle the brake and horn, pause or resume, and
 * load scenes. Update reads the shared Global.gamestate every frame. The static LevelFailed and
 * LevelClear only set that state, and the next frames of Update then start the delayed failure or
 * success coroutine, which shows the end screen and silences train audio. Each cycling handler
 * keeps its own counter, and the camera and ControllRoom arrays are read at fixed indexes up to 2
 * and 1, so the inspector has to fill them at least that far.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Holoville.HOTween;
using TrainSimulation;

public class CanvasScript : MonoBehaviour
{

    /// <summary>
    /// Engine variants; engine1 keeps exactly one of them active.
    /// </summary>
    public GameObject[] engine;
    /// <summary>
    /// Index 0 is the default view, and its AudioSource carries the weather sound. Indexes 1 and 2
    /// are the views that _camera pairs with ControllRoom overlays.
    /// </summary>
    public GameObject[] camera;
    /// <summary>
    /// Two overlays: entry 0 goes with camera view 1 and entry 1 with camera view 2.
    /// </summary>
    public GameObject[] ControllRoom;
    public GameObject EnvironmentLight;
    public GameObject TrainLight;
    public GameObject Snow_1;
    public GameObject Snow_2;
    public GameObject Snow_3;
    public GameObject PauseMenu;
    public GameObject GameFailedScreen;
    public GameObject GameSucessScreen;
    public GameObject AIDirectionLight;
    public GameObject TrainRunSound;
    public GameObject Thunders;
    public GameObject SnowWindy;
    public GameObject Uipanel;
    public Transform wolf;
    /// <summary>
    /// Each parent holds wagon variants as its children, and car shows the child whose index is
    /// WagonNumber.
    /// </summary>
    public Transform[] ParentObject;
    public Transform MyTrain;
    public GameObject trainSound;
    public AudioClip HornSound;
    public AudioSource Horn;
    public Image brake_btn;
    public Sprite brakeOn;
    public Sprite brakeOff;
    public Image Direction_btn_1;

    public Image Direction_btn_2;
    public Image Direction_btn_3;
    public Material NightSky;
    public Material SunnySky;
    public Material SnowSky;

    /// <summary>
    /// Starts at 0; car alternates it between 1 and 0.
    /// </summary>
    private int WagonNumber;
    /// <summary>
    /// Scratch index written by both _camera and engine1, so after a call it holds whichever index
    /// was chosen last.
    /// </summary>
    public int nextactiveobject;
    private int currentActiveObject;
    private int currentActiveEngine;
    public GoogleAnalyticsV3 googleAnalytics;
	public GameObject admob;
    private int HornNumber;
    /// <summary>
    /// Seconds counted since the horn was released; Update resets it to 0 once it passes 3.
    /// </summary>
    private float WhistleTime;
    private SmoothFollow maincamera;
    private int weather_num;
    /// <summary>
    /// True while the horn may sound; WhistleRealse clears it and Update sets it again after 3
    /// seconds.
    /// </summary>
    private bool WhistleLimit = true;
    //------------------
    //	Start Function
    //------------------
    void Start()
    {
        // AudioListener.pause applies to all audio in the scene, so the saved sound setting mutes
        // or unmutes everything at once.
        if(Global.SoundState){
            AudioListener.pause = false;// turn on sound
        }else{
            AudioListener.pause = true; // turn off sound
        }

        
        // Resetting to Starting makes Update hide both end screens, even when an earlier level
        // left Complete or Failed in the shared state.
        Global.gamestate = Global.GameState.Starting;
		// The ad object is found by name. When it is absent, admob stays null and the ad calls in
		// Pause, Resume and ShowAdmobDelay are skipped.
		admob = GameObject.Find ("Admob");
		if (admob != null) {
			StartCoroutine ("ShowAdmobDelay");
		}
        // Google Analytics Log.
        if (googleAnalytics != null)
            googleAnalytics.LogScreen("TrainPassengerDrivingSimulator_" + Global.levelnumber.ToString());

    }
    //------------------
    //	Start Function End                                                          	
    //------------------

    //------------------
    //	Update Function
    //------------------
    void Update()
    {
        // This runs every frame, so while the state stays Failed or Complete a new coroutine is
        // started on each frame, and each one shows its screen once its own delay has passed.
        switch (Global.gamestate)
        {
		case Global.GameState.Failed:
			StartCoroutine("GameFailed");
			break;
		case Global.GameState.Complete:
			StartCoroutine("GameSuccess");
			break;
		case Global.GameState.Starting:
			GameFailedScreen.SetActive(false);
			GameSucessScreen.SetActive(false);
			break;
        }
        // Shifting into gear 0 releases the brake and resets its button art, so the next
        // BrakeEvent toggles from off.
        if (TrainEngine.gearLevel == 0) {
            Global.BrakeState = false;
            brake_btn.sprite = brakeOff;
        }
        // Horn cooldown: if WhistleRealse runs at t=0, WhistleTime grows each frame until it
        // reaches 3, and only then does WhistleButton play the horn again.
        if (!WhistleLimit) {
            if (WhistleTime < 3f) {
                WhistleTime += Time.deltaTime;
            } else {
                WhistleLimit = true;
                WhistleTime = 0;
            }
        }
    }
    //------------------
    //	UpdateEnd Function
    //------------------

    //---------------------------
    //	Change Camera Position Function
    //---------------------------
    public void _camera()
    {
        // With three cameras, a current index of 2 gives 0, and 0 gives 1.
        nextactiveobject = currentActiveObject + 1 >= camera.Length ? 0 : currentActiveObject + 1;
        for (int i = 0; i < camera.Length; i++) {
            camera[i].SetActive(i == nextactiveobject);
        }
        currentActiveObject = nextactiveobject;
        // Views 1 and 2 mute the wolf and eagle sounds and show their own control room. Every
        // other index restores volume 1 and hides both rooms.
        if (nextactiveobject == 1) {
            if (wolf != null) {
                // Iterates over the direct children of wolf; each child needs a WolfSound
                // component.
                foreach (Transform eagle in wolf) {
                    eagle.gameObject.GetComponent<WolfSound>().Wolf.volume = 0;
                    eagle.gameObject.GetComponent<WolfSound>().Eagle.volume = 0;
                }
            }
            ControllRoom[0].SetActive(true);
            ControllRoom[1].SetActive(false);
        } else if (nextactiveobject == 2) {
            if (wolf != null) {
                foreach (Transform eagle in wolf) {
                    eagle.gameObject.GetComponent<WolfSound>().Wolf.volume = 0;
                    eagle.gameObject.GetComponent<WolfSound>().Eagle.volume = 0;
                }
            }
            ControllRoom[1].SetActive(true);
            ControllRoom[0].SetActive(false);
        } else {
            if (wolf != null) {
                foreach (Transform eagle in wolf) {
                    eagle.gameObject.GetComponent<WolfSound>().Wolf.volume = 1;
                    eagle.gameObject.GetComponent<WolfSound>().Eagle.volume = 1;
                }
            }
            ControllRoom[1].SetActive(false);
            ControllRoom[0].SetActive(false);
        }
    }
    //---------------------------
    //	Change Camera Position End                                           	
    //---------------------------

    //---------------------------
    //	Change Engine Object Function
    //---------------------------
    public void engine1()
    {
        // This uses the same wrap-around rule as _camera, on an index of its own.
        nextactiveobject = currentActiveEngine + 1 >= engine.Length ? 0 : currentActiveEngine + 1;
        for (int i = 0; i < engine.Length; i++)
        {
            engine[i].SetActive(i == nextactiveobject);
        }
        currentActiveEngine = nextactiveobject;
    }
    //---------------------------
    //	Change Engine Object End                                             	
    //---------------------------

    //---------------------------
    //	Change Wagon Function
    //---------------------------
    public void car()
    {
        // Starting from 0, the first press gives 1 and the next gives 2, which is reset to 0. Only
        // variants 0 and 1 are ever shown, so the upper bound of 4 is never reached.
        if (WagonNumber < 4 && WagonNumber >= 0) {
            WagonNumber++;
        }
        if (WagonNumber == 2) {
            WagonNumber = 0;
        }
        // Every wagon child under each parent is hidden first, and then only the child at
        // WagonNumber is shown. Parents with fewer children end up with none visible.
        for (int i = 0; i < ParentObject.Length; i++) {
            for (int j = 0; j < ParentObject[i].childCount; j++) {
                if (ParentObject[i].GetChild(j).gameObject.activeSelf) {
                    ParentObject[i].GetChild(j).gameObject.SetActive(false);
                }
            }
            if (WagonNumber < ParentObject[i].childCount && !ParentObject[i].GetChild(WagonNumber).gameObject.activeSelf) {
                ParentObject[i].GetChild(WagonNumber).gameObject.SetActive(true);
            }
        }
    }
    //---------------------------
    //	Change Wagon Function End                                           	
    //---------------------------

    //---------------------------
    //	Safe Direction Function
    //---------------------------
    public void SafeDirection()
    {
        // Works only while a direction button has set Direction_Enabled; each press flips the
        // shared DirectionState.
        if (Global.Direction_Enabled) {
            Global.DirectionState = !Global.DirectionState;

            //-- first Stop -----
            if (Global.LastDirection) {
                foreach (Transform item in MyTrain) {
                    if(item.gameObject.name == "TrainEngine") {
                        // The engine and every listed wagon receive the same index, so their
                        // positions along the path stay in step.
                        item.gameObject.GetComponent<TrainEngine>().curPathIndex = 395;
                    }
                    if(item.gameObject.name == "Wagon_passenger_WS_01" || item.gameObject.name == "Wagon_passenger_WS_02") {
                        item.gameObject.GetComponent<Wagon_1>().curPathIndex = 395;
                    }
                    if(item.gameObject.name == "Wagon_passenger_WS_03" || item.gameObject.name == "Wagon_passenger_WS_04") {
                        item.gameObject.GetComponent<Wagon_2>().curPathIndex = 395;
                    }
                    if(item.gameObject.name == "Wagon_passenger_WS_05") {
                        item.gameObject.GetComponent<Wagon_3>().curPathIndex = 395;
                    }
                }
            }
            //-- second Stop -----
            if (Global.thirdDirection) {
                foreach (Transform item in MyTrain) {
                    if (item.gameObject.name == "TrainEngine") {
                        item.gameObject.GetComponent<TrainEngine>().tempPathIndex2 = 0;
                    }
                    if (item.gameObject.name == "Wagon_passenger_WS_01" || item.gameObject.name == "Wagon_passenger_WS_02") {
                        item.gameObject.GetComponent<Wagon_1>().tempPathIndex2 = 0;
                    }
                    if (item.gameObject.name == "Wagon_passenger_WS_03" || item.gameObject.name == "Wagon_passenger_WS_04") {
                        item.gameObject.GetComponent<Wagon_2>().tempPathIndex2 = 0;
                    }
                    if (item.gameObject.name == "Wagon_passenger_WS_05") {
                        item.gameObject.GetComponent<Wagon_3>().tempPathIndex2 = 0;
                    }
                }
            }
            //-- third Stop -----
            if (Global.FourthDirection) {
                foreach (Transform item in MyTrain) {
                    if (item.gameObject.name == "TrainEngine") {
                        item.gameObject.GetComponent<TrainEngine>().tempPathIndex3 = 0;
                    }
                    if (item.gameObject.name == "Wagon_passenger_WS_01" || item.gameObject.name == "Wagon_passenger_WS_02") {
                        item.gameObject.GetComponent<Wagon_1>().tempPathIndex3 = 0;
                    }
                    if (item.gameObject.name == "Wagon_passenger_WS_03" || item.gameObject.name == "Wagon_passenger_WS_04") {
                        item.gameObject.GetComponent<Wagon_2>().tempPathIndex3 = 0;
                    }
                    if (item.gameObject.name == "Wagon_passenger_WS_05") {
                        item.gameObject.GetComponent<Wagon_3>().tempPathIndex3 = 0;
                    }
                }
            }
            //-- forth Stop -----
            if (Global.FiveDirection) {
                foreach (Transform item in MyTrain) {
                    if (item.gameObject.name == "TrainEngine") {
                        item.gameObject.GetComponent<TrainEngine>().tempPathIndex4 = 0;
                    }
                    if (item.gameObject.name == "Wagon_passenger_WS_01" || item.gameObject.name == "Wagon_passenger_WS_02") {
                        item.gameObject.GetComponent<Wagon_1>().tempPathIndex4 = 0;
                    }
                    if (item.gameObject.name == "Wagon_passenger_WS_03" || item.gameObject.name == "Wagon_passenger_WS_04") {
                        item.gameObject.GetComponent<Wagon_2>().tempPathIndex4 = 0;
                    }
                    if (item.gameObject.name == "Wagon_passenger_WS_05") {
                        item.gameObject.GetComponent<Wagon_3>().tempPathIndex4 = 0;
                    }
                }
            }
        }
    }
    //---------------------------
    //	Safe Direction Function End                                          	
    //---------------------------

    //---------------------------
    //	Direction Release Function
    //---------------------------
    public void SafeDirectionRealse()
    {
        // Disables further direction toggling, then hides only the first active button, checking
        // 1, 2 and 3 in that order.
        Global.Direction_Enabled = false;
        if (Direction_btn_1.gameObject.activeSelf) {
            Direction_btn_1.gameObject.SetActive(false);
        } else if (Direction_btn_2.gameObject.activeSelf) {
            Direction_btn_2.gameObject.SetActive(false);
        } else if (Direction_btn_3.gameObject.activeSelf) {
            Direction_btn_3.gameObject.SetActive(false);
        }
    }
    //---------------------------
    //	Direction Release Function End                                   	
    //---------------------------

    //---------------------------
    //	Break cLick Function
    //---------------------------
    public void BrakeEvent()
    {
        // The sprite follows the new state; Update also forces the brake off while gearLevel is 0.
        Global.BrakeState = !Global.BrakeState;
        if (Global.BrakeState) {
            brake_btn.sprite = brakeOn;
        } else {
            brake_btn.sprite = brakeOff;
        }
    }
    //---------------------------
    //	Break cLick Function End                                             	
    //---------------------------

    //---------------------------
    //	Whistle Function
    //---------------------------
    public void WhistleButton()
    {
        // Plays the clip only while the cooldown is clear, so repeated presses inside the 3-second
        // window are silent.
        if (WhistleLimit) {
            Horn.PlayOneShot(HornSound);
        }
    }

    public void WhistleRealse()
    {
        // Starts the cooldown that Update counts down.
        WhistleLimit = false;
    }
    //---------------------------
    //	Whistle Function End                                                 	
    //---------------------------

    //---------------------------
    //	Day Function
    //---------------------------
    private string Dayname = "Night";
    /// <summary>
    /// Dayname holds the mode that the next press switches to. It starts as "Night", so the first
    /// press sets the night sky, turns the AI direction light on and the environment light off. The
    /// next press sets the sunny sky and also clears snow, weather audio and thunder.
    /// </summary>
    public void DayButton()
    {
        switch (Dayname)
        {
        case "Sunny":
            Snow_1.SetActive(false);
            Snow_2.SetActive(false);
            Snow_3.SetActive(false);
            // Weather audio lives on camera 0, so turning the weather off on return to day also
            // disables it here.
            camera[0].GetComponent<AudioSource>().enabled = false;
            RenderSettings.skybox = SunnySky;
            EnvironmentLight.SetActive(true);
            if (AIDirectionLight != null) {
                AIDirectionLight.SetActive(false);
            }
            Dayname = "Night";
            if (Thunders != null) {
                Thunders.SetActive(false);
            }
            break;
        case "Night":
            RenderSettings.skybox = NightSky;
            if (AIDirectionLight != null) {
                AIDirectionLight.SetActive(true);
            }
            EnvironmentLight.SetActive(false);
            Dayname = "Sunny";
            break;
        default:
            break;
        }
    }
    //---------------------------
    //	Day Function End                                                     	
    //---------------------------

    //---------------------------
    //	Light Button
    //---------------------------
    public void FrontLight()
    {
        if (!TrainLight.activeSelf) {
            TrainLight.SetActive(true);
        } else {
            TrainLight.SetActive(false);
        }
    }
    //---------------------------
    //	Light Button End Function
    //---------------------------

    //---------------------------
    //	Weather Button
    //---------------------------
    public void WeatherButton()
    {
        // weather_num cycles through 1, 2, 1, 2: odd presses start snow, thunder and camera 0
        // audio, and even presses stop them.
        weather_num++;
        if (weather_num == 1) {
            Snow_1.SetActive(true);
            Snow_2.SetActive(true);
            Snow_3.SetActive(true);
            EnvironmentLight.SetActive(false);
            camera[0].GetComponent<AudioSource>().enabled = true;
            if (Thunders != null) {
                Thunders.SetActive(true);
            }
            // The snow sky replaces only a non-night sky, so a night sky set by DayButton stays.
            if (RenderSettings.skybox != NightSky) {
                RenderSettings.skybox = SnowSky;
            }
        } else if (weather_num == 2) {
            Snow_1.SetActive(false);
            Snow_2.SetActive(false);
            Snow_3.SetActive(false);
            camera[0].GetComponent<AudioSource>().enabled = false;
            if (Thunders != null) {
                Thunders.SetActive(false);
            }
            // The sunny sky and environment light return only if the snow sky is still showing, so
            // night remains night.
            if (RenderSettings.skybox == SnowSky) {
                EnvironmentLight.SetActive(true);
                RenderSettings.skybox = SunnySky;
            }
        }
        // Returning to 0 makes the next press act as the first again.
        if (weather_num == 2) {
            weather_num = 0;
        }
    }
    //---------------------------
    //	Weather Button End Function
    //---------------------------

    //---------------------------
    //	Camera Change Function
    //---------------------------
    private void CameraChangeFunction(bool flag)
    {
        // True shows camera 1 with control room 0, and false restores camera 0. Camera 2 is not
        // touched.
        if (flag) {
            camera[0].SetActive(false);
            camera[1].SetActive(true);
            ControllRoom[0].SetActive(true);
        }
        if (!flag) {
            camera[0].SetActive(true);
            camera[1].SetActive(false);
            ControllRoom[0].SetActive(false);
        }
    }
    //---------------------------
    //	Camera Change Function End
    //---------------------------

    //---------------------------
    //	Pause Function
    //---------------------------
    public void Pause()
    {
        if (admob != null) {
			admob.GetComponent<AdmobAdTest>().ShowMyInterstitial ();
		}
        // A timeScale of 0 also makes Time.deltaTime 0 and stalls WaitForSeconds, so movement and
        // the end-screen coroutines wait while paused.
        Time.timeScale = 0;
        // Only cameras 0 and 2 are checked for audio; camera 2 must exist or this lookup throws.
        if (camera[0].GetComponent<AudioSource>() != null) {
            camera[0].GetComponent<AudioSource>().volume = 0;
        }
        if (camera[2].GetComponent<AudioSource>() != null) {
            camera[2].GetComponent<AudioSource>().volume = 0;
        }
        // Horn, camera and train audio are silenced separately because each has its own source.
        Horn.volume = 0;
        PauseMenu.SetActive(true);
        trainSound.GetComponent<AudioSource>().mute = true;
    }
    public void Resume()
    {
        if (admob != null) {
			admob.GetComponent<AdmobAdTest>().ShowMyInterstitial ();
		}
        // Volumes are restored to a fixed 1, not to the values they had before the pause.
        Time.timeScale = 1;
        if (camera[0].GetComponent<AudioSource>() != null) {
            camera[0].GetComponent<AudioSource>().volume = 1;
        }
        if (camera[2].GetComponent<AudioSource>() != null) {
            camera[2].GetComponent<AudioSource>().volume = 1;
        }
        Horn.volume = 1;
        PauseMenu.SetActive(false);
        trainSound.GetComponent<AudioSource>().mute = false;
    }
    public void Menu()
    {
        // timeScale is global and persists across scene loads, so it is reset before leaving a
        // paused game.
        Time.timeScale = 1;
        Application.LoadLevel("MainMenu");
    }
    public void Replay()
    {
        Time.timeScale = 1;
        // Level indexes 0 to 4 map to scenes Level1 to Level5; any other index loads nothing.
        switch (Global.levelnumber) {
        case 0:
            Application.LoadLevel("Level1");
            break;

        case 1:
            Application.LoadLevel("Level2");
            break;

        case 2:
            Application.LoadLevel("Level3");
            break;

        case 3:
            Application.LoadLevel("Level4");
            break;

        case 4:
            Application.LoadLevel("Level5");
            break;
        }
    }
    //---------------------------
    //	Pause Function End
    //---------------------------

    //---------------------------
    //	Game Function
    //---------------------------
    IEnumerator GameFailed()
    {
        
        // Waits 10 seconds of scaled time before showing the failure screen.
        yield return new WaitForSeconds(10);
        
        GameFailedScreen.SetActive(true);
        TrainRunSound.GetComponent<AudioSource>().volume = 0;
        // Either of these two components may hold the crash sound; whichever is present has its
        // clip cleared so no crash plays under the end screen.
        if(TrainRunSound.GetComponent<VehicleFollowing>() != null) {
            TrainRunSound.GetComponent<VehicleFollowing>().TrainCrashSound.clip = null;
        }
        if(TrainRunSound.GetComponent<TrainEngine>() != null) {
            TrainRunSound.GetComponent<TrainEngine>().TrainCrashSound.clip = null;
        }
        if (SnowWindy != null) {
            SnowWindy.GetComponent<AudioSource>().volume = 0;
        }
        
    }
    IEnumerator GameSuccess()
    {
       
        // Waits 20 seconds of scaled time before showing the success screen, after the arrival has
        // played out.
        yield return new WaitForSeconds(20);


        GameSucessScreen.SetActive(true);
        TrainRunSound.GetComponent<AudioSource>().volume = 0;
        if(TrainRunSound.GetComponent<VehicleFollowing>() != null) {
            TrainRunSound.GetComponent<VehicleFollowing>().TrainCrashSound.clip = null;
        }
        if(TrainRunSound.GetComponent<TrainEngine>() != null) {
            TrainRunSound.GetComponent<TrainEngine>().TrainCrashSound.clip = null;
        }
        if (SnowWindy != null) {
            SnowWindy.GetComponent<AudioSource>().volume = 0;
        }
        
    }
    //this for crashed train
    private void CrashedEffectScreen(bool flag)
    {
        // Hides the HUD and both control rooms, then returns to camera 0 if another view is
        // active. Cameras 1 and 2 must both exist.
        if (flag) {
            if (Uipanel != null) {
                Uipanel.SetActive(false);
            }
            if (ControllRoom != null) {
                if (ControllRoom[0].activeSelf || ControllRoom[1].activeSelf) {
                    ControllRoom[0].SetActive(false);
                    ControllRoom[1].SetActive(false);
                }
            }
            if (!camera[0].activeSelf) {
                camera[1].SetActive(false);
                camera[2].SetActive(false);
                camera[0].SetActive(true);
            }
        }
    }

    //this effect for train reach on station and complete route
    private void TrainCompleteEffectScreen(bool Success_flag)
    {
        // Uses the same steps as CrashedEffectScreen.
        if (Success_flag) {
            if (Uipanel != null) {
                Uipanel.SetActive(false);
            }
            if (ControllRoom != null) {
                if (ControllRoom[0].activeSelf || ControllRoom[1].activeSelf) {
                    ControllRoom[0].SetActive(false);
                    ControllRoom[1].SetActive(false);
                }
            }
            if (!camera[0].activeSelf) {
                camera[1].SetActive(false);
                camera[2].SetActive(false);
                camera[0].SetActive(true);
            }
        }
    }
    //---------------------------
    //	Game Function End
    //---------------------------

    public static void LevelFailed()
    {
        // Only sets the shared state; an active CanvasScript reacts to it in Update.
        Global.gamestate = Global.GameState.Failed;
    }

    public static void LevelClear()
    {
        // levelnumber advances at once, so on the success screen it already names the next level.
        // Example: clearing index 1 gives 2, and the stored maximum rises only if it was below 2.
        Global.gamestate = Global.GameState.Complete;
        Global.levelnumber += 1;
        if (GlobalScript.getMaxLevel() < Global.levelnumber) {
            GlobalScript.setMaxLevel(Global.levelnumber);
        }
        GlobalScript.setLevelNo(Global.levelnumber);
    }

    public void ClearReplay()
    {
        // Undoes the increment from LevelClear to reload the level just cleared. Example: 2
        // becomes 1, which loads Level2.
        Global.levelnumber -= 1;
        switch (Global.levelnumber) {
        case 0:
            Application.LoadLevel("Level1");
            break;

        case 1:
            Application.LoadLevel("Level2");
            break;

        case 2:
            Application.LoadLevel("Level3");
            break;

        case 3:
            Application.LoadLevel("Level4");
            break;

        case 4:
            Application.LoadLevel("Level5");
            break;
        }
    }

    public void next()
    {
        // Expects the value already advanced by LevelClear; for example, 1 loads Level2. Index 0
        // and values above 4 load nothing, and each assignment keeps the same value.
        switch (Global.levelnumber) {
        case 1:
            Application.LoadLevel("Level2");
            Global.levelnumber = 1;
            break;

        case 2:
            Application.LoadLevel("Level3");
            Global.levelnumber = 2;
            break;

        case 3:
            Application.LoadLevel("Level4");
            Global.levelnumber = 3;
            break;

        case 4:
            Application.LoadLevel("Level5");
            Global.levelnumber = 4;
            break;
        }
    }
    IEnumerator ShowAdmobDelay ()
    {
        // A short delay before the first interstitial; admob was already checked for null in
        // Start.
        yield return new WaitForSeconds (0.05f); 
        admob.GetComponent<AdmobAdTest>().ShowMyInterstitial();
    }
}
