// Stand-in for the Unity engine, the host, which can't be had here: values, time, input, logging,
// the application, prefs, resources and audio; only what the game and its start call, 2D only.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3 {
		public float x, y, z;

		public static readonly Vector3 zero = new Vector3(0, 0, 0), right = new Vector3(1, 0, 0), left = new Vector3(-1, 0, 0),
			up = new Vector3(0, 1, 0), down = new Vector3(0, -1, 0), forward = new Vector3(0, 0, 1), back = new Vector3(0, 0, -1);

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public override string ToString () {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>
	/// A rotation about z only, in degrees: positive is counter-clockwise.
	/// </summary>
	public struct Quaternion {
		internal float angle;

		public static readonly Quaternion identity = new Quaternion(0);

		internal Quaternion (float angle) {
			this.angle = angle;
		}

		public static Quaternion AngleAxis (float angle, Vector3 axis) {
			return new Quaternion(angle * axis.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			double a = q.angle * Math.PI / 180;
			return new Vector3((float)(v.x * Math.Cos(a) - v.y * Math.Sin(a)), (float)(v.x * Math.Sin(a) + v.y * Math.Cos(a)), v.z);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Random {
		private static System.Random RANDOM = new System.Random();

		public static void InitState (int seed) {
			RANDOM = new System.Random(seed);
		}

		public static float Range (float min, float max) {
			return min + (max - min) * (RANDOM.Next(16777217) / 16777216f);
		}

		public static int Range (int min, int max) {
			return RANDOM.Next(min, max);
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine(message);
		}

		public static void LogError (object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get { return 0.02f; } }
	}

	public enum KeyCode { Escape }

	public static class Input {
		private static HashSet<string> PRESSED = new HashSet<string>(), DOWN = new HashSet<string>();

		/// <summary>
		/// The host presses a button or key; the game sees it down in the next frame only.
		/// </summary>
		public static void Press (string name) {
			PRESSED.Add(name);
		}

		internal static void NextFrame () {
			DOWN = PRESSED;
			PRESSED = new HashSet<string>();
		}

		public static bool GetButtonDown (string buttonName) {
			return DOWN.Contains(buttonName);
		}

		public static bool GetKeyDown (KeyCode key) {
			return DOWN.Contains(key.ToString());
		}
	}

	public static class Application {
		/// <summary>
		/// No browser here: the address is printed.
		/// </summary>
		public static void OpenURL (string url) {
			Console.WriteLine("[open] " + url);
		}

		public static void Quit () {
			Engine.QUIT = true;
		}

		public static void LoadLevel (string name) {
			Action build;
			if(Engine.LEVELS.TryGetValue(name, out build)) {
				Engine.Load(build);
			} else {
				Debug.LogError("Level '" + name + "' is not registered, nothing loaded");
			}
		}
	}

	/// <summary>
	/// Kept in a file, so that they outlive the program; PATH points elsewhere and drops what was read.
	/// </summary>
	public static class PlayerPrefs {
		private static string FILE = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		private static Dictionary<string, int> PREFS;

		public static string PATH {
			get { return FILE; }
			set { FILE = value; PREFS = null; }
		}

		private static Dictionary<string, int> Prefs () {
			if(PREFS == null) {
				PREFS = File.Exists(FILE) ? File.ReadAllLines(FILE).Select(l => l.Split('=')).ToDictionary(kv => kv[0], kv => int.Parse(kv[1])) : new Dictionary<string, int>();
			}
			return PREFS;
		}

		public static int GetInt (string key, int defaultValue) {
			int value;
			return Prefs().TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Prefs()[key] = value;
		}

		public static void Save () {
			File.WriteAllLines(FILE, Prefs().Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	/// <summary>
	/// A blank placeholder: no sound files ship.
	/// </summary>
	public class AudioClip : Object {
	}

	public static class Resources {
		public static Object Load (string path) {
			return new AudioClip { name = path };
		}
	}

	public class AudioSource : Component {
		/// <summary>
		/// No sound device here: the clip is printed.
		/// </summary>
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
			Console.WriteLine("[sound] " + clip.name);
		}
	}
}
