/*
 * xUnit constructs the fixture before each test and calls Dispose after it, so every test starts
 * from the statics captured in initial and ends with the check on Host.errors. The helpers build
 * objects with the names and tags the game's scripts look up, and join them through the scripts'
 * fields. The instance helpers keep what they make in engine, slider and myTrain. Wagons and Hud
 * read those fields, so Train or Driver has to run first. Until steps frames itself and bounds
 * them by simulated time, and Printed searches what the scripts wrote to the captured console.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the host for each test: a fresh engine, game state and prefs file, the console captured,
// small scene-building helpers, and a failure if any script threw during the test.
public abstract class GameTest : IDisposable {
	/// <summary>
	/// The real console. Dispose puts it back before the error check, so a failing assertion does
	/// not leave later output captured.
	/// </summary>
	readonly TextWriter console = Console.Out;
	/// <summary>
	/// Everything the scripts write during the test; Printed searches it.
	/// </summary>
	protected readonly StringWriter output = new StringWriter();
	protected TrainEngine engine;
	protected Slider slider;
	protected Transform myTrain;

	// The game's statics as the program starts.
	static readonly (FieldInfo, object)[] initial = new[] { typeof(Global), typeof(TrainEngine), typeof(VehicleFollowing), typeof(DamageTrainSimulation) }
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public)).Select(f => (f, f.GetValue(null))).ToArray();

	protected GameTest() {
		// Reset first, so nothing from the previous test is stepped again. Clearing the builders
		// means a LoadLevel in this test builds only the scenes it registers.
		Host.Reset();
		SceneManager.builders.Clear();
		// Writes back each public static of Global, TrainEngine, VehicleFollowing and
		// DamageTrainSimulation as it was when GameTest was first used; other statics keep what
		// the last test left. A field holding an object gets that same object back, so changes
		// made inside it stay.
		foreach (var (field, value) in initial) field.SetValue(null, value);
		// A new, empty temporary file for each test, so saved level number and max level both
		// start at 0 (Job20).
		PlayerPrefs.path = Path.GetTempFileName();
		AudioListener.pause = false;
		// 800 × 480 is the base that Job17 doubles to 1600 × 960, where every GUI size comes out
		// twice as large.
		Screen.SetResolution(800, 480, false);
		Console.SetOut(output);
	}

	public void Dispose() {
		Console.SetOut(console);
		// Fails the test if any script threw while it ran, even when all of the test's own
		// assertions passed.
		Assert.Empty(Host.errors);
	}

	/// <summary>
	/// z comes first: Z(6, 2) is (2, 0, 6).
	/// </summary>
	protected static Vector3 Z(float z, float x = 0) => new Vector3(x, 0, z);

	protected static GameObject Obj(string name, Vector3 position = default, Transform parent = null, string tag = "Untagged") {
		var g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		g.transform.position = position;
		return g;
	}

	protected static GameObject Sphere(string name, Vector3 position, float radius, bool trigger, string tag = "Untagged", Transform parent = null) {
		var g = Obj(name, position, parent, tag);
		var c = g.AddComponent<SphereCollider>();
		(c.radius, c.isTrigger) = (radius, trigger);
		return g;
	}

	protected static T Add<T>(string name, Vector3 position = default, Transform parent = null) where T : Component, new() =>
		Obj(name, position, parent).AddComponent<T>();

	// A route through these points, or straight along +z every 2 units.
	protected static T Route<T>(params Vector3[] points) where T : MonoBehaviour, new() {
		var root = Obj(typeof(T).Name);
		// Children named point under one root, in the given order; with no points given, 60 of
		// them at z = 2, 4, ... 120.
		foreach (var p in points.Length > 0 ? points : Enumerable.Range(1, 60).Select(i => Z(2 * i))) Obj("point", p, root.transform);
		return root.AddComponent<T>();
	}

	// The player's train: a TrainEngine named and tagged as in the game, under MyTrain, on a Path1.
	protected TrainEngine Train(params Vector3[] points) {
		myTrain = Obj("MyTrain").transform;
		var body = Sphere("TrainEngine", Vector3.zero, 1.5f, false, "Train", myTrain);
		// Also sets engine, slider and myTrain for the other helpers.
		engine = body.AddComponent<TrainEngine>();
		(engine.path, engine.speedValue) = (Route<Path1>(points), slider = Add<Slider>("Slider"));
		(engine.TrainSound_out, engine.TrainCrashSound) = (body.AddComponent<AudioSource>(), body.AddComponent<AudioSource>());
		(engine.TrainRunSound_out, engine.TrainCrash) = (new AudioClip { name = "run" }, new AudioClip { name = "crash" });
		body.AddComponent<Rigidbody>().isKinematic = true;
		return engine;
	}

	// The other driver: a VehicleFollowing tagged Player under MyTrain, on a Path1.
	protected VehicleFollowing Driver() {
		// Replaces myTrain but leaves engine and slider unset; the driver's slider is reached
		// through driver.speedValue.
		var body = Sphere("Train", Vector3.zero, 1.5f, false, "Player", myTrain = Obj("MyTrain").transform);
		body.AddComponent<Rigidbody>().isKinematic = true;
		var driver = body.AddComponent<VehicleFollowing>();
		(driver.path, driver.speedValue, driver.MyTrain) = (Route<Path1>(), Add<Slider>("Slider"), myTrain);
		(driver.TrainSound_out, driver.TrainCrashSound) = (body.AddComponent<AudioSource>(), body.AddComponent<AudioSource>());
		return driver;
	}

	// Three wagons behind the engine, named and typed as CanvasScript looks for them under MyTrain.
	protected (Wagon_1, Wagon_2, Wagon_3) Wagons() {
		// z = -4, -8 and -12 leave 4 units between neighbours, and each SelfFrontTrain is the car
		// ahead, so the chain runs engine, first, second, third. path_1 is copied from the engine
		// at this call, so a branch has to be set before Wagons, as Job07 does.
		var first = Add<Wagon_1>("Wagon_passenger_WS_01", Z(-4), myTrain);
		var second = Add<Wagon_2>("Wagon_passenger_WS_03", Z(-8), myTrain);
		var third = Add<Wagon_3>("Wagon_passenger_WS_05", Z(-12), myTrain);
		(first.path, first.path_1, first.speedValue, first.SelfFrontTrain) = (engine.path, engine.path_1, slider, engine.gameObject);
		(second.path, second.path_1, second.speedValue, second.SelfFrontTrain) = (engine.path, engine.path_1, slider, first.gameObject);
		(third.path, third.path_1, third.speedValue, third.SelfFrontTrain) = (engine.path, engine.path_1, slider, second.gameObject);
		return (first, second, third);
	}

	/// <summary>
	/// Names get an index suffix: Objs("Camera", 3) makes Camera0, Camera1 and Camera2.
	/// </summary>
	protected static GameObject[] Objs(string name, int count, bool active = true) => Enumerable.Range(0, count).Select(i => {
		var g = Obj(name + i);
		g.SetActive(active);
		return g;
	}).ToArray();

	// The driving HUD with every object that its buttons touch, joined to the train as in a level:
	// the player's TrainEngine, or another driver's run-sound object.
	protected CanvasScript Hud(GameObject driver = null) {
		var hud = Add<CanvasScript>("Canvas");
		hud.camera = Objs("Camera", 3);
		foreach (var camera in hud.camera) camera.AddComponent<AudioSource>();
		// Only camera 0 starts shown, as the first of the three views that _camera cycles through
		// (Job13).
		hud.camera[1].SetActive(false);
		hud.camera[2].SetActive(false);
		hud.engine = Objs("EngineSkin", 3);
		hud.ControllRoom = Objs("ControlRoom", 2, false);
		(hud.EnvironmentLight, hud.TrainLight, hud.AIDirectionLight, hud.Uipanel) = (Obj("Sun"), Obj("FrontLight"), Obj("AILight"), Obj("Panel"));
		(hud.Snow_1, hud.Snow_2, hud.Snow_3, hud.Thunders, hud.PauseMenu, hud.GameFailedScreen, hud.GameSucessScreen) =
			(Obj("Snow1"), Obj("Snow2"), Obj("Snow3"), Obj("Thunder"), Obj("PauseMenu"), Obj("Failed"), Obj("Success"));
		foreach (var g in new[] { hud.TrainLight, hud.AIDirectionLight, hud.Snow_1, hud.Snow_2, hud.Snow_3, hud.Thunders, hud.PauseMenu }) g.SetActive(false);
		(hud.TrainRunSound, hud.MyTrain) = (driver ?? engine.gameObject, myTrain);
		hud.wolf = Obj("Wildlife").transform;
		var wild = Add<WolfSound>("Wolf", parent: hud.wolf);
		(wild.Wolf, wild.Eagle) = (wild.gameObject.AddComponent<AudioSource>(), wild.gameObject.AddComponent<AudioSource>());
		var skins = Obj("WagonSkins");
		Objs("Skin", 2).ToList().ForEach(g => g.transform.parent = skins.transform);
		// The second skin starts hidden, so the first is the wagon skin shown at the start.
		skins.transform.GetChild(1).gameObject.SetActive(false);
		hud.ParentObject = new[] { skins.transform };
		hud.trainSound = Add<AudioSource>("TrainSound").gameObject;
		(hud.Horn, hud.HornSound) = (Add<AudioSource>("Horn"), new AudioClip { name = "horn" });
		(hud.brake_btn, hud.brakeOn, hud.brakeOff) = (Add<Image>("Brake"), new Sprite { name = "on" }, new Sprite { name = "off" });
		(hud.Direction_btn_1, hud.Direction_btn_2, hud.Direction_btn_3) = (Add<Image>("Direction1"), Add<Image>("Direction2"), Add<Image>("Direction3"));
		foreach (var button in new[] { hud.Direction_btn_1, hud.Direction_btn_2, hud.Direction_btn_3 }) button.gameObject.SetActive(false);
		(hud.NightSky, hud.SunnySky, hud.SnowSky) = (new Material(), new Material(), new Material());
		// Another driver has no TrainEngine, so the engine's direction buttons and GUIManager are
		// joined only after Train.
		if (engine != null)
			(engine.direction_btn_1, engine.direction_btn_2, engine.direction_btn_3, engine.GUIManager) = (hud.Direction_btn_1, hud.Direction_btn_2, hud.Direction_btn_3, hud.gameObject);
		return hud;
	}

	protected static void Run(float seconds) => Host.Run(seconds);

	/// <summary>
	/// Counts non-overlapping occurrences: splitting "ab x ab" on "ab" gives three pieces, so 2.
	/// </summary>
	protected int Printed(string text) => output.ToString().Split(text).Length - 1;

	protected static void Until(Func<bool> done, float seconds) {
		for (float t = 0; !done(); t += Host.frameTime) {
			// Asserting before each step makes a condition that never comes fail with the limit in
			// the message, instead of looping on.
			Assert.True(t < seconds, "the condition did not come within " + seconds + " s");
			Host.Step();
		}
	}
}
