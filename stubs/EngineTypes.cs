// Stand-in for the Unity engine's values and services (the engine is not rebuilt here): time, input
// that the host sets for a frame, maths, colours, the device, and PlayerPrefs kept in a plain file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1;
		/// <summary>
		/// Every frame lasts a fixed 0.02 s scaled by timeScale, unlike Unity, where deltaTime is
		/// the measured length of the last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f * timeScale; } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum KeyCode { None, Escape }

	/// <summary>The host sets the touches and the key that is down for one frame.</summary>
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static bool multiTouchEnabled;
		public static KeyCode keyDown;

		public static bool GetKeyDown(KeyCode key) {
			return key == keyDown;
		}
	}

	public static class Random {
		internal static readonly System.Random generator = new System.Random();

		public static int Range(int min, int max) {
			return generator.Next(min, max);
		}
	}

	public static class Mathf {
		public static float Abs(float f) {
			return System.Math.Abs(f);
		}

		public static float Max(float a, float b) {
			return System.Math.Max(a, b);
		}
	}

	public struct Vector2 {
		public float x, y;
		public static readonly Vector2 zero = new Vector2(0, 0);

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler(Vector3 euler) {
			return new Quaternion { eulerAngles = euler };
		}
	}

	public struct Color {
		public float r, g, b, a;
		public static readonly Color white = new Color(1, 1, 1), gray = new Color(0.5f, 0.5f, 0.5f),
			red = new Color(1, 0, 0), black = new Color(0, 0, 0);

		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color Lerp(Color x, Color y, float t) {
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
		}
	}

	public static class Screen {
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public static class Handheld {
		public static void Vibrate() {
			Host.Print("Handheld.Vibrate");
		}
	}

	/// <summary>Kept in memory and written to PlayerPrefs.txt in the working folder on each change.</summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, float> prefs = new Dictionary<string, float>();

		internal static void Load() {
			prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split(' '))
				.ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture)) : new Dictionary<string, float>();
		}

		static void Set(string key, float value) {
			prefs[key] = value;
			File.WriteAllLines(file, prefs.Select(p => p.Key + " " + p.Value.ToString(CultureInfo.InvariantCulture)));
		}

		/// <summary>
		/// Ints and floats share one store, and GetInt truncates a stored float; in Unity, GetInt
		/// on a key saved with SetFloat gives the default instead.
		/// </summary>
		public static int GetInt(string key) {
			return (int)GetFloat(key);
		}

		public static float GetFloat(string key) {
			return prefs.TryGetValue(key, out float value) ? value : 0;
		}

		public static void SetInt(string key, int value) {
			Set(key, value);
		}

		public static void SetFloat(string key, float value) {
			Set(key, value);
		}

		public static void DeleteAll() {
			prefs.Clear();
			File.Delete(file);
		}
	}
}
