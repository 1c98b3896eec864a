/*
 * Builds the scene whose name the engine's scene loader passes in. Build resets the placeholder
 * map, makes the objects and scripts for the named screen by hand, then calls Fill. Fill points
 * every still-null public reference field at a matching active script, or at a placeholder named
 * after the field. Make creates a tagged, optionally parented object and Many creates numbered
 * ones. Objects join Engine.objects as they are made, and that creation order is also the order in
 * which scripts run and are searched. An unknown name prints a message and builds nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene that the scripts load, as Unity would from the scene files, which are not
/// here: the game's scripts on blank placeholder objects, each named after the field that points at
/// it, with panels and other optional objects hidden as the scene starts.
/// </summary>
public static class Scenes {
	/// <summary>
	/// This regex decides which placeholders start hidden. It hides names ending in Panel or Panel
	/// plus a digit unless they begin with a lowercase "start": levelFailPanel and pausePanel2 are
	/// hidden, startPanel is shown. It also hides five fixed names and anything ending in Dest or
	/// Destination.
	/// </summary>
	static readonly Regex startsHidden = new Regex ("^(?!start)\\w*Panel\\d?$|^(loading|finalCam|damageTxt|explosion|objHide)$|Dest(ination)?$");
	/// <summary>
	/// The map is reset per scene, so a reload makes fresh placeholders instead of reusing objects
	/// from the cleared scene.
	/// </summary>
	static Dictionary<string, GameObject> placeholders;

	public static void Build (string name) {
		Console.WriteLine ("[scene " + name + "]");
		placeholders = new Dictionary<string, GameObject> ();
		if (name == "MainMenu") {
			Make ("MainMenu").AddComponent<MainMenu> ();
			Make ("ModeSelection").AddComponent<ModeSelection> ();
		} else if (name == "CharacterSelection" || name == "VehicleSelection") {
			// Both scene names build the same screen, with seven objects named "vehicle 1" to
			// "vehicle 7".
			Make ("CharacterSelection").AddComponent<CharacterSelection> ().characters = Many ("vehicle", 7, null);
		} else if (name == "LevelSelection") {
			LevelSelection levelSelection = Make ("LevelSelection").AddComponent<LevelSelection> ();
			levelSelection.levels = Many ("levels", 3, null);
			// There are 15 locks, five under each level page. For example, i = 7 gives 7 / 5 = 1,
			// so "lock 8" goes under "levels 2".
			levelSelection.locks = Enumerable.Range (0, 15).Select (i => Make ("lock " + (i + 1), levelSelection.levels[i / 5])).ToArray ();
			// Only the first page starts shown; locks under the hidden pages count as inactive
			// through activeInHierarchy.
			levelSelection.levels[1].SetActive (false);
			levelSelection.levels[2].SetActive (false);
		} else if (name == "GamePlay" || name.StartsWith ("GamePlay ")) {
			GamePlay ();
		} else {
			Console.WriteLine ("no scene is named " + name);
		}
		// Fill runs after every script above exists, so its type lookups can find them.
		Fill ();
	}

	static void GamePlay () {
		Make ("music", null, "Music").AddComponent<AudioSource> ();
		GamePlayManager gpm = Make ("GamePlayManager").AddComponent<GamePlayManager> ();
		gpm.pausePanel = Make ("pausePanel");
		// The panel is hidden after its script is added and before any frame, so the script is not
		// woken until the panel is shown.
		gpm.pausePanel.AddComponent<MyTest> ();
		gpm.pausePanel.SetActive (false);

		// The Player tag is what Host uses as the default OTHER and for the player line of show.
		gpm.player = Make ("player", null, "Player");
		gpm.player.AddComponent<Rigidbody> ();
		gpm.player.AddComponent<Collider> ();
		gpm.player.AddComponent<Motorcycle_Controller> ();
		Player player = gpm.player.AddComponent<Player> ();
		player.activeDriver = Make ("driver", gpm.player);
		player.activeDriver.AddComponent<Animator> ();
		player.passengers = Many ("seat", 2, gpm.player);
		// This is called directly because passengers is already set, so both seats start hidden
		// before the first frame.
		player.hidePassenger ();
		gpm.player.AddComponent<LoadPlayer> ().objectsToRender = Many ("vehicle", 7, gpm.player);
		GameObject body = Make ("body", gpm.player);
		// The second slot, index 1, is the "paint" material that MaterialLayerNumber below names.
		body.AddComponent<MeshRenderer> ().materials = new Material[] { new Material { name = "body" }, new Material { name = "paint" } };
		LoadPlayer paint = body.AddComponent<LoadPlayer> ();
		paint.isMaterial = true;
		paint.MaterialLayerNumber = 1;
		paint.materialToRender = Enumerable.Range (1, 7).Select (i => new Material { name = "paint " + i }).ToArray ();
		GameObject part = Make ("part", gpm.player, "part");
		part.AddComponent<MeshCollider> ().isTrigger = true;
		part.AddComponent<Rigidbody> ().isKinematic = true;
		part.AddComponent<DestructibleParts> ();

		gpm.mainCam = Make ("mainCam");
		SmoothFollow follow = gpm.mainCam.AddComponent<SmoothFollow> ();
		follow.distance = 7;
		follow.height = 2;
		GameObject dialog = Make ("dialog");
		dialog.AddComponent<DialogScript> ().dialogText = Make ("dialogText", dialog).AddComponent<Text> ();
		Make ("dialogAnimator", dialog).AddComponent<Animator> ();
		Make ("timer").AddComponent<Timer> ().timeLeft = 90;
		Make ("rewardedVideo").AddComponent<RewardedVideo> ();
		LevelManager levelManager = Make ("levelManager").AddComponent<LevelManager> ();
		// LevelManager.Start hides all 15 and shows only the one at activeLevel - 1.
		levelManager.levels = Many ("level", 15, null);
		// Each level gets a passenger, a drop-off point tagged start and a hidden end point tagged
		// end. The end is the drop-off's child, and the passenger's passengerDest is set to the
		// drop-off.
		foreach (GameObject level in levelManager.levels) {
			Civilian passenger = Make ("passenger", level, "passenger").AddComponent<Civilian> ();
			passenger.passengerNum = 1;
			DestinationPoint dropOff = Make ("dropOff", level, "start").AddComponent<DestinationPoint> ();
			dropOff.nextDestination = Make ("end", level, "end");
			dropOff.nextDestination.AddComponent<DestinationPoint> ();
			dropOff.nextDestination.SetActive (false);
			passenger.passengerDest = dropOff.gameObject;
			// The drop-off is hidden after its child end, so the end stays hidden when the
			// drop-off is later shown.
			dropOff.gameObject.SetActive (false);
		}

		GameObject obstacle = Make ("obstacle", null, "obstacle");
		obstacle.AddComponent<MeshRenderer> ().material = new Material { name = "obstacle" };
		obstacle.AddComponent<Obstacles> ().isAnimator = true;
		obstacle.AddComponent<Animator> ();
		GameObject finish = Make ("finish", null, "End");
		finish.AddComponent<MeshRenderer> ().material = new Material { name = "finish" };
		finish.AddComponent<Obstacles> ();
		foreach (string zone in new[] { "over", "enter", "exit" }) {
			Make (zone, null, zone).AddComponent<DestinationPoint> ();
		}
		DestinationPoint bomb = Make ("bomb", null, "bomb").AddComponent<DestinationPoint> ();
		// The explosion would match startsHidden, but it is set here rather than by Fill, so it is
		// hidden by hand.
		bomb.explosion = Make ("explosion", bomb.gameObject);
		bomb.explosion.SetActive (false);
		GameObject civilian = Make ("civilian", null, "civilian");
		civilian.AddComponent<Civilian> ();
		civilian.AddComponent<SWS.splineMove> ();
		civilian.AddComponent<Animator> ();
		Make ("pole", null, "pole");
		Make ("enemy", null, "Enemy");

		GameObject truck = Make ("garbageTruck");
		truck.AddComponent<Animator> ();
		GarbageTruck garbageTruck = truck.AddComponent<GarbageTruck> ();
		garbageTruck.trashCan = Make ("trashCan", truck);
		// The walker is not parented to the truck, so it stands on its own at (10,0,0).
		garbageTruck.civilian = Make ("walker");
		garbageTruck.civilian.transform.position = new Vector3 (10, 0, 0);
		garbageTruck.civilian.AddComponent<Animator> ();
		MyWayPoint walk = garbageTruck.civilian.AddComponent<MyWayPoint> ();
		walk.path = Make ("path");
		walk.waypoints = Many ("point", 3, walk.path);
		// The path runs (10,0,5), (15,0,5), (15,0,10), three legs of 5 each, starting 5 from the
		// walker.
		walk.waypoints[0].transform.position = new Vector3 (10, 0, 5);
		walk.waypoints[1].transform.position = new Vector3 (15, 0, 5);
		walk.waypoints[2].transform.position = new Vector3 (15, 0, 10);
		walk.minDistance = 0.5f;
		walk.speed = 2;

		GameObject arrows = Make ("directionArrows");
		arrows.AddComponent<DirectionArrowAnim> ().Arrows = Many ("arrow", 3, arrows);
		GameObject lookAt = Make ("lookAt");
		lookAt.AddComponent<MyLookAt> ().target = Make ("target").transform;
		// The target sits at (5,0,5) while lookAt stays at the origin.
		lookAt.GetComponent<MyLookAt> ().target.position = new Vector3 (5, 0, 5);
		GameObject hand = Make ("handIK");
		hand.AddComponent<Animator> ();
		hand.AddComponent<IKHandling> ().IKTarget = Make ("IKTarget").transform;
		hand.GetComponent<IKHandling> ().IKTarget.position = new Vector3 (0, 1, 1);
		Make ("lookAtMe").AddComponent<LookAtMe> ();
	}

	/// <summary>
	/// Because the GameObject constructor adds itself to Engine.objects, the order of Make calls is
	/// the scene's script order.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, string tag = "Untagged") {
		GameObject go = new GameObject (name);
		go.tag = tag;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static GameObject[] Many (string name, int count, GameObject parent) {
		// Numbering starts at 1: Many("seat", 2, car) gives "seat 1" and "seat 2".
		return Enumerable.Range (1, count).Select (i => Make (name + " " + i, parent)).ToArray ();
	}

	/// <summary>
	/// Points each empty reference field of the scene's scripts at the scene's script of that type
	/// or at a placeholder named after the field, one placeholder a name.
	/// </summary>
	static void Fill () {
		// Behaviours returns a snapshot, so scripts added below as placeholders are not filled
		// themselves and their own reference fields stay null.
		foreach (MonoBehaviour script in Engine.Behaviours ()) {
			// GetFields() returns only public instance fields, and only null ones are touched.
			// Value-type fields and fields already set in Build are never null, so they keep their
			// values.
			foreach (FieldInfo field in script.GetType ().GetFields ().Where (f => f.GetValue (script) == null)) {
				Type type = field.FieldType;
				object value = null;
				if (typeof (MonoBehaviour).IsAssignableFrom (type)) {
					// The generic FindObjectOfType is called through reflection because the type
					// is known only at run time. It returns the first matching script on an active
					// object.
					value = typeof (UnityEngine.Object).GetMethod ("FindObjectOfType").MakeGenericMethod (type).Invoke (null, null);
				}
				if (value == null && (type == typeof (GameObject) || typeof (Component).IsAssignableFrom (type))) {
					GameObject placeholder;
					// Fields with the same name share one placeholder, so two scripts that each
					// have a finalCam field get the same object.
					if (!placeholders.TryGetValue (field.Name, out placeholder)) {
						placeholder = placeholders[field.Name] = Make (field.Name);
						placeholder.SetActive (!startsHidden.IsMatch (field.Name));
					}
					// For a component type, a matching component already on the placeholder is
					// reused, otherwise one is added. Two same-named fields of types Text and
					// Animator therefore end up on one object with both components.
					value = type == typeof (GameObject) ? placeholder : placeholder.GetComponents<Component> ().FirstOrDefault (type.IsInstanceOfType) ?? placeholder.AddComponent (type);
				} else if (value == null && (type == typeof (Material) || type == typeof (Sprite))) {
					// A Material or Sprite field gets a new blank instance named after the field.
					value = Activator.CreateInstance (type);
					((UnityEngine.Object)value).name = field.Name;
				}
				// Any other type, arrays included, still gets null.
				field.SetValue (script, value);
			}
		}
	}
}
