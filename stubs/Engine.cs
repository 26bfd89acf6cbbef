// Stand-in for the Unity engine's objects and life cycle (the engine is not rebuilt here): one open
// scene of GameObjects, Awake/Start/FixedUpdate/Update/coroutines/OnGUI found by name, frames of
// 0.02 s that the host runs, prefabs under Resources and scene loads by the host's builder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>The host's side of the engine: the scene, the frames, and what the stand-ins print.</summary>
	public static class Host {
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly List<string> Log = new List<string>();
		public static bool Quitting;
		internal static bool Loading;
		internal static readonly List<Component> Starting = new List<Component>();
		static Action builder;

		/// <summary>Starts the program: time runs, PlayerPrefs are read from their file, the scene is built.</summary>
		public static void Open(Action build) {
			builder = build;
			Quitting = false;
			Time.timeScale = 1;
			PlayerPrefs.Load();
			Load();
		}

		static void Load() {
			Loading = false;
			Objects.Clear();
			Starting.Clear();
			builder();
			StartAdded();
		}

		public static void Print(string call, params object[] args) {
			string line = call + "(" + string.Join(", ", args) + ")";
			Log.Add(line);
			Console.WriteLine(line);
		}

		/// <summary>A script's method found by name, as Unity finds them, private ones included.</summary>
		internal static MethodInfo Method(Component c, string method) {
			return c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		/// <summary>Calls the named method if the component has one; an exception is printed, as Unity logs it.</summary>
		internal static bool Send(Component c, string method, object value = null) {
			MethodInfo m = Method(c, method);
			if (m == null) {
				return false;
			}
			Try(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }));
			return true;
		}

		static void Try(Action a) {
			try {
				a();
			} catch (Exception e) {
				Print("Exception", (e.InnerException ?? e).Message);
			}
		}

		static IEnumerable<Behaviour> Running() {
			return Objects.ToArray().Where(o => o.activeSelf && Objects.Contains(o))
				.SelectMany(o => o.components.ToArray()).OfType<Behaviour>().Where(b => b.started && b.enabled);
		}

		/// <summary>Start runs once before a component's first frame, in the order the components were added.</summary>
		static void StartAdded() {
			Component[] starting = Starting.ToArray();
			Starting.Clear();
			foreach (Component c in starting.Where(c => Objects.Contains(c.gameObject))) {
				c.started = true;
				Send(c, "Start");
			}
		}

		public static void Frame() {
			StartAdded();
			foreach (Behaviour b in Running()) {
				Send(b, "FixedUpdate");
			}
			foreach (Behaviour b in Running()) {
				Send(b, "Update");
			}
			foreach (MonoBehaviour b in Running().OfType<MonoBehaviour>()) {
				Try(b.StepCoroutines);
			}
			foreach (Behaviour b in Running()) {
				Send(b, "OnGUI");
			}
			Input.touches = new Touch[0];
			Input.keyDown = KeyCode.None;
			if (Loading) {
				Load();
			}
		}

		public static void Run(float seconds) {
			for (float t = 0; t < seconds; t += 0.02f) {
				Frame();
			}
		}
	}

	public class Object {
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject from = (GameObject)original;
			GameObject go = new GameObject(from.name + "(Clone)") { tag = from.tag };
			go.transform.localPosition = position;
			go.transform.localEulerAngles = rotation.eulerAngles;
			go.transform.localScale = from.transform.localScale;
			foreach (Component c in from.components.Where(c => !(c is Transform))) {
				go.Attach(c.Copy());
			}
			return go;
		}

		public static void Destroy(Object obj) {
			Host.Objects.Remove(obj as GameObject);
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		/// <summary>A new object joins the open scene.</summary>
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.Objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public void SetActive(bool value) {
			active = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)Attach(new T());
		}

		internal Component Attach(Component c) {
			c.gameObject = this;
			c.started = false;
			components.Add(c);
			Host.Send(c, "Awake");
			Host.Starting.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name) {
			return Host.Objects.FirstOrDefault(o => o.active && o.name == name);
		}

		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				received |= Host.Send(c, methodName, value);
			}
			if (!received) {
				Host.Print("SendMessage", methodName, "no receiver");
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal Component Copy() {
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component {
		public Transform parent;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		class Routine {
			public IEnumerator steps;
			public string name;
			public float wait;
		}
		List<Routine> routines;

		/// <summary>Runs the coroutine to its first yield at once; the frames run the rest.</summary>
		public void StartCoroutine(IEnumerator routine) {
			Begin(new Routine { steps = routine });
		}

		public void StartCoroutine(string methodName) {
			Begin(new Routine { steps = (IEnumerator)Host.Method(this, methodName).Invoke(this, null), name = methodName });
		}

		public void StopCoroutine(string methodName) {
			routines?.RemoveAll(r => r.name == methodName);
		}

		void Begin(Routine r) {
			(routines ??= new List<Routine>()).Add(r);
			Advance(r);
		}

		void Advance(Routine r) {
			if (!r.steps.MoveNext()) {
				routines.Remove(r);
				return;
			}
			WaitForSeconds w = r.steps.Current as WaitForSeconds;
			r.wait = w == null ? 0 : w.seconds;
		}

		internal void StepCoroutines() {
			foreach (Routine r in routines?.ToArray() ?? new Routine[0]) {
				if (routines.Contains(r) && (r.wait -= Time.deltaTime) <= 0) {
					Advance(r);
				}
			}
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Collider : Behaviour {
	}

	public class BoxCollider : Collider {
	}

	public class Camera : Behaviour {
	}

	public class AudioSource : Behaviour {
		public void Play() {
			Host.Print("AudioSource.Play", gameObject.name);
		}
	}

	public static class Resources {
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>Host side: takes the object out of the scene and keeps it as the prefab at that path.</summary>
		public static void Add(string path, GameObject prefab) {
			Host.Objects.Remove(prefab);
			prefabs[path] = prefab;
		}

		public static Object Load(string path) {
			return prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
		}
	}

	public static class Application {
		public static int loadedLevel { get { return 0; } }

		/// <summary>The scene is emptied and built again at the end of the frame.</summary>
		public static void LoadLevel(int level) {
			Host.Loading = true;
		}

		public static void Quit() {
			if (Host.Quitting) {
				return;
			}
			Host.Quitting = true;
			foreach (Component c in Host.Objects.ToArray().SelectMany(o => o.components.ToArray())) {
				Host.Send(c, "OnApplicationQuit");
			}
		}
	}
}
