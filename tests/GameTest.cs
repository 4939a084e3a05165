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
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();
	protected TrainEngine engine;
	protected Slider slider;
	protected Transform myTrain;

	protected GameTest() {
		Host.Reset();
		SceneManager.builders.Clear();
		foreach (var type in new[] { typeof(Global), typeof(TrainEngine), typeof(VehicleFollowing), typeof(DamageTrainSimulation) }) {
			foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public)) field.SetValue(null, null);
			type.TypeInitializer?.Invoke(null, null);
		}
		PlayerPrefs.path = Path.GetTempFileName();
		AudioListener.pause = false;
		Screen.SetResolution(800, 480, false);
		Console.SetOut(output);
	}

	public void Dispose() {
		Console.SetOut(console);
		Assert.Empty(Host.errors);
	}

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
	protected static T Route<T>(params Vector3[] points) where T : TurnPath, new() {
		var root = Obj(typeof(T).Name);
		foreach (var p in points.Length > 0 ? points : Enumerable.Range(1, 60).Select(i => Z(2 * i))) Obj("point", p, root.transform);
		return root.AddComponent<T>();
	}

	// The player's train: a TrainEngine named and tagged as in the game, under MyTrain, on a Path1.
	protected TrainEngine Train(params Vector3[] points) {
		myTrain = Obj("MyTrain").transform;
		var body = Sphere("TrainEngine", Vector3.zero, 1.5f, false, "Train", myTrain);
		engine = body.AddComponent<TrainEngine>();
		(engine.path, engine.speedValue) = (Route<Path1>(points), slider = Add<Slider>("Slider"));
		(engine.TrainSound_out, engine.TrainCrashSound) = (body.AddComponent<AudioSource>(), body.AddComponent<AudioSource>());
		(engine.TrainRunSound_out, engine.TrainCrash) = (new AudioClip { name = "run" }, new AudioClip { name = "crash" });
		return engine;
	}

	protected static void Run(float seconds) => Host.Run(seconds);

	protected static void Until(Func<bool> done, float seconds) {
		for (float t = 0; !done(); t += Host.frameTime) {
			Assert.True(t < seconds, "the condition did not come within " + seconds + " s");
			Host.Step();
		}
	}
}
