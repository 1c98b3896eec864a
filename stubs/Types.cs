// Stand-in for the Unity engine, not Unity itself: the math, time, saved settings, application,
// input, logging and component types that the game's scripts call, with the members they call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	/// <summary>A rotation kept as its Euler angles in degrees, each from 0 to 360.</summary>
	public struct Quaternion {
		public Vector3 eulerAngles;

		public static Quaternion Euler (float x, float y, float z) {
			return new Quaternion { eulerAngles = new Vector3 (Wrap (x), Wrap (y), Wrap (z)) };
		}

		static float Wrap (float angle) {
			angle %= 360f;
			return angle < 0 ? angle + 360f : angle;
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random ();
		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	/// <summary>
	/// Saved ints, kept in a plain text file (one key=value a line) that Save writes and the next run
	/// reads: playerprefs.txt in the working folder, or the file that PLAYERPREFS_FILE names.
	/// </summary>
	public static class PlayerPrefs {
		static readonly string file = Environment.GetEnvironmentVariable ("PLAYERPREFS_FILE") ?? "playerprefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, int> ();
					if (File.Exists (file)) {
						foreach (string line in File.ReadAllLines (file).Where (l => l.Contains ('='))) {
							int split = line.LastIndexOf ('=');
							values[line.Substring (0, split)] = int.Parse (line.Substring (split + 1));
						}
					}
				}
				return values;
			}
		}

		public static int GetInt (string key, int defaultValue = 0) {
			int value;
			return Values.TryGetValue (key, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) { Values[key] = value; }
		public static bool HasKey (string key) { return Values.ContainsKey (key); }
		public static void DeleteAll () { Values.Clear (); }

		public static void Save () {
			File.WriteAllLines (file, Values.Select (kv => kv.Key + "=" + kv.Value));
		}
	}

	public static class Application {
		public static void LoadLevel (string name) { SceneManagement.SceneManager.LoadScene (name); }
		/// <summary>
		/// Only prints the URL to the console; Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("Open URL: " + url); }

		/// <summary>
		/// Sends OnApplicationQuit to the active behaviours and only sets Engine.quit; Unity closes
		/// the running player instead.
		/// </summary>
		public static void Quit () {
			foreach (MonoBehaviour b in Engine.Behaviours ()) {
				if (b.gameObject.activeInHierarchy) Engine.Send (b, "OnApplicationQuit");
			}
			Engine.quit = true;
		}
	}

	public enum ScreenOrientation { LandscapeLeft }

	public static class Screen {
		public static ScreenOrientation orientation;
	}

	public enum KeyCode { Escape }

	public static class Input {
		public static bool GetKeyUp (KeyCode key) { return GetKeyUp (key.ToString ()); }
		public static bool GetKeyUp (string name) { return Engine.keysUp.Contains (name.ToLowerInvariant ()); }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	public class AsyncOperation {
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class MeshCollider : Collider { }

	public class Collision {
		public GameObject gameObject { get; internal set; }
	}

	public class Material : Object { }

	public class Sprite : Object { }

	public class MeshRenderer : Component {
		Material[] list = new Material[1];

		/// <summary>
		/// Returns the shared entry itself; Unity's getter hands back a copy of the material made
		/// for this renderer.
		/// </summary>
		public Material material {
			get { return list[0]; }
			set { list[0] = value; }
		}

		/// <summary>A copy, as in Unity: changes count once the array is assigned back.</summary>
		public Material[] materials {
			get { return (Material[])list.Clone (); }
			set { list = (Material[])value.Clone (); }
		}
	}

	public enum AvatarIKGoal { RightHand }

	public class Animator : Behaviour {
		public float speed = 1f;
		internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();
		internal readonly Dictionary<AvatarIKGoal, float> weights = new Dictionary<AvatarIKGoal, float> ();
		internal readonly Dictionary<AvatarIKGoal, Vector3> positions = new Dictionary<AvatarIKGoal, Vector3> ();

		public void SetBool (string name, bool value) { bools[name] = value; }
		public bool GetBool (string name) { return bools.ContainsKey (name) && bools[name]; }
		public void SetIKPositionWeight (AvatarIKGoal goal, float value) { weights[goal] = value; }
		public float GetIKPositionWeight (AvatarIKGoal goal) { return weights.ContainsKey (goal) ? weights[goal] : 0f; }
		public void SetIKPosition (AvatarIKGoal goal, Vector3 goalPosition) { positions[goal] = goalPosition; }
		public Vector3 GetIKPosition (AvatarIKGoal goal) { return positions.ContainsKey (goal) ? positions[goal] : new Vector3 (); }
	}

	public class AudioSource : Behaviour {
		public float volume = 1f;
		public bool isPlaying;
		/// <summary>
		/// Only sets the flag and plays no sound, and nothing here clears it; in Unity isPlaying is
		/// read-only and turns false when the clip ends.
		/// </summary>
		public void Play () { isPlaying = true; }
	}

	public class AudioListener : Behaviour { }
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Slider : Behaviour {
		public float value;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	/// <summary>Loads take effect at the next frame step.</summary>
	public static class SceneManager {
		public static void LoadScene (string sceneName) { Engine.pendingScene = sceneName; }

		public static AsyncOperation LoadSceneAsync (string sceneName) {
			Engine.loading = new AsyncOperation { scene = sceneName };
			return Engine.loading;
		}

		public static Scene GetActiveScene () { return new Scene { name = Engine.sceneName }; }
	}
}
