// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI): the members the game's scripts call,
// and Engine, the frame loop that the host (example/, tests/) steps after building the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		// The object leaves the scene at the end of the frame, and its coroutines and invokes stop.
		public static void Destroy (GameObject obj) {
			Engine.destroyed.Add (obj);
		}

		/// <summary>
		/// Copies only the original's components, not its children, unlike Unity, which clones the
		/// whole hierarchy.
		/// </summary>
		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			GameObject clone = new GameObject (original.name + "(Clone)");
			clone.tag = original.tag;
			clone.transform.position = position;
			foreach (Component component in original.components.Where (c => !(c is Transform)))
				clone.components.Add (component.Copy (clone));
			return clone;
		}

		/// <summary>
		/// Searches the scene's GameObjects themselves, so only T of GameObject finds anything.
		/// Unity instead returns the loaded active objects, components included, of type T.
		/// </summary>
		public static T[] FindObjectsOfType<T> () {
			return Engine.scene.Where (o => o.activeInHierarchy).OfType<T> ().ToArray ();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.scene.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find (string name) {
			return Engine.scene.FirstOrDefault (o => o.name == name && o.activeInHierarchy);
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new() {
			T component = new T ();
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public void SendMessage (string methodName, SendMessageOptions options) {
			SendMessage (methodName, null, options);
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour> ().ToList ())
				received |= Engine.Call (behaviour, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log ("SendMessage " + methodName + " has no receiver!");
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}

		internal Component Copy (GameObject owner) {
			Component copy = (Component)MemberwiseClone ();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) {
			Engine.Resume (new Engine.Timer { owner = this, routine = routine });
		}

		public void Invoke (string methodName, float time) {
			InvokeRepeating (methodName, time, 0);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Engine.timers.Add (new Engine.Timer { owner = this, method = methodName, due = Engine.time + time, repeat = repeatRate });
		}
	}

	public class WaitForSeconds {
		public readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Transform : Component {
		public Vector3 position;
		Transform _parent;
		readonly List<Transform> children = new List<Transform> ();

		public Transform parent {
			get { return _parent; }
			// Setting null throws here and the old parent keeps the child, unlike Unity, where
			// null detaches the object to the root.
			set { _parent = value; value.children.Add (this); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index) {
			return children[index];
		}

		public Transform FindChild (string name) {
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}
	}

	// A circle in x and y: two that start to overlap both get OnTriggerEnter2D.
	public class Collider2D : Behaviour {
		/// <summary>
		/// Overlaps fire here with no trigger flag or Rigidbody2D, unlike Unity, which needs a
		/// trigger collider and a Rigidbody2D on one of the pair.
		/// </summary>
		public float radius = 0.5f;
	}

	public class Camera : Behaviour {
		/// <summary>
		/// An identity scale here, unlike Unity, where the projection follows the camera's field of
		/// view and clip planes.
		/// </summary>
		public Matrix4x4 projectionMatrix = Matrix4x4.Scale (new Vector3 (1, 1, 1));

		public static Camera main {
			get { return Engine.scene.FirstOrDefault (o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera> (); }
		}
	}

	public class AudioClip : Object { }

	public class Sprite : Object { }

	public class SpriteRenderer : Behaviour { }

	public class AudioSource : Behaviour {
		public AudioClip clip;

		public void Play () {
			if (enabled && gameObject.activeInHierarchy)
				Debug.Log ("Sound: " + clip.name);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString () {
			return FormattableString.Invariant ($"({x:F2}, {y:F2}, {z:F2})");
		}
	}

	public struct Quaternion {
		public static Quaternion identity;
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

	public struct Matrix4x4 {
		float[] m;

		public float this[int row, int column] { get { return m[row * 4 + column]; } }

		public static Matrix4x4 Scale (Vector3 v) {
			return new Matrix4x4 { m = new float[] { v.x, 0, 0, 0, 0, v.y, 0, 0, 0, 0, v.z, 0, 0, 0, 0, 1 } };
		}

		public static Matrix4x4 operator * (Matrix4x4 a, Matrix4x4 b) {
			Matrix4x4 product = new Matrix4x4 { m = new float[16] };
			for (int i = 0; i < 16; i++)
				for (int k = 0; k < 4; k++)
					product.m[i] += a[i / 4, k] * b[k, i % 4];
			return product;
		}
	}

	// Set by the host.
	public static class Screen {
		public static int width = 480, height = 800;
	}

	public static class Time {
		/// <summary>
		/// Fixed for every frame, unlike Unity, where it is the measured length of the last frame.
		/// </summary>
		public static float deltaTime = 1 / 60f;
	}

	public static class Random {
		static readonly System.Random generator = new System.Random ();

		public static int Range (int min, int max) {
			return generator.Next (min, max);
		}
	}

	public enum KeyCode { Escape }

	// The host sets a key or a click for one frame.
	public static class Input {
		public static KeyCode? keyDown;
		public static bool mouseButtonDown;
		public static Vector3 mousePosition;

		public static bool GetKeyDown (KeyCode key) {
			return keyDown == key;
		}

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && mouseButtonDown;
		}
	}

	public static class Application {
		public static bool quit;

		/// <summary>
		/// Only sets a flag that the host polls, unlike Unity, which closes the player.
		/// </summary>
		public static void Quit () {
			quit = true;
			Debug.Log ("Application quit");
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	// Kept in a file in the working directory, so that the values outlive the run.
	public static class PlayerPrefs {
		const string path = "PlayerPrefs.txt";

		static Dictionary<string, int> Load () {
			if (!File.Exists (path))
				return new Dictionary<string, int> ();
			return File.ReadAllLines (path).Select (l => l.Split ('=')).ToDictionary (p => p[0], p => int.Parse (p[1]));
		}

		public static int GetInt (string key, int defaultValue) {
			return Load ().TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Dictionary<string, int> values = Load ();
			values[key] = value;
			File.WriteAllLines (path, values.Select (p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>
	/// Unity's part: the scene's objects and its frame loop, 1/60 s a frame.
	/// </summary>
	public static class Engine {
		public static readonly List<GameObject> scene = new List<GameObject> ();
		public static double time;
		internal static readonly List<GameObject> destroyed = new List<GameObject> ();
		internal static readonly List<Timer> timers = new List<Timer> ();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();

		// A coroutine waiting to resume, or a method invoked by name.
		internal class Timer {
			public MonoBehaviour owner;
			public IEnumerator routine;
			public string method;
			public double due;
			public float repeat;
		}

		public static void Reset () {
			scene.Clear ();
			destroyed.Clear ();
			timers.Clear ();
			touching.Clear ();
			time = 0;
		}

		public static void Run (float seconds) {
			for (double end = time + seconds - 1e-6; time < end;)
				Step ();
		}

		public static void Step () {
			time += Time.deltaTime;
			List<MonoBehaviour> live = Active<MonoBehaviour> ();
			foreach (MonoBehaviour behaviour in live.Where (b => !b.awoken)) {
				behaviour.awoken = true;
				Call (behaviour, "Awake", null);
			}
			foreach (MonoBehaviour behaviour in live.Where (b => b.enabled && !b.started)) {
				behaviour.started = true;
				Call (behaviour, "Start", null);
			}
			foreach (MonoBehaviour behaviour in live.Where (b => b.enabled))
				Call (behaviour, "Update", null);

			foreach (Timer timer in timers.Where (t => t.due <= time + 1e-6).ToList ()) {
				if (timer.routine != null) {
					timers.Remove (timer);
					Resume (timer);
				}
				else {
					Call (timer.owner, timer.method, null);
					if (timer.repeat > 0)
						timer.due += timer.repeat;
					else
						timers.Remove (timer);
				}
			}

			// Triggers are checked after Update and timers, unlike Unity, which runs physics and
			// its trigger messages before Update.
			List<Collider2D> colliders = Active<Collider2D> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					float dx = a.transform.position.x - b.transform.position.x, dy = a.transform.position.y - b.transform.position.y;
					if (dx * dx + dy * dy >= (a.radius + b.radius) * (a.radius + b.radius))
						touching.Remove ((a, b));
					else if (touching.Add ((a, b))) {
						a.gameObject.SendMessage ("OnTriggerEnter2D", b, SendMessageOptions.DontRequireReceiver);
						b.gameObject.SendMessage ("OnTriggerEnter2D", a, SendMessageOptions.DontRequireReceiver);
					}
				}

			foreach (GameObject gone in destroyed) {
				scene.Remove (gone);
				// Only Destroy stops timers and coroutines here. In Unity, deactivating an object
				// with SetActive(false) also stops its coroutines.
				timers.RemoveAll (t => t.owner.gameObject == gone);
			}
			destroyed.Clear ();
			Input.keyDown = null;
			Input.mouseButtonDown = false;
		}

		// The components of type T on the scene's active objects.
		static List<T> Active<T> () {
			return scene.Where (o => o.activeInHierarchy).SelectMany (o => o.components.OfType<T> ()).ToList ();
		}

		// Runs a coroutine to its next yield and schedules the one after.
		internal static void Resume (Timer timer) {
			if (timer.routine.MoveNext ()) {
				timer.due = time + ((timer.routine.Current as WaitForSeconds)?.seconds ?? 0);
				timers.Add (timer);
			}
		}

		// Calls a method by name, private ones too, with no argument or one.
		internal static bool Call (object target, string name, object argument) {
			MethodInfo method = target.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault (m => m.Name == name && m.GetParameters ().Length == (argument == null ? 0 : 1));
			method?.Invoke (target, argument == null ? null : new[] { argument });
			return method != null;
		}
	}
}

namespace UnityEngine.UI {

	public class Image : MonoBehaviour {
		public Color color = new Color (1, 1, 1, 1);
		public Sprite sprite;
	}

	public class Text : MonoBehaviour {
		public string text = "";
		public Color color = new Color (1, 1, 1, 1);
	}
}
