/*
 * Drives the simulation through a stepped host and checks the driving, station, passenger, menu
 * and crash rules, one scenario per fact. Each test builds its scene from the inherited GameTest
 * helpers. It advances time with Run, Until or Host.Step, then asserts on static state such as
 * TrainEngine.gearLevel, the Global flags and how many times a line was printed. Gear, slider,
 * station and brake values are static and shared between facts, so each fact sets the ones it
 * relies on before stepping.
 */
using System;
using System.Linq;
using TrainSimulation;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : GameTest {
	/// <summary>
	/// All three drivers are checked in lockstep so one step covers every driver at the same slider
	/// value and the same delta time.
	/// </summary>
	[Fact]
	public void EachDriverHasItsOwnGearBandsStopRatesAndSnap() {
		Train();
		var other = Sphere("Other", Z(0, 20), 1, false).AddComponent<VehicleFollowing>();
		(other.path, other.speedValue) = (Route<Path1>(Z(40, 20)), Add<Slider>("OtherSlider"));
		(other.TrainSound_out, other.TrainCrashSound) = (other.gameObject.AddComponent<AudioSource>(), other.gameObject.AddComponent<AudioSource>());
		var level1 = Add<Level1TrainSimulation>("Level1Train", Z(0, -20));
		(level1.path, level1.speedValue) = (Route<AIPath>(Z(40, -20)), Add<Slider>("Level1Slider"));
		Run(0.1f);
		// Each entry holds a slider, a gear getter and setter, four per-band growth rates, a
		// coasting decay rate and a braking decay rate. TrainEngine and VehicleFollowing keep
		// gearLevel as a static, while Level1TrainSimulation keeps it per instance.
		var drivers = new (Slider slider, Func<float> gear, Action<float> set, float[] bands, float stop, float brake)[] {
			(slider, () => TrainEngine.gearLevel, g => TrainEngine.gearLevel = g, new[] { 3.5f * 0.0015f, 2.5f * 0.008f, 2f * 0.008f, 1.5f * 0.008f }, 0.09f, 0.09f),
			(other.speedValue, () => VehicleFollowing.gearLevel, g => VehicleFollowing.gearLevel = g, new[] { 10.5f * 0.002f, 8.5f * 0.008f, 6.5f * 0.008f, 4f * 0.008f }, 0.05f, 0.07f),
			(level1.speedValue, () => level1.gearLevel, g => level1.gearLevel = g, new[] { 10f * 0.002f, 4.5f * 0.008f, 3f * 0.008f, 2.5f * 0.008f }, 0.08f, 0.1f),
		};
		// Each value picks one band. The gear is reset to 0 first, so the growth in one step is
		// rate times value times dt; for Level1 at 0.5 that is 3 * 0.008 * 0.5 = 0.012 per second.
		float[] values = { 1, 0.6f, 0.5f, 0.4f };
		for (int band = 0; band < values.Length; band++) {
			foreach (var d in drivers) {
				d.slider.value = values[band];
				d.set(0);
			}
			Host.Step();
			// Dividing by value times dt turns the one-step growth back into the band rate,
			// compared to five decimals.
			foreach (var d in drivers) Assert.Equal(d.bands[band], d.gear() / (values[band] * Time.deltaTime), 5);
		}
		// Coasting uses slider 0, and braking starts from 0.7 to prove the brake forces the slider
		// back to 0.
		foreach (bool brake in new[] { false, true }) {
			Global.BrakeState = brake;
			foreach (var d in drivers) {
				d.slider.value = brake ? 0.7f : 0;
				d.set(1);
			}
			Host.Step();
			foreach (var d in drivers) {
				Assert.Equal(0, d.slider.value);
				// From a gear of 1, one 0.02 s step while braking the engine leaves 1 - 0.02 *
				// 0.09 = 0.9982.
				Assert.Equal(1 - Time.deltaTime * (brake ? d.brake : d.stop), d.gear(), 5);
				// A gear as small as 0.01 must snap straight to 0 on the next step instead of
				// decaying further.
				d.set(0.01f);
			}
			Host.Step();
			Assert.All(drivers, d => Assert.Equal(0, d.gear()));
		}
	}

	/// <summary>
	/// Three triggers lie along the track: a StrongStop at 8, a WholeStop at 16 and a final
	/// StrongStop at 26.
	/// </summary>
	[Fact]
	public void StrongStopHoldsOnlyWhenEnteredSlowAndWholeStopCrawlsThreeSeconds() {
		Train();
		Sphere("Early", Z(8), 0.5f, true, "StrongStop");
		Sphere("Station", Z(16), 0.5f, true, "WholeStop");
		Sphere("End", Z(26), 0.5f, true, "StrongStop");
		Run(0.1f);
		(slider.value, TrainEngine.gearLevel) = (0.5f, 1);
		Until(() => engine.transform.position.z > 7, 20);
		// The train entered the early StrongStop at slider 0.5, so letting go gives only the
		// ordinary coasting decay and no hold.
		slider.value = 0;
		Host.Step();
		Assert.Equal(1 - Time.deltaTime * 0.09f, TrainEngine.gearLevel, 2);

		(slider.value, TrainEngine.gearLevel) = (0.3f, 1);
		Until(() => slider.value == 0, 20);
		// At the WholeStop the slider is zeroed and the gear set to 0.2. It crawls above 0.1 for
		// just under three seconds and reaches 0 by 3.1 s.
		Assert.Equal(0.2f, TrainEngine.gearLevel, 2);
		Run(2.9f);
		Assert.True(TrainEngine.gearLevel > 0.1f);
		Run(0.2f);
		Assert.Equal(0, TrainEngine.gearLevel);

		(slider.value, TrainEngine.gearLevel) = (0.3f, 1);
		Until(() => engine.transform.position.z > 25, 20);
		slider.value = 0;
		float before = TrainEngine.gearLevel;
		Host.Step();
		// A ratio is used because the gear was not reset before this step. At 0.02 s per step each
		// step keeps 1 - 0.022 = 0.978 of the gear.
		Assert.Equal(1 - Time.deltaTime * 1.1f, TrainEngine.gearLevel / before, 5);
		Until(() => TrainEngine.gearLevel == 0, 5);
		// Once stopped at the end, even a nearly full slider must leave the gear at 0 for two
		// seconds.
		slider.value = 0.99f;
		Run(2);
		Assert.Equal(0, TrainEngine.gearLevel);
	}

	[Fact]
	public void LockedLevelsMirrorTheUnlockedOnesAtEveryMaxLevel() {
		SelectLevelManager select = null;
		// The builder runs when SelectLevel loads and puts five children under each of UnLock and
		// Lock, which GetChild indexes by level.
		SceneManager.builders["SelectLevel"] = () => {
			select = Add<SelectLevelManager>("SelectLevel");
			(select.UnLock, select.Lock) = (Obj("UnLock").transform, Obj("Lock").transform);
			foreach (var i in Enumerable.Range(1, 5)) (Obj("U" + i).transform.parent, Obj("L" + i).transform.parent) = (select.UnLock, select.Lock);
		};
		// 0 and 4 are the extremes of five levels: only the first unlocked, then all five
		// unlocked.
		foreach (int max in new[] { 0, 4 }) {
			GlobalScript.setMaxLevel(max);
			Application.LoadLevel("SelectLevel");
			Run(0.1f);
			for (int i = 0; i < 5; i++) {
				Assert.Equal(i <= max, select.UnLock.GetChild(i).gameObject.activeSelf);
				Assert.Equal(i > max, select.Lock.GetChild(i).gameObject.activeSelf);
			}
		}
	}

	[Fact]
	public void ClearingALevelRaisesMaxLevelButNeverLowersIt() {
		GlobalScript.setMaxLevel(3);
		// The first clear ends on level 1, which is below the stored maximum of 3, so the maximum
		// stays 3. The second clear moves from 3 to 4 and raises the maximum to 4.
		CanvasScript.LevelClear();
		Assert.Equal((1, 3, 1), (Global.levelnumber, GlobalScript.getMaxLevel(), GlobalScript.getLevelNo()));
		Global.levelnumber = 3;
		CanvasScript.LevelClear();
		Assert.Equal((4, 4, 4), (Global.levelnumber, GlobalScript.getMaxLevel(), GlobalScript.getLevelNo()));
	}

	[Fact]
	public void CamerasAndEnginesEachCycleOnTheirOwnIndexAndTheHornRestsThreeSeconds() {
		Train();
		var hud = Hud();
		Run(0.1f);
		// Three camera presses wrap back to camera 0. The engine press in between must not move
		// the camera index, and the camera presses must not move the engine index.
		hud._camera();
		hud._camera();
		hud.engine1();
		Assert.True(hud.engine[1].activeSelf && !hud.engine[0].activeSelf);
		hud._camera();
		Assert.True(hud.camera[0].activeSelf && !hud.camera[2].activeSelf);

		// After a press and release the horn rests three seconds: a press at 2.9 s prints nothing
		// new, and a press at 3.1 s plays it again.
		hud.WhistleButton();
		hud.WhistleRealse();
		Run(2.9f);
		hud.WhistleButton();
		Assert.Equal(1, Printed("plays horn once"));
		Run(0.2f);
		hud.WhistleButton();
		Assert.Equal(2, Printed("plays horn once"));
	}

	[Fact]
	public void MessagesFadeInHoldAndFadeOut() {
		var gui = Add<GUITextManager>("GUITextManager");
		(gui._text, gui.Passenger_text, gui.Passenger_text_2) = (Add<GUIText>("Message"), Add<GUIText>("Greeting"), Add<GUIText>("Boarding"));
		(gui.camera_screen, gui.passengers) = (Obj("MessageCamera"), Obj("Passengers").transform);
		// The greeting fades in by six seconds and is fading out two seconds later.
		Run(6);
		Assert.Equal(1, gui.Passenger_text.color.a, 1);
		Run(2);
		Assert.Equal(4.8f - 3, gui.Passenger_text.color.a, 1);

		// Station 3 shows the retry message, which goes through fade-in, hold and fade-out until
		// its alpha ends just at or below 0.
		Global.StationNumber = 3;
		Run(2);
		Assert.Equal(2, gui._text.color.a, 1);
		Run(2);
		Assert.Equal(2.98f, gui._text.color.a, 1);
		Run(3);
		Assert.Equal(9.8f - 7, gui._text.color.a, 1);
		Run(4);
		Assert.InRange(gui._text.color.a, -0.2f, 0);
		Assert.Equal("No Passengers! Retry!", gui._text.text);
	}

	[Fact]
	public void PassengersGetOffInThreeBatchesOfSixOnlyWhileStandingAndNotAtAnEmptyLastStation() {
		var prefabs = Obj("Prefabs");
		// The template passenger sits under an inactive parent, and FindGameObjectsWithTag skips
		// inactive objects, so Off counts only spawned passengers.
		prefabs.SetActive(false);
		var man = Obj("Passenger", parent: prefabs.transform, tag: "Passenger");
		var doors = Objs("Door", 6).Select(g => g.transform).ToArray();
		var (down, people) = (Add<DownPassengers>("Down"), Add<DownPeopleScript>("People"));
		(down.Passengers, down.DownPositions) = (Enumerable.Repeat(man, 6).ToArray(), doors);
		(people.Passengers, people.DownPositions) = (down.Passengers, doors);
		int Off() => GameObject.FindGameObjectsWithTag("Passenger").Length;
		(Global._state, Global.StationNumber, TrainEngine.gearLevel) = (Global.StationState.Reached, 2, 0.5f);
		Run(6);
		Assert.Equal(0, Off());
		TrainEngine.gearLevel = 0;
		// Nothing spawns while the train moves. Once it stands, the first batch waits about two
		// seconds: none at 1.9 s, twelve at 2.1 s.
		Run(1.9f);
		Assert.Equal(0, Off());
		Run(0.2f);
		Assert.Equal(12, Off());
		Run(6);
		Assert.Equal(36, Off());

		// Passing through Unreached lets the next Reached start a fresh arrival.
		Global._state = Global.StationState.Unreached;
		Run(0.1f);
		(Global._state, Global.StationNumber) = (Global.StationState.Reached, 3);
		// At the last station nobody gets off while Passenger_Number_2 is 0; setting it to 1
		// brings another 36.
		Run(6);
		Assert.Equal(36, Off());
		Global.Passenger_Number_2 = 1;
		Run(6);
		Assert.Equal(72, Off());
	}

	[Fact]
	public void WalkersBoardATrainAheadOnlyAtTheirStationWithTheTrainStood() {
		Sphere("Train", Vector3.zero, 1, false, "Train");
		Sphere("Bench", Z(2, -1.1f), 0.2f, false);
		// Each walker stands to one side of the track facing +x toward the train and gets the
		// Animation component its script plays.
		MonoBehaviour Walker<T>(float z) where T : MonoBehaviour, new() {
			var g = Sphere(typeof(T).Name, Z(z, -1.6f), 0.3f, false);
			g.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
			g.AddComponent<Animation>();
			return g.AddComponent<T>();
		}
		var first = Walker<CharacterAnimation>(0);
		var second = Walker<PeopleUpScript>(-0.5f);
		var other = Walker<PassengerUpMovament>(0.5f);
		var blocked = Walker<PeopleUpScript>(2);
		(Global._state, Global.StationNumber, TrainEngine.gearLevel) = (Global.StationState.Reached, 1, 0.5f);
		Run(4);
		// An unchanged x shows the walker has not moved; a moving train at its station is not
		// enough.
		Assert.Equal(-1.6f, first.transform.position.x);
		TrainEngine.gearLevel = 0;
		Run(4);
		Assert.False(first.gameObject.activeSelf);
		// The second walker stays put at station 1 and only runs once StationNumber becomes 2.
		Assert.Equal(-1.6f, second.transform.position.x);
		Global.StationNumber = 2;
		Run(1);
		Assert.True(second.animation.IsPlaying("Run") && other.animation.IsPlaying("Run"));
		Run(6);
		Assert.False(second.gameObject.activeSelf || other.gameObject.activeSelf);
		// The walker placed past the bench never moves, even at its station.
		Assert.Equal(-1.6f, blocked.transform.position.x);
	}

	[Fact]
	public void SignalsTurnBlueOnlyWithinReach() {
		Train();
		(engine.RedSignalPosistions, engine.BlueSignal) = (new[] { Obj("Red", Z(6, 2)).transform }, Objs("Blue", 1, false));
		Run(0.1f);
		TrainEngine.gearLevel = 1;
		slider.value = 0.99f;
		Until(() => engine.BlueSignal[0].activeSelf, 20);
		// The two distance ranges bracket the signal's reach, so blue turns on and red turns off
		// as the train crosses into it, and they flip back once it leaves.
		Assert.InRange(Vector3.Distance(engine.transform.position, Z(6, 2)), 2.8f, 2.9f);
		Assert.False(engine.RedSignalPosistions[0].gameObject.activeSelf);
		Until(() => !engine.BlueSignal[0].activeSelf, 20);
		Assert.InRange(Vector3.Distance(engine.transform.position, Z(6, 2)), 2.9f, 3);
		Assert.True(engine.RedSignalPosistions[0].gameObject.activeSelf);
	}

	[Fact]
	public void EngineSoundStartsOnceAndGlidesTowardTheSlider() {
		Train();
		Run(1);
		// The run sound must start exactly once, here and again after both glides below.
		Assert.Equal(1, Printed("TrainEngine plays run"));
		var (volume, pitch) = (engine.TrainSound_out.volume, engine.TrainSound_out.pitch);
		slider.value = 0.5f;
		Run(10);
		// Volume and pitch close a fixed share of their gap to the slider each step, 0.05 and 0.07
		// per second at 0.02 s steps, compounded over 500 steps in ten seconds.
		Assert.Equal(0.5f + (volume - 0.5f) * MathF.Pow(1 - 0.02f * 0.05f, 500), engine.TrainSound_out.volume, 2);
		Assert.Equal(0.5f + (pitch - 0.5f) * MathF.Pow(1 - 0.02f * 0.07f, 500), engine.TrainSound_out.pitch, 2);
		pitch = engine.TrainSound_out.pitch;
		slider.value = 0;
		Run(10);
		// With the slider at 0, pitch decays toward zero at 0.09 per second.
		Assert.Equal(pitch * MathF.Pow(1 - 0.02f * 0.09f, 500), engine.TrainSound_out.pitch, 2);
		Assert.Equal(1, Printed("TrainEngine plays run"));
	}

	[Fact]
	public void AnOilTankShowsTheCrashAtOnceAndFailsTheLevelTwoSecondsLater() {
		Train();
		engine.MyTrain = myTrain;
		(engine.Explosion, engine.FireExplosion) = (Objs("Explosion", 1, false)[0], Objs("Fire", 1, false)[0]);
		var hud = Hud();
		Sphere("Tank", Z(5), 1, false, "OIL");
		Run(0.1f);
		(slider.value, TrainEngine.gearLevel) = (0.99f, 1);
		// Hitting the OIL tank hides the panel at once and in the same moment zeroes the slider,
		// sets the gear to 0.2 and plays the crash once.
		Until(() => !hud.Uipanel.activeSelf, 20);
		Assert.Equal(0, slider.value);
		Assert.Equal(0.2f, TrainEngine.gearLevel, 2);
		Assert.Equal(1, Printed("plays crash"));
		// The level stays Starting until two seconds after the crash.
		Run(1.9f);
		Assert.Equal(Global.GameState.Starting, Global.gamestate);
		Run(0.2f);
		Assert.Equal(Global.GameState.Failed, Global.gamestate);
		Assert.True(Global.Crashed && engine.Explosion.activeSelf && engine.FireExplosion.activeSelf);
	}

	[Fact]
	public void TheOtherDriverCrashesOnAnEnemyWithNoDamageTrainAssigned() {
		var driver = Driver();
		(driver.Explosion, driver.TrainCrash) = (Objs("Explosion", 1, false)[0], new AudioClip { name = "crash" });
		Sphere("Wreck", Z(10), 1.5f, false, "Enemy");
		// The second driver runs with no damage train assigned, so this checks that the crash
		// still plays once and fails the level after about three seconds.
		Run(1);
		driver.speedValue.value = 0.99f;
		Until(() => driver.Explosion.activeSelf, 60);
		Assert.Equal(1, Printed("plays crash"));
		Run(3.1f);
		Assert.Equal(Global.GameState.Failed, Global.gamestate);
		// After the crash the driver's rigidbody is no longer kinematic, so physics takes over.
		Assert.False(driver.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void SwitchingResetsTheIndexOfEachActiveRouteOnEveryCar() {
		Train();
		var (first, second, third) = Wagons();
		var hud = Hud();
		(Global.Direction_Enabled, Global.LastDirection, Global.thirdDirection, Global.FourthDirection, Global.FiveDirection) = (true, true, true, true, true);
		// dynamic lets one loop set the same index fields on the engine and the three wagons,
		// whose types differ.
		foreach (dynamic car in new object[] { engine, first, second, third }) (car.curPathIndex, car.tempPathIndex2, car.tempPathIndex3, car.tempPathIndex4) = (7, 7, 7, 7);
		// With every direction flag set, the switch sets DirectionState and resets each car to
		// index 395 on the main route and 0 on the others.
		hud.SafeDirection();
		Assert.True(Global.DirectionState);
		foreach (dynamic car in new object[] { engine, first, second, third })
			Assert.Equal((395, 0, 0, 0), ((int)car.curPathIndex, (int)car.tempPathIndex2, (int)car.tempPathIndex3, (int)car.tempPathIndex4));
	}

	[Fact]
	public void MenusWithoutAnAdmobObjectMakeNoAdCall() {
		var menu = Add<MainMenu>("MainMenu");
		(menu.sound_btn, menu.exitPanel) = (Add<Image>("sound"), Obj("ExitPanel"));
		var select = Add<SelectLevelManager>("SelectLevel");
		(select.UnLock, select.Lock, select.panel) = (Obj("UnLock").transform, Obj("Lock").transform, Obj("Panel"));
		Run(1.5f);
		// The menu calls and the level selection run with no AdMob object present and still load
		// Level1, and no "[AdMob]" line is ever printed.
		menu.exit();
		menu.play();
		select.Level1();
		Run(0.1f);
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.Equal(0, Printed("[AdMob]"));
	}

	[Fact]
	public void PreloadStillLoadsTheMenuWhenTheAdControllerIsMissing() {
		Add<Preload>("Preload");
		Run(1.1f);
		// The missing ad controller raises exactly one NullReferenceException, yet the main menu
		// still loads. The list is cleared so this expected error does not stay in Host.errors.
		Assert.IsType<NullReferenceException>(Assert.Single(Host.errors));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.errors.Clear();
	}
}
