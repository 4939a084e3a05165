/*
 * Each test builds only the objects that one part of the game reads, then moves simulated time
 * with Run or Until. It then checks positions, active flags, statics of Global and TrainEngine,
 * and the lines the scripts printed. A timed event is pinned by a pair of runs: one that ends just
 * before the expected moment asserts the old state, and a short one after it asserts the new
 * state, so 2.9 s then 0.2 s pins an event at 3 s. A load with no builder still changes
 * Application.loadedLevelName, which is all several tests check.
 */
using System;
using System.IO;
using System.Linq;
using TrainSimulation;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game, started as the host starts it.
public class JobTests : GameTest {
	/// <summary>
	/// Active flags of a parent's children, in child order.
	/// </summary>
	static bool[] Shown(Transform parent) => parent.Cast<Transform>().Select(t => t.gameObject.activeSelf).ToArray();

	/// <summary>
	/// Preload asks for each ad once and loads MainMenu between 0.9 and 1.1 s; the
	/// LeadboltController object outlives that load, and the Preload object does not. A
	/// failed-module message sent to it requests the display ad again, making the count 2.
	/// </summary>
	[Fact]
	public void Job01_PreloadRequestsTheAdsKeepsTheControllerAndLoadsTheMenu() {
		SceneManager.builders["Preload"] = () => {
			Obj("LeadboltController").AddComponent<LeadBoltManager>();
			Add<Preload>("Preload");
		};
		Application.LoadLevel("Preload");
		Run(0.9f);
		Assert.Equal(1, Printed("load audio ad"));
		Assert.Equal(1, Printed("start tracking session"));
		Assert.Equal(1, Printed("load display ad"));
		Assert.Equal("Preload", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Preload"));
		GameObject.Find("LeadboltController").SendMessage("onModuleFailedEvent", null, SendMessageOptions.DontRequireReceiver);
		Assert.Equal(2, Printed("load display ad"));
	}

	/// <summary>
	/// sound turns off the sound flag, pauses the listener and swaps the sprite. After 1 s the menu
	/// shows the banner and one interstitial, and exit shows the panel with a second interstitial.
	/// yes sets Host.quit, which is reset here so it does not carry into the rest of the test. play
	/// hides the banner and loads SelectLevel about 1 s later; until then loadedLevelName is null,
	/// because this test loaded no scene.
	/// </summary>
	[Fact]
	public void Job02_MainMenuButtons() {
		var admob = Add<AdmobAdTest>("Admob");
		var menu = Add<MainMenu>("MainMenu");
		(menu.sound_btn, menu.soundON, menu.soundOff) = (Add<Image>("sound"), new Sprite(), new Sprite());
		menu.exitPanel = Obj("ExitPanel");
		Run(0.1f);
		Assert.Same(menu.soundON, menu.sound_btn.sprite);
		menu.sound();
		Run(0.1f);
		Assert.False(Global.SoundState);
		Assert.True(AudioListener.pause);
		Assert.Same(menu.soundOff, menu.sound_btn.sprite);
		Run(1);
		Assert.True(admob.bannerShown);
		Assert.Equal(1, Printed("show interstitial"));

		menu.more();
		menu.rate();
		Assert.Equal(1, Printed("[open] https://play.google.com/store/apps/developer?id="));
		Assert.Equal(1, Printed("[open] https://play.google.com/store/apps/details?id="));
		menu.exit();
		Assert.True(menu.exitPanel.activeSelf);
		Assert.Equal(2, Printed("show interstitial"));
		menu.no();
		Assert.False(menu.exitPanel.activeSelf);
		menu.yes();
		Assert.True(Host.quit);
		Host.quit = false;

		menu.play();
		Assert.False(admob.bannerShown);
		Run(0.9f);
		Assert.Null(Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	/// <summary>
	/// The corners are (0,0,20), (20,0,20), (20,0,0) and (0,0,0), and the train starts at z = -5.
	/// next is the corner expected next. A lap counts when the train comes within 2 units of the
	/// last corner, after which next wraps to 0, so the corners have to be met in order.
	/// </summary>
	[Fact]
	public void Job03_MenuTrainLoopsItsPathAndSoundsTheHornEvery40Seconds() {
		Vector3[] corners = { Z(20), Z(20, 20), Z(0, 20), Z(0) };
		var train = Add<MainMenuSimulation>("MenuTrain", Z(-5));
		(train.path, train.horn, train.horn_sound) = (Route<Path1>(corners), new AudioClip { name = "horn" }, train.gameObject.AddComponent<AudioSource>());
		int next = 0, laps = 0;
		for (int frame = 0; frame < 45 * 60; frame++) {
			Host.Step();
			if (Vector3.Distance(train.transform.position, corners[next]) < 2) (next, laps) = ((next + 1) % 4, laps + (next == 3 ? 1 : 0));
		}
		Assert.True(laps >= 2);
		Assert.Equal(1, Printed("MenuTrain plays horn once"));
		Run(36);
		Assert.Equal(2, Printed("MenuTrain plays horn once"));
	}

	/// <summary>
	/// With MaxLevel 2, levels 1 to 3 are unlocked and levels 4 and 5 locked. Level3 hides the
	/// panel, sets levelnumber to 2, one below the level, and loads Level3 within 0.1 s.
	/// </summary>
	[Fact]
	public void Job04_LevelSelectShowsTheUnlockedLevelsAndLoadsTheChosenOne() {
		GlobalScript.setMaxLevel(2);
		SelectLevelManager select = null;
		SceneManager.builders["SelectLevel"] = () => {
			select = Add<SelectLevelManager>("SelectLevel");
			(select.UnLock, select.Lock, select.panel) = (Obj("UnLock").transform, Obj("Lock").transform, Obj("Panel"));
			foreach (var i in Enumerable.Range(1, 5)) (Obj("U" + i).transform.parent, Obj("L" + i).transform.parent) = (select.UnLock, select.Lock);
		};
		Application.LoadLevel("SelectLevel");
		Run(0.1f);
		Assert.Equal(new[] { true, true, true, false, false }, Shown(select.UnLock));
		Assert.Equal(new[] { false, false, false, true, true }, Shown(select.Lock));

		select.Level3();
		Assert.False(select.panel.activeSelf);
		Assert.Equal(2, Global.levelnumber);
		Run(0.1f);
		Assert.Equal("Level3", Application.loadedLevelName);

		// The builder runs again and assigns select anew, so Back is pressed on the new manager;
		// MainMenu follows about 1 s later.
		Application.LoadLevel("SelectLevel");
		select.Back();
		Run(0.9f);
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	/// <summary>
	/// levelnumber 5 loads Level5 between 2.9 and 3.1 s. With levelnumber 0, a second
	/// LoadingManager prints no scene load in 4 s, so the output keeps only the one [scene] line
	/// from Level5.
	/// </summary>
	[Fact]
	public void Job05_LoadingScreenLoadsTheLevelOfItsNumberAfterThreeSeconds() {
		Global.levelnumber = 5;
		Add<LoadingManager>("Loading");
		Run(2.9f);
		Assert.Null(Application.loadedLevelName);
		Run(0.2f);
		Assert.Equal("Level5", Application.loadedLevelName);
		Global.levelnumber = 0;
		Add<LoadingManager>("Loading");
		Run(4);
		Assert.Equal(1, Printed("[scene]"));
	}

	/// <summary>
	/// The route goes up z to (0,0,4) and then along +x at z = 6. Once x passes 3 the train has to
	/// be on that stretch, with z from 4 to 8, and facing within about 37 degrees of +x, since the
	/// forward vector has length 1 and cos 37° ≈ 0.8. The brake flag zeroes the slider within 0.1
	/// s; the train then slows to gear 0 and holds its place.
	/// </summary>
	[Fact]
	public void Job06_TheTrainFollowsItsPathOnTheSliderAndTheBrakeStopsIt() {
		Train(Z(2), Z(4), Z(6, 2), Z(6, 4), Z(6, 6), Z(6, 8), Z(6, 10), Z(6, 12), Z(6, 14));
		Run(1);
		Assert.Equal(Vector3.zero, engine.transform.position);
		slider.value = 0.99f;
		Until(() => engine.transform.position.x > 3, 60);
		Assert.InRange(engine.transform.position.z, 4, 8);
		Assert.True(Vector3.Dot(engine.transform.forward, new Vector3(1, 0, 0)) > 0.8f);

		Global.BrakeState = true;
		Run(0.1f);
		Assert.Equal(0, slider.value);
		Until(() => TrainEngine.gearLevel == 0, 60);
		var rest = engine.transform.position;
		Run(2);
		Assert.Equal(rest, engine.transform.position);
	}

	/// <summary>
	/// The main line runs straight up z. The TurnPath branch leaves it at (1,0,8) and ends at
	/// (15,0,22), and from point 396 on, Path1 runs up x = 15 from z = 24. The junction and the
	/// Level3First switch at z = 6 enable the direction button, and a press sets DirectionState,
	/// which takes the engine and all wagons onto the branch.
	/// </summary>
	[Fact]
	public void Job07_ASwitchPressedAtAJunctionTurnsTheTrainOntoTheBranch() {
		// Path1 goes on from point 395, past the branch's end, where the LastDirection press puts the train.
		Train(Enumerable.Range(1, 420).Select(i => i <= 395 ? Z(2 * i) : Z(24 + 2 * (i - 396), 15)).ToArray());
		engine.path_1 = Route<TurnPath>(Z(8, 1), Z(10, 3), Z(12, 5), Z(14, 7), Z(16, 9), Z(18, 11), Z(20, 13), Z(22, 15));
		var wagons = Wagons();
		var hud = Hud();
		Sphere("Junction", Z(6), 1, true, "Turn");
		Sphere("Switch", Z(6), 1, true, "Level3First");
		Run(1);
		slider.value = 0.99f;
		Until(() => Global.Direction_Enabled, 60);
		Assert.True(hud.Direction_btn_1.gameObject.activeSelf);
		hud.SafeDirection();
		Assert.True(Global.DirectionState);
		// The release clears Direction_Enabled and hides the button, yet the next press still sets
		// DirectionState.
		hud.SafeDirectionRealse();
		Assert.False(Global.Direction_Enabled);
		Assert.False(hud.Direction_btn_1.gameObject.activeSelf);
		hud.SafeDirection();
		Assert.True(Global.DirectionState);
		Until(() => wagons.Item3.transform.position.x > 1, 120);
		Assert.True(engine.transform.position.x > 5);
		Assert.True(wagons.Item1.transform.position.x > 3);

		// Released before the next junction. The Back trigger sits on the branch point (13,0,20)
		// and is tagged LastDirection, so the press leaves DirectionState false and every car must
		// pass index 397, on the x = 15 stretch.
		hud.SafeDirectionRealse();
		Sphere("Junction", Z(20, 13), 1, true, "Turn");
		Sphere("Back", Z(20, 13), 1, true, "LastDirection");
		Until(() => Global.Direction_Enabled, 60);
		hud.SafeDirection();
		Assert.False(Global.DirectionState);
		Until(() => new[] { engine.curPathIndex, wagons.Item1.curPathIndex, wagons.Item2.curPathIndex, wagons.Item3.curPathIndex }.All(index => index > 397), 60);
	}

	/// <summary>
	/// The first wagon, put 5 units behind the engine, is pulled back to 4, to 3 decimals, within
	/// 2.1 s. After 20 s of throttle each wagon's gearLevel equals the engine's to 3 decimals. Past
	/// index 12 of path_2, neighbours are 3.5 to 4.5 apart. After Crashed, the first wagon gains
	/// 0.08 to 0.12 on the second over 10 s.
	/// </summary>
	[Fact]
	public void Job08_WagonsTakeTheEnginesGearKeepTheirGapAndTheFirstDriftsAfterACrash() {
		// A Path1 of 10 points and a longer path_2 that the Third junction turns the train onto.
		Train(Enumerable.Range(1, 10).Select(i => Z(2 * i)).ToArray());
		var (first, second, third) = Wagons();
		engine.path_2 = first.path_2 = second.path_2 = third.path_2 = Route<TurnPath_2>();
		engine.direction_btn_2 = Add<Image>("Direction2");
		Sphere("Junction", Z(2), 1, true, "Third");
		Run(1);
		first.transform.position = Z(-5);
		Run(2.1f);
		Assert.Equal(4, Vector3.Distance(first.transform.position, engine.transform.position), 3);
		slider.value = 0.99f;
		Run(20);
		foreach (var (gear, car, start) in new[] { (first.gearLevel, first.transform, -4), (second.gearLevel, second.transform, -8), (third.gearLevel, third.transform, -12) }) {
			Assert.Equal(TrainEngine.gearLevel, gear, 3);
			Assert.True(car.position.z > start + 1);
		}
		Until(() => new[] { first.tempPathIndex2, second.tempPathIndex2, third.tempPathIndex2 }.All(index => index > 12), 60);
		foreach (var (car, front) in new[] { (first.transform, engine.transform), (second.transform, first.transform), (third.transform, second.transform) })
			Assert.InRange(Vector3.Distance(car.position, front.position), 3.5f, 4.5f);
		Global.Crashed = true;
		Run(0.1f);
		float ahead = first.transform.position.z - second.transform.position.z;
		Run(10);
		Assert.InRange(first.transform.position.z - second.transform.position.z - ahead, 0.08f, 0.12f);
	}

	/// <summary>
	/// Station triggers are at z = 8, 20 and 32, the last tagged VLADI. At station 1, six
	/// passengers appear 2.1 s after gear reaches 0 and are gone within 20 s. At station 2, the
	/// three waiting passengers board and their walker objects are deactivated. Station 3 completes
	/// the level 5 s after it is reached and saves MaxLevel 1.
	/// </summary>
	[Fact]
	public void Job09_StationsLetPassengersOffAndOnAndTheThirdEndsTheLevel() {
		Train();
		var prefabs = Obj("Prefabs");
		prefabs.SetActive(false);
		var leaving = Sphere("Passenger", Vector3.zero, 0.2f, false, "Passenger", prefabs.transform);
		leaving.AddComponent<DownPassengerMovement>();
		var off = Add<DownPassengers>("DownPassengers");
		off.Passengers = Enumerable.Repeat(leaving, 6).ToArray();
		off.DownPositions = Enumerable.Range(0, 6).Select(i => {
			// Doors at x = 1 and z = -1.25 to 1.25 on the engine, the first child of MyTrain, all
			// facing +x.
			var door = Obj("Door", Z(-1.25f + 0.5f * i, 1), myTrain.GetChild(0));
			door.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
			return door.transform;
		}).ToArray();
		foreach (var (z, tag) in new[] { (8f, "KHAVA"), (20f, "KHAVA"), (32f, "VLADI") }) {
			Sphere(tag, Z(z), 3, true, tag);
			Sphere("WholeStop", Z(z), 0.5f, true, "WholeStop");
		}
		Sphere("StationIn", Z(6.5f, 4.5f), 3.3f, true, "StationIn");
		var waiting = Obj("Passengers").transform;
		CubeShootMissile Waiting(Vector3 at, Transform parent = null) {
			var man = Sphere("Waiting", at, 0.3f, false, parent: parent);
			man.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
			man.AddComponent<Animation>();
			var walker = man.AddComponent<CubeShootMissile>();
			(walker.TargetTag, walker.Rayposition) = (new[] { "Train" }, man);
			return walker;
		}
		// At x = -2.3 and z = 18.5 to 19.5, just before station 2 at z = 20, all under Passengers.
		var boarding = Enumerable.Range(0, 3).Select(i => Waiting(Z(18.5f + 0.5f * i, -2.3f), waiting)).ToArray();
		// Out of the raycast's 20 units, but within AimDirection's 15 degrees of the stopped train.
		var far = Waiting(Z(20, -25)).transform;
		Run(1);
		slider.value = 0.99f;
		Until(() => Global._state == Global.StationState.Reached, 60);
		Assert.Equal(1, Global.StationNumber);
		slider.value = 0;
		Until(() => TrainEngine.gearLevel == 0, 30);
		Run(2.1f);
		Assert.Equal(6, GameObject.FindGameObjectsWithTag("Passenger").Length);
		Until(() => GameObject.FindGameObjectsWithTag("Passenger").Length == 0, 20);

		slider.value = 0.99f;
		// The state has to return to Unreached after station 1 before StationNumber can reach 2.
		Until(() => Global._state == Global.StationState.Unreached, 60);
		Until(() => Global.StationNumber == 2, 60);
		slider.value = 0;
		Until(() => Global.Passenger_Number_2 == 3, 40);
		Assert.All(boarding, walker => Assert.False(walker.gameObject.activeSelf));
		// far started at x = -25, so a value past -24.9 means it moved towards the track.
		Assert.True(far.position.x > -24.9f, "x " + far.position.x);

		slider.value = 0.99f;
		Until(() => Global.StationNumber == 3, 60);
		Run(4.9f);
		Assert.Equal(Global.GameState.Starting, Global.gamestate);
		Run(0.2f);
		Assert.Equal(Global.GameState.Complete, Global.gamestate);
		Assert.Equal(1, GlobalScript.getMaxLevel());
	}

	/// <summary>
	/// The greeting appears between 4.9 and 5.5 s, half faded at 5.5 s, and is cleared by 10.5 s;
	/// by 12.1 s the control panel is on and the message camera off. With UIHide and 2 aboard, the
	/// number of waiting children, the panel hides within 0.1 s. The boarding message shows by 2.6
	/// s and is gone, with the panel back, by 12.6 s. At station 3, 0 passengers give the retry
	/// text and 1 gives the arrival text.
	/// </summary>
	[Fact]
	public void Job10_MessagesGreetTheDriverAnnounceBoardingAndTheLastStation() {
		var gui = Add<GUITextManager>("GUITextManager");
		(gui._text, gui.Passenger_text, gui.Passenger_text_2) = (Add<GUIText>("Message"), Add<GUIText>("Greeting"), Add<GUIText>("Boarding"));
		(gui.camera_screen, gui.UIControlPanel, gui.passengers) = (Obj("MessageCamera"), Obj("Panel"), Obj("Passengers").transform);
		gui.UIControlPanel.SetActive(false);
		foreach (var man in Objs("Waiting", 2)) man.transform.parent = gui.passengers;
		Run(4.9f);
		Assert.Equal("", gui.Passenger_text.text);
		Run(0.6f);
		Assert.Equal("Let`s GO!", gui.Passenger_text.text);
		Assert.InRange(gui.Passenger_text.color.a, 0.3f, 0.7f);
		Run(5);
		Assert.Equal("", gui.Passenger_text.text);
		Run(1.6f);
		Assert.True(gui.UIControlPanel.activeSelf);
		Assert.False(gui.camera_screen.activeSelf);

		(Global.UIHide, Global.Passenger_Number_2) = (true, 2);
		Run(0.1f);
		Assert.False(gui.UIControlPanel.activeSelf);
		Run(2.5f);
		Assert.Equal("Let`s GO!", gui.Passenger_text_2.text);
		Run(10);
		Assert.Equal("", gui.Passenger_text_2.text);
		Assert.True(gui.UIControlPanel.activeSelf);

		(Global.UIHide, Global.StationNumber, Global.Passenger_Number_2) = (false, 3, 0);
		Run(0.1f);
		Assert.Equal("No Passengers! Retry!", gui._text.text);
		Global.Passenger_Number_2 = 1;
		Run(0.1f);
		Assert.Equal("You`re reached at last station!", gui._text.text);
	}

	/// <summary>
	/// An Enemy-tagged train at z = 14 faces -z and moves at speed 2. The collision fails the
	/// level. It sets Crashed, shows the explosion and the fire, and hides the HUD panel. It also
	/// plays the crash sound once and makes the wagon's Rigidbody non-kinematic; half a second
	/// later, engine and wagon are both above y = 0.4.
	/// </summary>
	[Fact]
	public void Job11_HittingAnEnemyFailsTheLevelAndThrowsTheCarsUp() {
		Train();
		var car = Add<Rigidbody>("Wagon", Z(-4), myTrain);
		car.isKinematic = true;
		engine.MyTrain = myTrain;
		(engine.Explosion, engine.FireExplosion) = (Obj("Explosion"), Obj("Fire"));
		engine.Explosion.SetActive(false);
		engine.FireExplosion.SetActive(false);
		var hud = Hud();
		var enemy = Sphere("AITrain", Z(14), 1.5f, false, "Enemy");
		enemy.transform.rotation = Quaternion.LookRotation(Z(-1));
		enemy.AddComponent<hoMove>().speed = 2;
		Run(1);
		slider.value = 0.99f;
		Until(() => Global.gamestate == Global.GameState.Failed, 30);
		Assert.True(Global.Crashed);
		Assert.True(engine.Explosion.activeSelf && engine.FireExplosion.activeSelf);
		Assert.False(hud.Uipanel.activeSelf);
		Assert.Equal(1, Printed("TrainEngine plays crash"));
		Assert.False(car.isKinematic);
		Run(0.5f);
		Assert.True(car.transform.position.y > 0.4f && engine.transform.position.y > 0.4f);
	}

	/// <summary>
	/// LevelFailed shows the failed screen 10 s later and silences the run sound. LevelClear saves
	/// 1 as both level number and max level and shows the success screen 20 s later. The buttons
	/// load at once. Replay with levelnumber 2 gives Level3, one above, as Job04's Level3 gives
	/// levelnumber 2. Menu also puts timeScale back to 1.
	/// </summary>
	[Fact]
	public void Job12_OutcomeScreensProgressAndSceneButtons() {
		Train();
		var hud = Hud();
		Run(0.1f);
		CanvasScript.LevelFailed();
		Run(9.9f);
		Assert.False(hud.GameFailedScreen.activeSelf);
		Run(0.2f);
		Assert.True(hud.GameFailedScreen.activeSelf);
		Assert.Equal(0, engine.TrainSound_out.volume);

		CanvasScript.LevelClear();
		Assert.Equal(Global.GameState.Complete, Global.gamestate);
		Assert.Equal(1, Global.levelnumber);
		Assert.Equal(1, GlobalScript.getMaxLevel());
		Assert.Equal(1, GlobalScript.getLevelNo());
		Run(19.9f);
		Assert.False(hud.GameSucessScreen.activeSelf);
		Run(0.2f);
		Assert.True(hud.GameSucessScreen.activeSelf);

		hud.next();
		Assert.Equal("Level2", Application.loadedLevelName);
		hud.ClearReplay();
		Assert.Equal("Level1", Application.loadedLevelName);
		Global.levelnumber = 2;
		hud.Replay();
		Assert.Equal("Level3", Application.loadedLevelName);
		Time.timeScale = 0;
		hud.Menu();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	/// <summary>
	/// _camera steps through the three cameras. The second view turns on control room 1 and mutes
	/// both wildlife sources; two more presses return to camera 0 with both sources at volume 1,
	/// summing to 2. engine1 and car each show their second skin, and a press, release and press of
	/// the whistle plays the horn only once.
	/// </summary>
	[Fact]
	public void Job13_HudControls() {
		Train();
		var hud = Hud();
		var wild = hud.wolf.GetChild(0).GetComponent<WolfSound>();
		bool[] Active(GameObject[] objects) => objects.Select(g => g.activeSelf).ToArray();
		Run(0.1f);
		hud._camera();
		Assert.Equal(new[] { false, true, false }, Active(hud.camera));
		Assert.Equal(new[] { true, false }, Active(hud.ControllRoom));
		Assert.Equal(0, wild.Wolf.volume + wild.Eagle.volume);
		hud._camera();
		hud._camera();
		Assert.Equal(new[] { true, false, false }, Active(hud.camera));
		Assert.Equal(new[] { false, false }, Active(hud.ControllRoom));
		Assert.Equal(2, wild.Wolf.volume + wild.Eagle.volume);
		hud.engine1();
		Assert.Equal(new[] { false, true, false }, Active(hud.engine));
		hud.car();
		Assert.Equal(new[] { false, true }, Active(hud.ParentObject[0].Cast<Transform>().Select(t => t.gameObject).ToArray()));

		slider.value = 0.99f;
		Run(3);
		hud.BrakeEvent();
		Assert.True(Global.BrakeState);
		Assert.Same(hud.brakeOn, hud.brake_btn.sprite);
		hud.BrakeEvent();
		Assert.Same(hud.brakeOff, hud.brake_btn.sprite);

		hud.WhistleButton();
		hud.WhistleRealse();
		hud.WhistleButton();
		Assert.Equal(1, Printed("Horn plays horn once"));

		// DayButton toggles between night and sunny sky along with the sun object. WeatherButton
		// toggles the snow, its sky and the camera's audio source.
		hud.DayButton();
		Assert.Same(hud.NightSky, RenderSettings.skybox);
		Assert.False(hud.EnvironmentLight.activeSelf);
		hud.DayButton();
		Assert.Same(hud.SunnySky, RenderSettings.skybox);
		Assert.True(hud.EnvironmentLight.activeSelf);
		hud.FrontLight();
		Assert.True(hud.TrainLight.activeSelf);
		hud.WeatherButton();
		Assert.True(hud.Snow_1.activeSelf && hud.camera[0].GetComponent<AudioSource>().enabled);
		Assert.Same(hud.SnowSky, RenderSettings.skybox);
		hud.WeatherButton();
		Assert.False(hud.Snow_1.activeSelf);
		Assert.Same(hud.SunnySky, RenderSettings.skybox);

		hud.Pause();
		// Time is read after one step and must not move over the next second. The train must not
		// move either, while the train sound and horn are muted; Resume restores all three.
		Host.Step();
		float paused = Time.time;
		var where = engine.transform.position;
		Run(1);
		Assert.Equal(paused, Time.time);
		Assert.Equal(where, engine.transform.position);
		Assert.True(hud.PauseMenu.activeSelf && hud.trainSound.GetComponent<AudioSource>().mute);
		Assert.Equal(0, hud.Horn.volume);
		hud.Resume();
		Assert.Equal(1, Time.timeScale);
		Assert.False(hud.PauseMenu.activeSelf || hud.trainSound.GetComponent<AudioSource>().mute);
		Assert.Equal(1, hud.Horn.volume);
	}

	/// <summary>
	/// The player, at x = -5, has the Pass trigger at z = 4, the harbour at 8 and the AIZone at 12.
	/// The AI train runs up x = 10 to the StopZone at z = 30. The damage train, at x = -15, has a
	/// Stop trigger at z = 12, and Trai starts at z = 40.
	/// </summary>
	[Fact]
	public void Job14_TracksideSignalsHornsAndAITraffic() {
		var player = Sphere("Player", Z(0, -5), 1, false, "Player");
		player.AddComponent<hoMove>().speed = 4;
		var pass = player.AddComponent<PlayerPassScript>();
		(pass.signal, pass.Bell_Signal, pass.yellow, pass.light) = (Obj("Signal"), Obj("Bell"), Obj("Yellow"), Objs("Light", 2));
		pass.Bell_Signal.SetActive(false);
		pass.light[1].SetActive(false);
		Sphere("Pass", Z(4, -5), 0.5f, true, "Pass");
		var ship = Sphere("Harbour", Z(8, -5), 0.5f, true).AddComponent<ShipHorn>();
		(ship.Ship, ship.ShipWhistle) = (ship.gameObject.AddComponent<AudioSource>(), new AudioClip { name = "whistle" });

		var ai = Sphere("AITrain", Z(0, 10), 1, false, "Enemy").AddComponent<AIPathMove>();
		ai.path = Route<Path1>(Enumerable.Range(1, 30).Select(i => Z(2 * i, 10)).ToArray());
		var bogie = Add<hoMove>("Bogie", Z(0, 10), ai.transform);
		var zone = Sphere("AIZone", Z(12, -5), 0.5f, true).AddComponent<AIMove>();
		(zone.AI, zone.Light) = (ai.transform, Objs("Lamp", 2));
		Sphere("StopZone", Z(30, 10), 0.5f, true).AddComponent<AITrainStopped>().sendObj = zone.gameObject;

		var damage = Sphere("DamageTrain", Z(0, -15), 1, false).AddComponent<DamageTrainSimulation>();
		damage.path = Route<AIPath>(Enumerable.Range(1, 30).Select(i => Z(2 * i, -15)).ToArray());
		Sphere("Stop", Z(12, -15), 0.5f, true, "Stop");
		var trai = Add<Trai>("Trai", Z(0, 40));
		(trai.speedDamping, trai.gameObject.AddComponent<Rigidbody>().isKinematic) = (1, false);

		Run(1.9f);
		Assert.Equal(Z(0, -15), damage.transform.position);
		Run(2.6f);
		// By 4.5 s: the pass has swapped the signal objects, the harbour has whistled once, and
		// the AI train is past z = 30 with the zone's lamps off and its bogie destroyed. The
		// damage train has moved, though it was still at its start at 1.9 s.
		Assert.False(pass.signal.activeSelf || pass.yellow.activeSelf || pass.light[0].activeSelf);
		Assert.True(pass.Bell_Signal.activeSelf && pass.light[1].activeSelf);
		Assert.Equal(1, Printed("Harbour plays whistle once"));
		Assert.True(ai.transform.position.z > 30);
		Assert.All(zone.Light, lamp => Assert.False(lamp.activeSelf));
		// A destroyed object tests false.
		Assert.False(bogie);
		Assert.True(damage.transform.position.z > 2);
		Until(() => DamageTrainSimulation.speed == 0, 30);
		var stopped = damage.transform.position;
		Run(1);
		Assert.Equal(stopped, damage.transform.position);
		Run(10);
		Assert.Equal(180, trai.rigidbody.velocity.magnitude, 0);
		Assert.True(trai.transform.position.z > 1000);

		// The second part uses the player's train: the MoveAI trigger at z = 3 enables the
		// obstacle's hoMove, which then carries it more than 0.5 from z = 40 within 1 s.
		Train();
		var obstacle = Add<hoMove>("Obstacle", Z(40));
		(obstacle.enabled, engine.DamageTrain) = (false, obstacle.transform);
		Sphere("MoveAI", Z(3), 0.5f, true, "MoveAI");
		Run(1);
		slider.value = 0.99f;
		Until(() => obstacle.enabled, 30);
		Run(1);
		Assert.True(obstacle.transform.position.z > 40.5f);
	}

	/// <summary>
	/// The driver's route runs up z, with stations at 4, 10 and 16 and a red signal at (2,0,8). The
	/// blue signal comes on while the red is off. 10 s after station 3 the level completes and the
	/// red is on again.
	/// </summary>
	[Fact]
	public void Job15_TheOtherDriverCompletesItsRouteThenCrashes() {
		var driver = Driver();
		var body = driver.gameObject;
		(driver.RedSignalPosistions, driver.BlueSignal) = (new[] { Obj("Red", Z(8, 2)).transform }, Objs("Blue", 1, false));
		var damage = Sphere("DamageTrain", Z(45), 1.5f, false, "Enemy");
		damage.transform.rotation = Quaternion.LookRotation(Z(-1));
		var mover = damage.AddComponent<hoMove>();
		(mover.enabled, driver.DamageTrain) = (false, damage);
		foreach (var (z, tag) in new[] { (4f, "KHAVA"), (10f, "KHAVA"), (16f, "VLADI") }) Sphere(tag, Z(z), 1, true, tag);
		var hud = Hud(body);
		Run(1);
		driver.speedValue.value = 0.99f;
		Until(() => driver.BlueSignal[0].activeSelf, 60);
		Assert.False(driver.RedSignalPosistions[0].gameObject.activeSelf);
		Until(() => Global.StationNumber == 3, 60);
		Run(9.9f);
		Assert.Equal(Global.GameState.Starting, Global.gamestate);
		Run(0.2f);
		Assert.Equal(Global.GameState.Complete, Global.gamestate);
		Assert.True(driver.RedSignalPosistions[0].gameObject.activeSelf);

		// The damage train's hoMove is enabled when the driver is 12 to 12.5 away and slows to
		// 0.01. 3 s later the level fails with Crashed set and the driver's body non-kinematic;
		// the failed screen follows 10 s after that.
		Until(() => mover.enabled, 60);
		Assert.InRange(Vector3.Distance(body.transform.position, damage.transform.position), 12, 12.5f);
		Until(() => mover.speed == 0.01f, 30);
		Run(2.9f);
		Assert.Equal(Global.GameState.Complete, Global.gamestate);
		Run(0.2f);
		Assert.Equal(Global.GameState.Failed, Global.gamestate);
		Assert.True(Global.Crashed);
		Assert.False(body.GetComponent<Rigidbody>().isKinematic);
		Run(10.1f);
		Assert.True(hud.GameFailedScreen.activeSelf);
		Assert.Null(driver.TrainCrashSound.clip);
	}

	/// <summary>
	/// Level1TrainSimulation runs on a straight AIPath. The slider moves it, the brake flag zeroes
	/// the slider within 0.1 s, and once gear reaches 0 it holds still.
	/// </summary>
	[Fact]
	public void Job16_Level1TrainFollowsItsAIPathOnTheSliderAndBrakes() {
		var train = Add<Level1TrainSimulation>("Level1Train");
		(train.path, train.speedValue) = (Route<AIPath>(), Add<Slider>("Slider"));
		Run(1);
		train.speedValue.value = 0.99f;
		Run(20);
		Assert.True(train.transform.position.z > 2);
		Global.BrakeState = true;
		Run(0.1f);
		Assert.Equal(0, train.speedValue.value);
		Until(() => train.gearLevel == 0, 60);
		var rest = train.transform.position;
		Run(1);
		Assert.Equal(rest, train.transform.position);
	}

	/// <summary>
	/// Against the 800 × 480 set by GameTest, 1600 × 960 gives a factor of 2. The inset
	/// (10,20,30,40) becomes (20,40,60,80), the offset (5,6) becomes (10,12), and font sizes 15 and
	/// 11 become 30 and 22. Every text gets the scale's font. Title turns normal and white, Hint
	/// and Txt_Count get the fixed colours asserted, and Txt_Count also turns bold.
	/// </summary>
	[Fact]
	public void Job17_HudScalesToTheScreen() {
		Screen.SetResolution(1600, 960, false);
		var scale = Add<GuiScale>("HUD");
		scale.font = new Font();
		var icon = Add<GUITexture>("Icon", parent: scale.transform);
		icon.pixelInset = new Rect(10, 20, 30, 40);
		var title = Add<GUIText>("Title", parent: scale.transform);
		(title.pixelOffset, title.fontSize, title.fontStyle) = (new Vector2(5, 6), 15, FontStyle.Bold);
		var hint = Add<GUIText>("Hint", parent: scale.transform);
		hint.fontSize = 11;
		var count = Add<GUIText>("Txt_Count", parent: scale.transform);
		Run(0.1f);
		Assert.Equal(new Rect(20, 40, 60, 80), icon.pixelInset);
		Assert.Equal(new Vector2(10, 12), title.pixelOffset);
		Assert.Equal((30, FontStyle.Normal, Color.white), (title.fontSize, title.fontStyle, title.material.color));
		Assert.Same(scale.font, title.font);
		Assert.Equal((22, new Color(0.149f, 0.47f, 0.384f, 1)), (hint.fontSize, hint.material.color));
		Assert.Equal((FontStyle.Bold, new Color(0.9f, 0.3f, 0.2f, 1)), (count.fontStyle, count.material.color));
	}

	[Fact]
	public void Job18_F9SavesNumberedScreenshotsWithoutOverwriting() {
		string home = Environment.CurrentDirectory;
		// Runs in a fresh temporary directory, and the finally block restores the working
		// directory even when an assertion fails.
		Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
		try {
			var camera = Add<TakeScreenshot>("Camera");
			for (int i = 0; i < 2; i++) {
				Input.Press("f9");
				Run(0.1f);
			}
			Assert.True(File.Exists("screenshot1.png") && File.Exists("screenshot2.png"));
			File.WriteAllText("screenshot1.png", "kept");
			UnityEngine.Object.Destroy(camera.gameObject);
			// A new TakeScreenshot skips existing names, so its press writes screenshot3 and
			// leaves the changed screenshot1 alone.
			Add<TakeScreenshot>("Camera");
			Input.Press("f9");
			Run(0.1f);
			Assert.Equal("kept", File.ReadAllText("screenshot1.png"));
			// 0x89 is the first byte of the PNG file signature.
			Assert.Equal(0x89, File.ReadAllBytes("screenshot3.png")[0]);
		} finally {
			Environment.CurrentDirectory = home;
		}
	}

	/// <summary>
	/// LifeTime 2 removes the object between 1.9 and 2.1 s, after which it tests false and Find no
	/// longer returns it.
	/// </summary>
	[Fact]
	public void Job19_DeadTimeRemovesItsObjectAfterLifeTime() {
		var smoke = Obj("Smoke");
		smoke.AddComponent<DeadTime>().LifeTime = 2;
		Run(1.9f);
		Assert.True(smoke);
		Run(0.2f);
		Assert.False(smoke);
		Assert.Null(GameObject.Find("Smoke"));
	}

	/// <summary>
	/// Both values start at 0 in the test's fresh prefs file, and still read 2 and 3 after
	/// PlayerPrefs.path is set to itself.
	/// </summary>
	[Fact]
	public void Job20_ProgressIsKeptInThePrefsFile() {
		Assert.Equal((0, 0), (GlobalScript.getLevelNo(), GlobalScript.getMaxLevel()));
		GlobalScript.setLevelNo(2);
		GlobalScript.setMaxLevel(3);
		PlayerPrefs.path = PlayerPrefs.path;
		Assert.Equal((2, 3), (GlobalScript.getLevelNo(), GlobalScript.getMaxLevel()));
	}
}
