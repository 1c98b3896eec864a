// Stand-in for the Unity engine, not Unity itself: its object model (objects, components, behaviours,
// transforms) and the engine's own part that a host drives: the frame step, scene loading, Invoke,
// coroutines, keys, and the trigger and collision messages that stand in for physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;

		public static T FindObjectOfType<T> () where T : class {
			foreach (GameObject go in Engine.objects) {
				T found = go.activeInHierarchy ? go.GetComponent<T> () : null;
				if (found != null) return found;
			}
			return null;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component> ();
		bool active = true;

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			bool wasActive = activeInHierarchy;
			active = value;
			if (wasActive != activeInHierarchy) Engine.Activated (this, value);
		}

		public T AddComponent<T> () where T : Component, new () {
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type componentType) {
			Component component = (Component)Activator.CreateInstance (componentType);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		public T[] GetComponents<T> () where T : class {
			return components.OfType<T> ().ToArray ();
		}

		public T GetComponent<T> () where T : class {
			foreach (Component c in components) if (c is T found) return found;
			return null;
		}

		public T GetComponentInParent<T> () where T : class {
			for (Transform t = transform; t != null; t = t.parent) {
				T found = t.gameObject.GetComponent<T> ();
				if (found != null) return found;
			}
			return null;
		}

		public T GetComponentInChildren<T> () where T : class {
			T found = GetComponent<T> ();
			// In this stub, inactive children are searched too, unlike Unity's
			// GetComponentInChildren(), which by default skips inactive objects.
			foreach (Transform child in transform.children) found = found ?? child.gameObject.GetComponentInChildren<T> ();
			return found;
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.objects.FirstOrDefault (go => go.activeInHierarchy && go.tag == tag);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T> () where T : class { return gameObject.GetComponent<T> (); }
		public T GetComponentInParent<T> () where T : class { return gameObject.GetComponentInParent<T> (); }
		public T GetComponentInChildren<T> () where T : class { return gameObject.GetComponentInChildren<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void Invoke (string methodName, float time) {
			Engine.invokes.Add (new Engine.Pending { target = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke () {
			Engine.invokes.RemoveAll (p => p.target == this);
		}

		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) Engine.coroutines.Add (routine);
		}

		public static void print (object message) {
			Debug.Log (message);
		}
	}

	public class Transform : Component {
		/// <summary>
		/// Position is stored on each object, so moving a parent does not move its children here,
		/// unlike Unity.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value.x, value.y, value.z); }
		}

		public Vector3 forward {
			get {
				double yaw = eulerAngles.y * Math.PI / 180, pitch = eulerAngles.x * Math.PI / 180;
				return new Vector3 ((float)(Math.Sin (yaw) * Math.Cos (pitch)), (float)-Math.Sin (pitch), (float)(Math.Cos (yaw) * Math.Cos (pitch)));
			}
		}

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform != null) parentTransform.children.Remove (this);
				parentTransform = value;
				if (value != null) value.children.Add (this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public void LookAt (Transform target) { LookAt (target.position); }

		public void LookAt (Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d.x == 0 && d.y == 0 && d.z == 0) return;
			double yaw = Math.Atan2 (d.x, d.z), pitch = -Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z));
			rotation = Quaternion.Euler ((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
		}
	}

	/// <summary>
	/// The engine's own part: what Unity does between the scripts' calls. A host registers
	/// sceneBuilder, loads the first scene and calls Step once a frame.
	/// </summary>
	public static class Engine {
		internal class Pending { public MonoBehaviour target; public string method; public float due; }

		public static readonly List<GameObject> objects = new List<GameObject> ();
		/// <summary>Creates the objects of the scene it is given the name of.</summary>
		public static Action<string> sceneBuilder;
		/// <summary>Set by Application.Quit.</summary>
		public static bool quit;
		internal static string sceneName = "", pendingScene;
		internal static AsyncOperation loading;
		internal static readonly List<Pending> invokes = new List<Pending> ();
		internal static readonly List<IEnumerator> coroutines = new List<IEnumerator> ();
		internal static readonly HashSet<string> keysUp = new HashSet<string> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>Runs one frame of the given seconds.</summary>
		public static void Step (float seconds) {
			if (loading != null && loading.allowSceneActivation && loading.progress >= 0.9f) {
				pendingScene = loading.scene;
				loading.isDone = true;
				loading = null;
			} else if (loading != null) {
				loading.progress = Math.Min (loading.progress + 0.3f, 0.9f);
			}
			if (pendingScene != null) Load (pendingScene);
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> behaviours = Behaviours ();
			foreach (MonoBehaviour b in behaviours) {
				if (!b.awoken && b.gameObject.activeInHierarchy) Wake (b);
			}
			foreach (MonoBehaviour b in behaviours) {
				if (!b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					Send (b, "Start");
				}
			}
			foreach (MonoBehaviour b in behaviours) {
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) Send (b, "Update");
			}
			keysUp.Clear ();
			foreach (Pending p in invokes.Where (p => p.due <= Time.time).OrderBy (p => p.due).ToList ()) {
				if (invokes.Remove (p)) Send (p.target, p.method);
			}
			foreach (IEnumerator routine in coroutines.ToList ()) {
				// Each coroutine advances exactly once per frame and the yielded value is never
				// read. A yield of WaitForSeconds therefore resumes the next frame here, unlike
				// Unity, which waits the given time.
				if (!routine.MoveNext ()) coroutines.Remove (routine);
			}
			foreach (MonoBehaviour b in behaviours) {
				// OnAnimatorIK goes to every started script on an active object, whether or not an
				// Animator is present; Unity calls it only from an Animator's IK pass.
				if (b.started && b.gameObject.activeInHierarchy) Send (b, "OnAnimatorIK");
			}
		}

		/// <summary>Presses and releases a key (named as KeyCode names it) during the next frame.</summary>
		public static void PressKey (string name) {
			keysUp.Add (name.ToLowerInvariant ());
		}

		/// <summary>other enters (or leaves) target's trigger: every script on target is told.</summary>
		public static void SendTrigger (GameObject target, GameObject other, bool enter) {
			Collider collider = other.GetComponent<Collider> () ?? other.AddComponent<Collider> ();
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour> ().ToList ()) {
				// Only target's scripts are told; Unity also sends the trigger message to the
				// scripts on the other object.
				Send (b, enter ? "OnTriggerEnter" : "OnTriggerExit", collider);
			}
		}

		/// <summary>other collides with target: every script on target is told.</summary>
		public static void SendCollision (GameObject target, GameObject other) {
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour> ().ToList ()) {
				Send (b, "OnCollisionEnter", new Collision { gameObject = other });
			}
		}

		/// <summary>The scene's scripts, in the order their objects were made.</summary>
		public static List<MonoBehaviour> Behaviours () {
			return objects.SelectMany (go => go.components.OfType<MonoBehaviour> ()).ToList ();
		}

		internal static void Activated (GameObject go, bool active) {
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour> ().ToList ()) {
				if (active && !b.awoken) Wake (b);
				else if (b.awoken) Send (b, active ? "OnEnable" : "OnDisable");
			}
			foreach (Transform child in go.transform.children.ToList ()) {
				if (child.gameObject.activeSelf) Activated (child.gameObject, active);
			}
		}

		static void Wake (MonoBehaviour b) {
			b.awoken = true;
			Send (b, "Awake");
			Send (b, "OnEnable");
		}

		static void Load (string name) {
			objects.Clear ();
			invokes.Clear ();
			coroutines.Clear ();
			sceneName = name;
			pendingScene = null;
			if (sceneBuilder != null) sceneBuilder (name);
		}

		/// <summary>Calls a script's method by name, public or private, as Unity sends its messages.</summary>
		internal static void Send (MonoBehaviour b, string method, params object[] args) {
			MethodInfo m;
			if (!methods.TryGetValue ((b.GetType (), method), out m)) {
				m = b.GetType ().GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault (info => info.Name == method && info.GetParameters ().Length == args.Length);
				methods[(b.GetType (), method)] = m;
			}
			if (m == null) return;
			try {
				m.Invoke (b, args);
			} catch (TargetInvocationException e) {
				Debug.LogError (b.GetType ().Name + "." + method + ": " + e.InnerException.GetType ().Name + ": " + e.InnerException.Message);
			}
		}
	}
}
