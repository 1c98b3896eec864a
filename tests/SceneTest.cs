using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state and GameConstants are static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts with PlayerPrefs cleared and GameConstants as the game starts them, and loads
/// its scenes as the example host builds them.
/// </summary>
public abstract class SceneTest {
	static readonly Dictionary<FieldInfo, object> constants = typeof (GameConstants).GetFields ().ToDictionary (f => f, f => f.GetValue (null));

	protected SceneTest () {
		PlayerPrefs.DeleteAll ();
		foreach (KeyValuePair<FieldInfo, object> constant in constants) constant.Key.SetValue (null, constant.Value);
		Time.timeScale = 1;
		Engine.quit = false;
		Engine.sceneBuilder = Scenes.Build;
	}

	protected static void Load (string scene) {
		SceneManager.LoadScene (scene);
		Frame ();
	}

	/// <summary>A level with the tutorial already dismissed.</summary>
	protected static GamePlayManager Play (int level) {
		PlayerPrefs.SetInt (GameConstants.tutorial, 1);
		GameConstants.activeLevel = level;
		Load ("GamePlay");
		return Script<GamePlayManager> ();
	}

	protected static void Frame () { Engine.Step (1f / 30f); }

	protected static void Wait (float seconds) {
		for (int i = (int)Math.Round (seconds * 30); i > 0; i--) Frame ();
	}

	protected static string SceneName { get { return SceneManager.GetActiveScene ().name; } }
	protected static GameObject Obj (string name) { return Engine.objects.OrderBy (go => !go.activeInHierarchy).First (go => go.name == name); }
	protected static bool Shown (string name) { return Obj (name).activeInHierarchy; }
	protected static string TextOf (string name) { return Obj (name).GetComponent<Text> ().text; }
	protected static T Script<T> () where T : class { return UnityEngine.Object.FindObjectOfType<T> (); }

	protected static string Output (Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}
}
