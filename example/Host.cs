/*
 * Reads typed commands from the console and turns each one into an action on the running scene.
 * After every command except wait, quit and a blank line, it advances the engine by one
 * 1/30-second frame. Main registers Scenes.Build as the scene builder, loads MainMenu and steps
 * once before the first prompt. Run dispatches each command. Anything that is not a reserved word
 * becomes a button press: Press and Arguments find a public method of an active script by
 * reflection. Show prints the scene, an object's components or a static class's fields, and Format
 * renders each value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the game's scripts, a frame after each typed command, and
/// lets a person press the scripts' buttons by typing.
/// </summary>
public static class Host {
	/// <summary>
	/// One frame's length; wait converts seconds to frames with a hard-coded 30, so the two must
	/// change together.
	/// </summary>
	const float Frame = 1f / 30f;

	public static void Main () {
		Console.WriteLine ("Commands: METHOD [ARG], Script.METHOD [ARG], key NAME, enter|exit|hit OBJECT [OTHER], wait SECONDS, show [OBJECT], quit");
		Engine.sceneBuilder = Scenes.Build;
		SceneManager.LoadScene ("MainMenu");
		// This steps once before the first prompt, so the scene load has a frame to take effect
		// before any command runs.
		Engine.Step (Frame);
		string line;
		// The loop ends at end of input, where ReadLine gives null, or once a command has set
		// Engine.quit.
		while (!Engine.quit && (line = Prompt ()) != null) {
			// RemoveEmptyEntries means repeated spaces make no empty words, and a blank line gives
			// an empty array.
			Run (line.Split (' ', StringSplitOptions.RemoveEmptyEntries));
		}
		// At end of input this quits the same way the quit command does, but only if no command
		// quit already.
		if (!Engine.quit) Application.Quit ();
	}

	static string Prompt () {
		// The prompt is written only when typing interactively, so piped input produces output
		// without prompts.
		if (!Console.IsInputRedirected) Console.Write ("> ");
		return Console.ReadLine ();
	}

	/// <summary>Runs one typed command, then a frame.</summary>
	public static void Run (string[] words) {
		// A blank line returns before the frame step, so it advances no time.
		if (words.Length == 0) return;
		try {
			switch (words[0]) {
			case "wait":
				// Each second is 30 frames: wait 0.5 gives 15 steps and wait 0.01 rounds to 0. The
				// return skips the trailing step, so wait 1 runs exactly 30 frames. A missing or
				// non-numeric SECONDS lands in the usage catch.
				for (int i = (int)Math.Round (float.Parse (words[1], CultureInfo.InvariantCulture) * 30); i > 0; i--) Engine.Step (Frame);
				return;
			case "quit":
				// This returns before the trailing step, so no frame runs after quitting.
				Application.Quit ();
				return;
			case "show":
				// Object names may contain spaces, so the words after show are joined back
				// together.
				if (words.Length > 1) Show (string.Join (" ", words.Skip (1)));
				else Show ();
				break;
			case "key":
				Engine.PressKey (words[1]);
				break;
			case "enter":
			case "exit":
			case "hit":
				Touch (words);
				break;
			default:
				// All remaining words form one argument: "toggleRace true" becomes
				// Press("toggleRace", "true").
				Press (words[0], string.Join (" ", words.Skip (1)));
				break;
			}
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
			Console.WriteLine ("usage: wait SECONDS, key NAME, enter|exit|hit OBJECT [OTHER]");
		}
		// This frame lets Update and the other messages react to the command, including one that
		// found nothing.
		Engine.Step (Frame);
	}

	static GameObject Find (string name) {
		// Only objects active in the hierarchy are considered, and with duplicate names the first
		// one made wins, because Engine.objects is in creation order.
		GameObject found = Engine.objects.FirstOrDefault (go => go.activeInHierarchy && go.name == name);
		if (found == null) Console.WriteLine ("nothing shown in the scene is named " + name);
		return found;
	}

	static void Touch (string[] words) {
		GameObject target = Find (words[1]);
		// Without OTHER, the active object tagged Player is used; if there is none, nothing is
		// printed.
		GameObject other = words.Length > 2 ? Find (words[2]) : GameObject.FindGameObjectWithTag ("Player");
		if (target == null || other == null) return;
		if (words[0] == "hit") Engine.SendCollision (target, other);
		else Engine.SendTrigger (target, other, words[0] == "enter");
	}

	/// <summary>A button press: the first shown script that has a public METHOD taking ARG.</summary>
	static void Press (string command, string arg) {
		// "Script.METHOD" restricts the search to scripts whose type has that name; a plain METHOD
		// gives one word, so the type filter below is skipped.
		string[] names = command.Split ('.');
		// Scripts are searched in creation order, and only those on active objects; the enabled
		// flag is not checked.
		foreach (MonoBehaviour script in Engine.Behaviours ().Where (b => b.gameObject.activeInHierarchy)) {
			if (names.Length > 1 && script.GetType ().Name != names[0]) continue;
			// DeclaredOnly limits the search to methods declared by the script's own class, so
			// inherited ones such as Invoke cannot be pressed.
			foreach (MethodInfo method in script.GetType ().GetMethods (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
				// A null result means this overload cannot take arg, so the search goes on.
				// "toggleRace yes" matches no method and ends at the message below.
				object[] args = method.Name == names[names.Length - 1] ? Arguments (method, arg) : null;
				if (args == null) continue;
				try {
					method.Invoke (script, args);
				} catch (TargetInvocationException e) {
					// An exception thrown inside the method is logged, but the press still counts
					// as answered.
					Debug.LogError (command + ": " + e.InnerException.Message);
				}
				// The first match ends the search, so only one script receives a press even when
				// several have the method.
				return;
			}
		}
		Console.WriteLine ("nothing shown in the scene answers " + command + (arg == "" ? "" : " " + arg));
	}

	static object[] Arguments (MethodInfo method, string arg) {
		ParameterInfo[] parameters = method.GetParameters ();
		// A method with no parameters matches only when no argument was typed: "hidePassenger"
		// matches, "hidePassenger 1" does not.
		if (parameters.Length == 0) return arg == "" ? new object[0] : null;
		if (parameters.Length > 1 || arg == "") return null;
		Type type = parameters[0].ParameterType;
		int i;
		float f;
		bool b;
		if (type == typeof (string)) return new object[] { arg };
		// Any other parameter type, or text that does not parse, gives null. The float is parsed
		// with the invariant culture, so "1.5" is read the same in every locale.
		if (type == typeof (int) && int.TryParse (arg, out i)) return new object[] { i };
		if (type == typeof (float) && float.TryParse (arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return new object[] { f };
		if (type == typeof (bool) && bool.TryParse (arg, out b)) return new object[] { b };
		return null;
	}

	static void Show () {
		Console.WriteLine ("scene: " + SceneManager.GetActiveScene ().name);
		Console.WriteLine ("shown: " + string.Join (", ", Engine.objects.Where (go => go.activeInHierarchy).Select (go =>
			go.GetComponent<Text> () == null ? go.name : go.name + " \"" + go.GetComponent<Text> ().text + "\"")));
		GameObject player = GameObject.FindGameObjectWithTag ("Player");
		if (player != null) Console.WriteLine ("player " + Place (player.transform));
	}

	static string Place (Transform transform) {
		// The heading is the y angle rounded to whole degrees.
		return "at " + transform.position + ", heading " + transform.eulerAngles.y.ToString ("F0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A shown object's place and parent, and the public fields and properties of each of its
	/// components as they stand; or the public static fields of a static class.
	/// </summary>
	static void Show (string name) {
		// C# marks a static class as abstract and sealed. Assembly.GetType needs the full name
		// including any namespace. A matching static class takes precedence over an object of the
		// same name.
		Type type = AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (name)).FirstOrDefault (t => t != null && t.IsAbstract && t.IsSealed);
		if (type != null) {
			// Only public static fields are listed, not properties.
			Console.WriteLine (name + ": " + string.Join (", ", type.GetFields (BindingFlags.Public | BindingFlags.Static).Select (f => f.Name + "=" + Format (f.GetValue (null)))));
			return;
		}
		GameObject go = Find (name);
		if (go == null) return;
		Transform parent = go.transform.parent;
		Console.WriteLine (name + " " + Place (go.transform) + ", parent " + (parent == null ? "none" : parent.gameObject.name));
		// The Transform is skipped because Place already printed it.
		foreach (Component component in go.GetComponents<Component> ().Where (c => !(c is Transform))) {
			// Members declared on Component and Object, such as gameObject and name, are dropped,
			// while those from Behaviour, such as enabled, remain. Indexers and write-only
			// properties are skipped.
			IEnumerable<string> members = component.GetType ().GetMembers (BindingFlags.Public | BindingFlags.Instance)
				.Where (m => m.DeclaringType != typeof (Component) && m.DeclaringType != typeof (UnityEngine.Object))
				.Where (m => m is FieldInfo || m is PropertyInfo p && p.CanRead && p.GetIndexParameters ().Length == 0)
				.Select (m => m.Name + "=" + Format (m is FieldInfo f ? f.GetValue (component) : ((PropertyInfo)m).GetValue (component)));
			// Animator state is added entry by entry: KEY=value for bools, KEY.weight=value for
			// weights and KEY.position=value for positions.
			if (component is Animator animator) {
				members = members.Concat (animator.bools.Select (b => b.Key + "=" + b.Value))
					.Concat (animator.weights.Select (w => w.Key + ".weight=" + Format (w.Value)))
					.Concat (animator.positions.Select (p => p.Key + ".position=" + p.Value));
			}
			// Each component gets its own indented line, for example "  Timer: timeLeft=90,
			// enabled=True".
			Console.WriteLine ("  " + component.GetType ().Name + ": " + string.Join (", ", members));
		}
	}

	/// <summary>A number invariant, an object by its name, an array by its items.</summary>
	static string Format (object value) {
		if (value == null) return "null";
		// Component is checked before UnityEngine.Object because it derives from it; a reference
		// to a component prints the name of its object.
		if (value is Component component) return component.gameObject.name;
		if (value is UnityEngine.Object unityObject) return unityObject.name;
		// Arrays recurse item by item, so an array of objects prints as [level 1, level 2].
		if (value is Array array) return "[" + string.Join (", ", array.Cast<object> ().Select (Format)) + "]";
		return Convert.ToString (value, CultureInfo.InvariantCulture);
	}
}
