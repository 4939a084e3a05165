// The host: it plays Unity's part for the game's scripts. For each scene that the run reaches it
// builds, in code, only the objects that the scene's scripts look up or are handed, then drives the
// engine stand-in's frame loop and presses what a player presses. What happens is printed as it
// happens; the exit code is 1 if a script threw.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Scene builders registered in SceneManager.builders run when Application.LoadLevel reaches their
// scene, and they store the objects the player later touches in the shared locals below, so menu,
// levels, throttle, waiting and success stay null until their scene is built. The script at the
// end alternates player actions with Until. A player action calls a script's button method or sets
// the throttle slider directly. Until steps frames until a condition holds and prints each watched
// value whose text changed. Only the Level1 builder fills watched, so nothing is printed before
// level 1 loads.
MainMenu menu = null;
SelectLevelManager levels = null;
Slider throttle = null;
Transform waiting = null;
GameObject success = null;
// Label and reader pairs, read once per frame inside Until; a reader may return null, which is
// printed as an empty string.
var watched = new List<(string label, Func<object> read)>();
// The last text printed for each label. A label with no entry is always printed on its first read,
// and entries are only ever overwritten, so a value equal to the one last printed stays silent.
var shown = new Dictionary<string, string>();

// The parent is set before the position, so the position given is a world position: the Transform
// parent setter leaves the stored position alone, and the position setter moves any children by
// the same offset.
GameObject Obj(string name, Vector3 position = default, Transform parent = null, string tag = "Untagged") {
	var g = new GameObject(name) { tag = tag };
	g.transform.parent = parent;
	g.transform.position = position;
	return g;
}
GameObject Sphere(string name, Vector3 position, float radius, bool trigger, string tag = "Untagged", Transform parent = null) {
	var g = Obj(name, position, parent, tag);
	var c = g.AddComponent<SphereCollider>();
	c.radius = radius;
	c.isTrigger = trigger;
	return g;
}
GUIText Text(string name) => Obj(name).AddComponent<GUIText>();

// Preload builds the ad objects and the Preload script, which loads MainMenu after about one
// second (Job01 pins it between 0.9 and 1.1 s).
SceneManager.builders["Preload"] = () => {
	var leadbolt = Obj("LeadboltController").AddComponent<LeadBoltManager>();
	(leadbolt.AppAudio, leadbolt.AppAD, leadbolt.AppFireWorks) = ("audio-section", "display-section", "tracking-key");
	// The ad component is kept through the scenes, each of which looks it up by name.
	var admob = Obj("Admob");
	admob.AddComponent<AdmobAdTest>();
	UnityEngine.Object.DontDestroyOnLoad(admob);
	Obj("Preload").AddComponent<Preload>();
};

SceneManager.builders["MainMenu"] = () => {
	// Kept in menu so that the script below can press sound and play on it.
	menu = Obj("MainMenu").AddComponent<MainMenu>();
	menu.sound_btn = Obj("sound").AddComponent<Image>();
	(menu.soundON, menu.soundOff) = (new Sprite { name = "soundON" }, new Sprite { name = "soundOff" });
	menu.exitPanel = Obj("ExitPanel");
	// Hidden at the start; Job02 shows exit() turning it on and no() turning it off again.
	menu.exitPanel.SetActive(false);
};

SceneManager.builders["SelectLevel"] = () => {
	// Five children under each of UnLock and Lock, in level order, as Job04 builds them. With a
	// saved MaxLevel m, the first m + 1 UnLock children are shown; for example, m = 2 shows three.
	levels = Obj("SelectLevel").AddComponent<SelectLevelManager>();
	(levels.UnLock, levels.Lock, levels.panel) = (Obj("UnLock").transform, Obj("Lock").transform, Obj("Panel"));
	for (int i = 1; i <= 5; i++) {
		Obj("UnLock" + i, parent: levels.UnLock);
		Obj("Lock" + i, parent: levels.Lock);
	}
};

// Level 1: a straight track along z with three stations, each with a stop zone; the passenger
// wagon's doors are on its right, the station exits beyond them, and at station 2 three passengers
// wait on the left.
SceneManager.builders["Level1"] = () => {
	var track = Obj("Path1");
	// Fifteen points at z = 4, 8, ... 60, made children of Path1 in order; the engine starts at z
	// = 0, behind the first point.
	for (int z = 4; z <= 60; z += 4) Obj("point", new Vector3(0, 0, z), track.transform);
	var path = track.AddComponent<Path1>();
	throttle = Obj("Slider").AddComponent<Slider>();

	var myTrain = Obj("MyTrain");
	// Tagged Train because the waiting passengers' CubeShootMissile targets that tag; it is a
	// solid sphere of radius 1.5.
	var engineObject = Sphere("TrainEngine", Vector3.zero, 1.5f, false, "Train", myTrain.transform);
	var engine = engineObject.AddComponent<TrainEngine>();
	(engine.path, engine.speedValue) = (path, throttle);
	engine.TrainSound_out = engineObject.AddComponent<AudioSource>();
	engine.TrainRunSound_out = new AudioClip { name = "TrainRun" };
	engine.TrainCrashSound = engineObject.AddComponent<AudioSource>();
	// Four units behind the engine; SelfFrontTrain ties it to the engine on the same path and
	// slider.
	var wagon = Obj("Wagon_passenger_WS_01", new Vector3(0, 0, -4), myTrain.transform).AddComponent<Wagon_1>();
	(wagon.path, wagon.speedValue, wagon.SelfFrontTrain) = (path, throttle, engineObject);

	var prefabs = Obj("Prefabs");
	// The inactive parent keeps the template out of FindGameObjectsWithTag, which lists only
	// objects active in the hierarchy, so the counter below counts only passengers placed outside
	// Prefabs.
	prefabs.SetActive(false);
	var leaving = Sphere("Passenger", Vector3.zero, 0.2f, false, "Passenger", prefabs.transform);
	leaving.AddComponent<DownPassengerMovement>();
	var off = Obj("DownPassengers").AddComponent<DownPassengers>();
	// The same template six times, one for each door position.
	off.Passengers = Enumerable.Repeat(leaving, 6).ToArray();
	off.DownPositions = Enumerable.Range(0, 6).Select(i => {
		// Six doors at x = 1 and z = -5.25 to -2.75 in steps of 0.5, which is 1.25 behind to 1.25
		// ahead of the wagon's centre at z = -4. They are parented to the wagon so they move with
		// it, and turned to face +x, out of its right side.
		var door = Obj("Door" + i, new Vector3(1, 0, -5.25f + 0.5f * i), wagon.transform);
		door.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
		return door.transform;
	}).ToArray();

	float[] stops = { 12, 24, 36 };
	for (int i = 0; i < 3; i++) {
		// Each station has three triggers. The first, of radius 4, is tagged KHAVA for stations 1
		// and 2 and VLADI for station 3. The second, WholeStop, has radius 0.5 at the centre. The
		// third, StationIn, has radius 2.5 at x = 4, 5.3 before the centre; for the stop at z = 12
		// it sits at (4, 0, 6.7).
		Sphere("Station" + (i + 1), new Vector3(0, 0, stops[i]), 4, true, i < 2 ? "KHAVA" : "VLADI");
		Sphere("WholeStop", new Vector3(0, 0, stops[i]), 0.5f, true, "WholeStop");
		Sphere("StationIn", new Vector3(4, 0, stops[i] - 5.3f), 2.5f, true, "StationIn");
	}
	waiting = Obj("Passengers").transform;
	for (int i = 0; i < 3; i++) {
		// Three passengers at x = -2.3 and z = 22.2, 22.7 and 23.2, just before station 2 at z =
		// 24. Each is turned to face +x, towards the track, and each casts from its own object.
		var man = Sphere("Waiting" + i, new Vector3(-2.3f, 0, 22.2f + 0.5f * i), 0.3f, false, parent: waiting);
		man.transform.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
		man.AddComponent<Animation>();
		var walker = man.AddComponent<CubeShootMissile>();
		(walker.TargetTag, walker.Rayposition) = (new[] { "Train" }, man);
	}

	var panel = Obj("ControlPanel");
	var canvasObject = Obj("Canvas");
	var canvas = canvasObject.AddComponent<CanvasScript>();
	// The engine reaches the HUD through this object.
	engine.GUIManager = canvasObject;
	(canvas.TrainRunSound, canvas.Uipanel) = (engineObject, panel);
	(canvas.GameFailedScreen, canvas.GameSucessScreen) = (Obj("FailedScreen"), success = Obj("SuccessScreen"));
	// The control panel and both end screens start hidden; the watched values below print when
	// they turn on.
	foreach (var hidden in new[] { panel, canvas.GameFailedScreen, success }) hidden.SetActive(false);
	canvas.brake_btn = Obj("Brake").AddComponent<Image>();
	(canvas.brakeOn, canvas.brakeOff) = (new Sprite { name = "brakeOn" }, new Sprite { name = "brakeOff" });
	canvas.camera = new[] { Obj("MainCamera") };
	canvas.ControllRoom = new[] { Obj("ControlRoom1"), Obj("ControlRoom2") };
	// Both control-room views start hidden, leaving MainCamera as the only view.
	foreach (var room in canvas.ControllRoom) room.SetActive(false);

	var messages = Obj("GUITextManager").AddComponent<GUITextManager>();
	(messages._text, messages.Passenger_text, messages.Passenger_text_2) = (Text("Message"), Text("Greeting"), Text("BoardingMessage"));
	(messages.camera_screen, messages.UIControlPanel, messages.passengers) = (Obj("MessageCamera"), panel, waiting);

	// Cleared so that building Level1 again leaves a single set of readers.
	watched.Clear();
	watched.Add(("station", () => Global.StationNumber + " " + Global._state));
	// Adds up the rises in the count of active Passenger-tagged objects between reads and ignores
	// the falls, so passengers that appear and are later removed stay counted: counts of 0, 6, 3
	// and 0 give 6. The captured walking and gotOff carry over from one frame's read to the next.
	int walking = 0, gotOff = 0;
	watched.Add(("passengers off the train", () => {
		int now = GameObject.FindGameObjectsWithTag("Passenger").Length;
		gotOff += Math.Max(0, now - walking);
		walking = now;
		return (object)gotOff;
	}));
	watched.Add(("passengers on board", () => Global.Passenger_Number_2));
	watched.Add(("message", () => messages._text.text));
	watched.Add(("greeting", () => messages.Passenger_text.text));
	watched.Add(("boarding message", () => messages.Passenger_text_2.text));
	watched.Add(("control panel shown", () => panel.activeSelf));
	watched.Add(("game state", () => Global.gamestate));
	watched.Add(("success screen shown", () => success.activeSelf));
};

// Runs frames until the condition holds, printing what the watched values change to.
void Until(string what, Func<bool> done, float seconds = 120) {
	// t adds one frame's time per step, so the limit counts simulated seconds from this call, not
	// Time.time. done is checked before each step, so a condition that already holds runs no
	// frame.
	for (float t = 0; !done(); t += Host.frameTime) {
		// A quit request ends the run here too, with the same exception.
		if (t > seconds || Host.quit) throw new TimeoutException("no " + what + " after " + seconds + " s");
		Host.Step();
		foreach (var (label, read) in watched) {
			string value = read()?.ToString() ?? "";
			if (shown.TryGetValue(label, out var last) && last == value) continue;
			shown[label] = value;
			Console.WriteLine($"{Time.time,7:0.00}s  {label}: {value}");
		}
	}
}

Application.LoadLevel("Preload");
// The scene name alone would hold as soon as MainMenu loads; the time check also keeps the player
// waiting until 2.5 s of game time.
Until("main menu", () => Application.loadedLevelName == "MainMenu" && Time.time > 2.5f);
menu.sound();
// Job02 shows that one press makes SoundState false and sets AudioListener.pause.
Console.WriteLine($"player: sound (SoundState {Global.SoundState}, AudioListener.pause {AudioListener.pause}), then play");
menu.play();
Until("level select", () => Application.loadedLevelName == "SelectLevel" && Time.time > 4);
Console.WriteLine("player: Level 1");
levels.Level1();
Until("level 1", () => Application.loadedLevelName == "Level1");
// Waits past 6 s of game time before the first throttle.
Until("the start", () => Time.time > 6);
for (int station = 1; station <= 3; station++) {
	Console.WriteLine("player: throttle up");
	throttle.value = 0.99f;
	// StationNumber counts the stations reached, so on pass n this waits for station n in the
	// Reached state.
	Until("station " + station, () => Global.StationNumber == station && Global._state == Global.StationState.Reached);
	Console.WriteLine("player: throttle down");
	throttle.value = 0;
	// stoodSince is the time gearLevel last dropped to 0 and stayed there. Any frame with gear
	// above 0 resets it to float.MaxValue, which makes Time.time - stoodSince hugely negative. The
	// wait ends after 8 s of unbroken standstill and, at station 2, only once all three waiting
	// passengers are counted aboard. For example, gear 0 from 40.0 s ends it on the first frame
	// after 48.0 s.
	float stoodSince = float.MaxValue;
	Until("a stop at station " + station, () => {
		if (TrainEngine.gearLevel > 0) stoodSince = float.MaxValue;
		else stoodSince = Math.Min(stoodSince, Time.time);
		return Time.time - stoodSince > 8 && (station != 2 || Global.Passenger_Number_2 == waiting.childCount);
	});
}
Until("the success screen", () => success.activeSelf);
// Job09 shows that completing level 1 saves MaxLevel 1.
Console.WriteLine("saved MaxLevel: " + TrainSimulation.GlobalScript.getMaxLevel());
Console.WriteLine(Host.errors.Count == 0 ? "no script exception" : Host.errors.Count + " script exception(s)");
// Host.errors collects script exceptions; a single one makes the exit code 1.
return Host.errors.Count == 0 ? 0 : 1;
