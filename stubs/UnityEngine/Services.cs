// Stand-in for Unity's services: scenes, saved prefs, screen, input, audio, animation, looks and
// the log. There is no renderer and no sound device: what would be shown or heard is kept or printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public static class Application {
		public static string loadedLevelName { get; internal set; }

		// Removes the scene's objects, all but those kept by DontDestroyOnLoad, and runs the builder
		// that the host registered for the new scene.
		public static void LoadLevel(string name) {
			Console.WriteLine("[scene] " + name);
			foreach (var g in GameObject.all.ToList())
				if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad) g.Remove();
			loadedLevelName = name;
			if (SceneManager.builders.TryGetValue(name, out var build)) build();
		}

		public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }

		public static void Quit() {
			Console.WriteLine("[quit]");
			Host.quit = true;
		}

		// No renderer: the screenshot is a blank 1x1 placeholder image.
		public static void CaptureScreenshot(string filename) {
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
		}
	}

	// Values are kept in a file of key=value lines, so they survive a restart.
	public static class PlayerPrefs {
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		// Stand-in addition: the file the values live in; setting it reads that file afresh.
		public static string path { get => file; set { file = value; values = null; } }

		static Dictionary<string, int> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) => Values.TryGetValue(key, out int v) ? v : 0;

		public static void SetInt(string key, int value) {
			Values[key] = value;
			File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Screen {
		public static int width { get; private set; } = 800;
		public static int height { get; private set; } = 480;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
	}

	public static class RenderSettings {
		public static Material skybox;
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Font : Object { }

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public static class AudioListener {
		public static bool pause;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool mute;
		public void Play() { Console.WriteLine("[audio] " + name + " plays " + clip?.name); }
		public void PlayOneShot(AudioClip oneShot) { Console.WriteLine("[audio] " + name + " plays " + oneShot?.name + " once"); }
	}

	public class Animation : Behaviour {
		string playing;
		public void CrossFade(string animation) { playing = animation; }
		public bool IsPlaying(string animation) => playing == animation;
	}

	public enum FontStyle { Normal, Bold }

	public class GUIText : Behaviour {
		public string text;
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public Vector2 pixelOffset;
		public Material material = new Material();
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
	}
}

namespace UnityEngine.UI {
	public class Slider : Behaviour {
		float v;
		public float value { get => v; set => v = Math.Clamp(value, 0f, 1f); }
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}
}

namespace UnityEngine.SceneManagement {
	// Stand-in addition, not Unity's API: engine scenes are not written, so the host registers code
	// that builds each scene's objects; Application.LoadLevel runs it.
	public static class SceneManager {
		public static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
	}
}
