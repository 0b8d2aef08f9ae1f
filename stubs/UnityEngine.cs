// Stand-in for the Unity engine: only the objects, components and calls that the game's scripts
// and the example use, and the host's part (Host.Run) that steps a scene as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			// Only GameObjects are instantiated. The copy is active, with its own Transform and
			// copies of the original's components.
			GameObject source = (GameObject)original;
			// Unity keeps the original's active state and clones its child objects. Here the copy
			// is always active and gets no children.
			GameObject copy = new GameObject (source.name + "(Clone)");
			copy.tag = source.tag;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Component c in source.components) {
				Component k = (Component)c.MemberwiseClone ();
				k.gameObject = copy;
				MonoBehaviour mb = k as MonoBehaviour;
				if (mb != null) {
					mb.started = false;
					mb.routines = new List<(IEnumerator, float)> ();
				}
				copy.components.Add (k);
			}
			return copy;
		}

		public static void Destroy(Object obj){
			// The object leaves at once, unlike Unity, which destroys it at the end of the frame.
			// Passing a component throws an invalid cast here, while Unity removes that component.
			Host.objects.Remove ((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target){
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component> ();
		internal bool kept;
		private bool active = true;

		public GameObject(string name){
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			Host.objects.Add (this);
		}

		public bool activeSelf { get { return active; } }

		public void SetActive(bool value){
			// No OnEnable or OnDisable is called here, unlike Unity.
			active = value;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T>() where T : class {
			// The Transform is not in components, so GetComponent<Transform> gives null here,
			// unlike Unity, which returns the object's transform.
			return components.OfType<T> ().FirstOrDefault ();
		}

		public static GameObject Find(string name){
			return Host.objects.FirstOrDefault (o => o.active && o.name == name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }

		public T GetComponent<T>() where T : class {
			return gameObject.GetComponent<T> ();
		}
	}

	/// <summary>
	/// Only a parent's position is inherited; rotation and scale are the object's own.
	/// </summary>
	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		private Transform parent;

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent == null ? value : value - parent.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } }
		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}
		public Vector3 forward { get { return localRotation * new Vector3 (0, 0, 1); } }

		public void SetParent(Transform parent, bool worldPositionStays){
			Vector3 world = position;
			this.parent = parent;
			if (worldPositionStays) {
				position = world;
			}
		}

		public void LookAt(Transform target){
			localRotation = Quaternion.LookRotation (target.position - position);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;
		internal List<(IEnumerator routine, float wake)> routines = new List<(IEnumerator, float)> ();

		/// <summary>
		/// The first part runs at once; after a WaitForSeconds the rest waits for that time.
		/// </summary>
		public void StartCoroutine(IEnumerator routine){
			if (routine.MoveNext ()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				// A routine started during a step's Start, FixedUpdate or Update that yields
				// anything but WaitForSeconds resumes in that same step here, unlike Unity, where
				// yield null waits for the next frame.
				routines.Add ((routine, Time.time + (wait == null ? 0f : wait.seconds)));
			}
		}

		internal void RunCoroutines(){
			foreach (var r in routines.ToArray ()) {
				if (Time.time >= r.wake - 0.001f) {
					routines.Remove (r);
					StartCoroutine (r.routine);
				}
			}
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	public class Camera : Component {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public float pitch = 1f, volume = 1f;
		public int oneShots;

		public void PlayOneShot(AudioClip clip, float volumeScale){
			// Nothing plays here, and clip and volumeScale are ignored; only the count rises.
			oneShots++;
		}
	}

	public class ParticleSystem : Component {
		private float rate = 10f;

		public EmissionModule emission { get { return new EmissionModule (this); } }

		/// <summary>
		/// A view on its particle system, so what it sets writes through as in Unity.
		/// </summary>
		public struct EmissionModule {
			private ParticleSystem system;

			internal EmissionModule(ParticleSystem system){
				this.system = system;
			}

			public MinMaxCurve rateOverTime {
				get { return system.rate; }
				set { system.rate = value.constant; }
			}
		}

		public struct MinMaxCurve {
			public float constant;

			public static implicit operator MinMaxCurve(float constant){
				return new MinMaxCurve { constant = constant };
			}
		}
	}

	/// <summary>
	/// An axis-aligned box of size around its object's position.
	/// </summary>
	public class Collider : Component {
		public Vector3 size = new Vector3 (1, 1, 1);

		internal bool overlaps(Collider other){
			Vector3 d = transform.position - other.transform.position;
			return Math.Abs (d.x) * 2 < size.x + other.size.x
				&& Math.Abs (d.y) * 2 < size.y + other.size.y
				&& Math.Abs (d.z) * 2 < size.z + other.size.z;
		}
	}

	public static class Time {
		public static float deltaTime = 0.02f;
		public static float time;
	}

	public static class Input {
		private static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static float GetAxis(string axisName){
			// An axis that was never set gives 0 here, unlike Unity, which throws for an axis that
			// is not set up.
			return axes.GetValueOrDefault (axisName);
		}

		public static void SetAxis(string axisName, float value){
			axes [axisName] = value;
		}

		internal static void Reset(){
			axes.Clear ();
		}
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public static class PlayerPrefs {
		private static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt(string key, int defaultValue = 0){
			return ints.GetValueOrDefault (key, defaultValue);
		}

		public static void SetInt(string key, int value){
			ints [key] = value;
		}

		public static void DeleteAll(){
			ints.Clear ();
		}
	}

	public static class Debug {
		public static void Log(object message){
			Console.WriteLine (message);
		}
	}

	/// <summary>
	/// The host's part: it runs the scene in fixed steps of Time.deltaTime. Each step calls Start
	/// once on each active component not yet started, then FixedUpdate, OnTriggerEnter for boxes
	/// that begin to overlap, Update and the waiting coroutines.
	/// </summary>
	public static class Host {
		/// <summary>The scene that SceneManager.LoadScene asked for last.</summary>
		public static string scene;
		internal static List<GameObject> objects = new List<GameObject> ();
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)> ();

		public static void Run(int steps){
			for (int s = 0; s < steps; s++) {
				Social.localUser.Answer ();
				foreach (MonoBehaviour mb in active<MonoBehaviour> ()) {
					if (!mb.started && live (mb)) {
						mb.started = true;
						call (mb, "Start");
					}
				}
				foreach (MonoBehaviour mb in active<MonoBehaviour> ()) {
					call (mb, "FixedUpdate");
				}
				triggers ();
				foreach (MonoBehaviour mb in active<MonoBehaviour> ()) {
					call (mb, "Update");
				}
				foreach (MonoBehaviour mb in active<MonoBehaviour> ()) {
					if (live (mb)) {
						mb.RunCoroutines ();
					}
				}
				Time.time += Time.deltaTime;
			}
		}

		/// <summary>Clears the scene, the saved values and the services' state.</summary>
		public static void Reset(){
			objects.Clear ();
			touching.Clear ();
			PlayerPrefs.DeleteAll ();
			Input.Reset ();
			Random.InitState (0);
			Social.Reset ();
			Billing.paid = false;
			Time.time = 0f;
			Screen.width = 1280;
			Screen.height = 720;
			scene = null;
		}

		internal static void LoadScene(string name){
			scene = name;
			objects.RemoveAll (o => !o.kept);
		}

		private static List<T> active<T>(){
			return objects.Where (o => o.activeSelf).SelectMany (o => o.components.OfType<T> ()).ToList ();
		}

		private static bool live(Component c){
			return c.gameObject.activeSelf && objects.Contains (c.gameObject);
		}

		private static void triggers(){
			List<Collider> colliders = active<Collider> ();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders [i], b = colliders [j];
					if (!live (a) || !live (b) || !a.overlaps (b)) {
						continue;
					}
					now.Add ((a, b));
					if (!touching.Contains ((a, b))) {
						enter (a, b);
						enter (b, a);
					}
				}
			}
			touching = now;
		}

		private static void enter(Collider self, Collider other){
			foreach (MonoBehaviour mb in self.gameObject.components.OfType<MonoBehaviour> ().ToList ()) {
				call (mb, "OnTriggerEnter", other);
			}
		}

		// Unity finds these methods by name, private ones included.
		private static void call(MonoBehaviour mb, string method, params object[] args){
			if (!mb.started || !live (mb)) {
				return;
			}
			MethodInfo m = mb.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null) {
				m.Invoke (mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
		public Color color;
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager {
		/// <summary>Every object not kept with DontDestroyOnLoad leaves with the old scene.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode){
			// The mode is ignored here, so Additive also clears the scene, and the load happens at
			// once. Unity keeps the old scene with Additive and loads at the next frame.
			Host.LoadScene (sceneName);
		}
	}
}
