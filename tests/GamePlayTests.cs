/*
 * Drives the GamePlay scene through SceneTest's helpers. Each test loads a level with Play, or
 * with Load when the tutorial must appear, then acts on GamePlayManager and other scene scripts or
 * sends triggers and collisions through Engine. It then steps time with Wait, at 30 frames a
 * second, and checks what is shown, GameConstants, PlayerPrefs, transforms and console output.
 * Paired waits bracket the scripts' delays: a change seen after 0.5 s but not after 0.3 s happens
 * between frames 9 and 15. Several tests chain Play calls, and PlayerPrefs and GameConstants carry
 * across them unless the scene resets them, since SceneTest clears them only in its constructor.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GamePlayTests : SceneTest {
	[Fact]
	public void ALevelStartsCleanAndItsDialogShowsThenHides () {
		// Stale values are set before loading, so the assertions show that starting GamePlay
		// itself resets these flags and counters.
		GameConstants.isLevelFail = true;
		GameConstants.parkingCount = 300;
		GameConstants.firstObjectiveCleared = true;
		GameConstants.hitCount = 2;
		// Load rather than Play leaves the tutorial pref cleared by the constructor, so the
		// tutorial and its next button show first.
		Load ("GamePlay");
		Assert.False (GameConstants.isLevelFail || GameConstants.firstObjectiveCleared);
		Assert.Equal (0, GameConstants.parkingCount + GameConstants.hitCount);
		Assert.Equal (0.3f, Obj ("music").GetComponent<AudioSource> ().volume);
		Assert.False (Shown ("dialog"));
		Assert.True (Shown ("tutorial") && Shown ("nextBtn"));
		// Dismissing the tutorial takes effect after one frame: the objective dialog opens and the
		// HUD canvas hides.
		Script<GamePlayManager> ().toggleTutorial ();
		Frame ();
		Assert.True (Shown ("dialog") && !Shown ("tutorial") && !Shown ("mainCanvas"));
		Assert.Equal ("PickUp Passenger from City Center!", TextOf ("dialogText"));
		// 4.6 s is 138 frames, within which the dialog animator gets its complete flag; 1.3 s more
		// (39 frames) closes the dialog and brings mainCanvas back.
		Wait (4.6f);
		Assert.True (Obj ("dialogAnimator").GetComponent<Animator> ().GetBool ("complete"));
		Wait (1.3f);
		Assert.True (Shown ("mainCanvas") && !Shown ("dialog"));
		// Play sets the tutorial pref, so level 15 opens its dialog straight away without the
		// tutorial.
		Play (15);
		Assert.True (Shown ("dialog") && !Shown ("tutorial") && !Shown ("nextBtn"));
	}

	[Fact]
	public void TheHeldButtonsDriveTheCar () {
		GamePlayManager gpm = Play (1);
		Transform car = gpm.player.transform;
		// One second of throttle (30 frames) moves the car about 10 units along z; the ±0.5 range
		// absorbs frame rounding.
		gpm.toggleRace (true);
		Wait (1);
		gpm.toggleRace (false);
		Assert.InRange (car.position.z, 9.5f, 10.5f);
		// Half a second of right steer gives about 30 degrees, so about 60 per second. A full
		// second of left then reaches -30, which reads back as 330 because angles are kept from 0
		// to 360.
		gpm.toggleRight (true);
		Wait (0.5f);
		gpm.toggleRight (false);
		Assert.InRange (car.eulerAngles.y, 29, 31);
		gpm.toggleLeft (true);
		Wait (1);
		gpm.toggleLeft (false);
		Assert.InRange (car.eulerAngles.y, 329, 331);
		// Braking reverses along the 330 degree heading at about 10 units a second: x goes from 0
		// to 10·sin 30° = 5, and z from 10 to 10 − 10·cos 30° ≈ 1.34.
		gpm.toggleBrake (true);
		Wait (1);
		gpm.toggleBrake (false);
		Assert.InRange (car.position.x, 4.5f, 5.5f);
		Assert.InRange (car.position.z, 0.8f, 1.8f);
		// A kinematic body ignores the throttle, so the car's position stays exactly the same.
		gpm.player.GetComponent<Rigidbody> ().isKinematic = true;
		Vector3 held = car.position;
		gpm.toggleRace (true);
		Wait (1);
		Assert.Equal (held, car.position);
		// resetCar keeps only the yaw, dropping pitch and roll, and lifts the car 3 units above
		// where it stood.
		car.rotation = Quaternion.Euler (40, 90, 20);
		gpm.resetCar ();
		Assert.Equal (new Vector3 (0, 90, 0), car.eulerAngles);
		Assert.Equal (held.y + 3, car.position.y);
	}

	[Fact]
	public void PauseStopsTimeAndResumeClearsTheCheckLater () {
		GamePlayManager gpm = Play (1);
		// With timeScale at 0, a second of held throttle moves nothing, and the audio listener is
		// turned off until resume.
		gpm.pauseGame ();
		Assert.True (Time.timeScale == 0 && Shown ("pausePanel") && GameConstants.pauseCheck && !gpm.listener.enabled);
		gpm.toggleRace (true);
		Wait (1);
		gpm.toggleRace (false);
		Assert.Equal (0, gpm.player.transform.position.z);
		gpm.resumeGame ();
		Assert.True (Time.timeScale == 1 && !Shown ("pausePanel") && gpm.listener.enabled);
		// pauseCheck outlives the resume briefly: it is still set after 9 frames and cleared by
		// 15.
		Wait (0.3f);
		Assert.True (GameConstants.pauseCheck);
		Wait (0.2f);
		Assert.False (GameConstants.pauseCheck);
	}

	[Fact]
	public void APickupSeatsThePassengerAndTheDropOffLeadsOn () {
		GamePlayManager gpm = Play (1);
		Rigidbody car = gpm.player.GetComponent<Rigidbody> ();
		// Picking up briefly freezes the car and moves the rider from seat 1 to seat 2. The
		// passenger marker gives way to dropOff, and the freeze lifts within 0.6 s.
		Engine.SendTrigger (Obj ("passenger"), gpm.player, true);
		Assert.True (car.isKinematic);
		Assert.Equal ("Drop the Passenger at the Airport Within Time!", TextOf ("dialogText"));
		Assert.True (GameConstants.firstObjectiveCleared);
		Assert.True (Shown ("dropOff") && !Shown ("passenger") && Shown ("seat 2") && !Shown ("seat 1"));
		Wait (0.6f);
		Assert.False (car.isKinematic);
		// The drop-off freezes the car again, empties seat 2 and leads on to the end marker.
		Engine.SendTrigger (Obj ("dropOff"), gpm.player, true);
		Assert.True (car.isKinematic);
		Assert.Equal ("Now Pick up Another Passenger from Southern Slums", TextOf ("dialogText"));
		Assert.True (Shown ("end") && !Shown ("dropOff") && !Shown ("seat 2"));
		Wait (0.6f);
		Assert.False (car.isKinematic);

		// On level 3 the dialog lines name other places, so the texts depend on the active level.
		gpm = Play (3);
		GameConstants.firstObjectiveCleared = true;
		Engine.SendTrigger (Obj ("passenger"), gpm.player, true);
		Assert.Equal ("Drop the Passenger at the Hospital Within Time!", TextOf ("dialogText"));
		Engine.SendTrigger (Obj ("dropOff"), gpm.player, true);
		Assert.Equal ("Now Pick up Another Passenger from North City Interchange", TextOf ("dialogText"));
	}

	[Fact]
	public void TheEndCompletesOnceWithItsRewards () {
		GamePlayManager gpm = Play (1);
		// With rateUsCount at 3, the completion below also opens the rate-us panel.
		GameConstants.rateUsCount = 3;
		DestinationPoint end = Obj ("end").GetComponent<DestinationPoint> ();
		Engine.SendTrigger (end.gameObject, gpm.player, true);
		Assert.True (Shown ("finalCam") && gpm.player.GetComponent<Rigidbody> ().isKinematic);
		// Completion lands between 87 and 93 frames (2.9 to 3.1 s) after reaching the end, and the
		// analytics line is printed in that window.
		Wait (2.9f);
		Assert.False (GameConstants.isLevelComplete);
		Assert.Contains ("Analytics: level complete 1", Output (() => Wait (0.2f)));
		Assert.True (GameConstants.isLevelComplete && Shown ("levelCompletePanel") && Shown ("rateUsPanel"));
		Assert.Equal ("Cash Rewarded: 200", TextOf ("completionText"));
		Assert.Equal (0, Time.timeScale);
		// Calling Complete again still leaves 200 cash, not 400, and 2 unlocked levels, so the
		// reward is paid once.
		end.Complete ();
		Assert.Equal (200, PlayerPrefs.GetInt (GameConstants.currency));
		Assert.Equal (2, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
		Assert.Equal (2, GameConstants.activeLevel);
		// Once the complete panel is closed, the timer running out no longer fails the level.
		gpm.toggleComplatePanel (false);
		Script<Timer> ().timeLeft = 0.1f;
		Wait (0.2f);
		Assert.False (GameConstants.isLevelFail || Shown ("levelCompletePanel"));
		// restartGame goes back to the level that was played, setting activeLevel from 2 back to 1
		// and showing level 1's objects.
		gpm.restartGame ();
		Frame ();
		Assert.Equal (1, GameConstants.activeLevel);
		Assert.True (Shown ("level 1") && !Shown ("level 2"));

		// Level 10 with 12 unlocked shows the unlock panel instead of rate-us and grants car1.
		// Cash stays at the 200 earned above, and unlockedLevels is not lowered to 11.
		PlayerPrefs.SetInt (GameConstants.unlockedLevels, 12);
		gpm = Play (10);
		gpm.LevelComplete ();
		Assert.True (Shown ("unlockPanel") && !Shown ("rateUsPanel"));
		Assert.Equal (1, PlayerPrefs.GetInt (GameConstants.car1));
		Assert.Equal (200, PlayerPrefs.GetInt (GameConstants.currency));
		Assert.Equal (12, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
		Assert.Equal (11, GameConstants.activeLevel);

		gpm = Play (1);
		// The finish trigger also hides the HUD. Over 3 more seconds the analytics line is printed
		// exactly once, and mainCanvas returns with the complete panel.
		Engine.SendTrigger (Obj ("finish"), gpm.player, true);
		Assert.True (Shown ("finalCam") && !Shown ("mainCanvas") && gpm.player.GetComponent<Rigidbody> ().isKinematic);
		Wait (2.9f);
		Assert.False (GameConstants.isLevelComplete);
		Assert.Single (Output (() => Wait (3)).Split ('\n'), line => line == "Analytics: level complete 1");
		Assert.True (GameConstants.isLevelComplete && Shown ("levelCompletePanel") && Shown ("mainCanvas"));
	}

	[Fact]
	public void CrashesFallsAndTimeOutsFailAndAFinishedAdResumes () {
		GamePlayManager gpm = Play (1);
		// An obstacle hit freezes the car, plays the crash sound, stops the obstacle's animator
		// and shows materialToRender for up to 0.6 s. The fail panel and a zero timeScale follow
		// by 3.1 s.
		Engine.SendTrigger (Obj ("obstacle"), gpm.player, true);
		MeshRenderer obstacle = Obj ("obstacle").GetComponent<MeshRenderer> ();
		Assert.True (gpm.player.GetComponent<Rigidbody> ().isKinematic && gpm.crashSound.isPlaying);
		Assert.Equal (0, Obj ("obstacle").GetComponent<Animator> ().speed);
		Assert.Equal ("materialToRender", obstacle.material.name);
		Wait (0.6f);
		Assert.Equal ("obstacle", obstacle.material.name);
		Wait (2.5f);
		Assert.True (Shown ("levelFailPanel") && Time.timeScale == 0);

		gpm = Play (1);
		// Entering the over zone fails the level within about 1.1 s.
		Engine.SendTrigger (Obj ("over"), gpm.player, true);
		Wait (1.1f);
		Assert.True (Shown ("levelFailPanel"));

		gpm = Play (1);
		gpm.toggleRace (true);
		Wait (1);
		gpm.toggleRace (false);
		// After the collision with 3.5 s left, isLevelFail is raised between frames 1 and 16. The
		// panel only appears between frames 100 and 109 (about 3.3 to 3.6 s), near when the timer
		// runs out.
		Script<Timer> ().timeLeft = 3.5f;
		Engine.SendCollision (Obj ("garbageTruck"), Obj ("enemy"));
		Frame ();
		Assert.False (GameConstants.isLevelFail);
		Wait (0.5f);
		Assert.True (GameConstants.isLevelFail);
		Wait (2.8f);
		Assert.False (Shown ("levelFailPanel"));
		Wait (0.3f);
		Assert.True (Shown ("levelFailPanel"));
		// With no ad ready only a message is shown. MakeReady(Finished) lets the next call finish,
		// which puts the car, driven about 10 units, back at the origin and resumes play.
		gpm.ShowRewardedAd ();
		Assert.Equal ("No Reward At the Moment Or No Internet!", gpm.rewardText.text);
		Advertisement.MakeReady (ShowResult.Finished);
		gpm.ShowRewardedAd ();
		Assert.Equal (new Vector3 (0, 0, 0), gpm.player.transform.position);
		Assert.True (Time.timeScale == 1 && gpm.listener.enabled && !Shown ("levelFailPanel"));
		Assert.False (GameConstants.isLevelFail || gpm.oneTimeCheck);
		// Four seconds of throttle after that reach about 40 units with no fail panel, so the
		// earlier failure no longer applies.
		gpm.toggleRace (true);
		Wait (4);
		Assert.False (Shown ("levelFailPanel"));
		Assert.InRange (gpm.player.transform.position.z, 39, 41);
	}

	[Fact]
	public void CameraZonesBombsAndWalkingCivilians () {
		GamePlayManager gpm = Play (1);
		SmoothFollow follow = gpm.mainCam.GetComponent<SmoothFollow> ();
		// Camera zones set the follow distance and height to 4 and 1 inside, and back to 7 and 2
		// on leaving.
		Engine.SendTrigger (Obj ("enter"), gpm.player, true);
		Assert.Equal ((4f, 1f), (follow.distance, follow.height));
		Engine.SendTrigger (Obj ("exit"), gpm.player, true);
		Assert.Equal ((7f, 2f), (follow.distance, follow.height));
		// The bomb shows its explosion with no parent, so it stays where it went off.
		Engine.SendTrigger (Obj ("bomb"), gpm.player, true);
		Assert.True (Shown ("explosion") && Obj ("explosion").transform.parent == null);
		GameObject civilian = Obj ("civilian");
		// Hitting a civilian pauses its spline walk and sets jump; both are undone within 2.1 s.
		Engine.SendTrigger (civilian, gpm.player, true);
		Assert.True (civilian.GetComponent<SWS.splineMove> ().paused && civilian.GetComponent<Animator> ().GetBool ("jump"));
		Wait (2.1f);
		Assert.False (civilian.GetComponent<SWS.splineMove> ().paused || civilian.GetComponent<Animator> ().GetBool ("jump"));
	}

	[Fact]
	public void TheGarbageTruckAndStretcherScenes () {
		GamePlayManager gpm = Play (1);
		GarbageTruck truck = Script<GarbageTruck> ();
		// The pickup runs on timers, counted from the call. The can is on the hooks with isPick at
		// once, and isDrop is set by 7.1 s. The camera fades out by 14.2 s; the can is back on the
		// truck and hidden by 15.5 s. The fade clears by 16.3 s and the level completes by 17.1 s.
		truck.pickUpGarbage ();
		Assert.Equal (Obj ("hooks").transform, Obj ("trashCan").transform.parent);
		Assert.True (truck.GetComponent<Animator> ().GetBool ("isPick"));
		Wait (7.1f);
		Assert.True (truck.GetComponent<Animator> ().GetBool ("isDrop"));
		Wait (7.1f);
		Assert.Equal (1f, iTween.cameraFade);
		Wait (1.3f);
		Assert.Equal (truck.transform, Obj ("trashCan").transform.parent);
		Assert.True (!Shown ("trashCan") && !Shown ("garbage") && Shown ("mainCam") && Shown ("mainCanvas"));
		Wait (0.8f);
		Assert.Equal (0f, iTween.cameraFade);
		Wait (0.8f);
		Assert.True (GameConstants.isLevelComplete);

		Play (4);
		truck = Script<GarbageTruck> ();
		// Level 4 needs returnToGame twice. The first call clears the first objective and shows
		// the next destination, and only the second completes the level.
		truck.returnToGame ();
		Wait (2);
		Assert.True (GameConstants.firstObjectiveCleared && Shown ("nextDestination") && !GameConstants.isLevelComplete);
		truck.returnToGame ();
		Wait (2);
		Assert.True (GameConstants.isLevelComplete);

		Play (1);
		// The stretcher scene hides the HUD at once and fades out by 5.6 s. By 6.7 s it shows the
		// next destination and a hospital dialog.
		Script<DestinationPoint> ().startStretcherScene ();
		Assert.False (Shown ("mainCanvas"));
		Wait (5.6f);
		Assert.Equal (1f, iTween.cameraFade);
		Wait (1.1f);
		Assert.True (Shown ("nextDestination") && Shown ("dialog"));
		Assert.Equal ("Now Drive to The City Central Hospital", TextOf ("dialogText"));
	}

	[Fact]
	public void TheThirdPoleHitDetachesAndCountsAPartTheThirdCollisionOnlyDetaches () {
		GamePlayManager gpm = Play (1);
		GameObject part = Obj ("part");
		// Two pole hits leave the part on the car. The third detaches it as a solid, non-kinematic
		// body and sets parkingCount 100 and hitCount 1.
		for (int i = 0; i < 2; i++) Engine.SendTrigger (part, Obj ("pole"), true);
		Assert.Equal (gpm.player.transform, part.transform.parent);
		Engine.SendTrigger (part, Obj ("pole"), true);
		Assert.True (part.transform.parent == null && !part.GetComponent<MeshCollider> ().isTrigger && !part.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal ((100, 1), (GameConstants.parkingCount, GameConstants.hitCount));

		gpm = Play (1);
		part = Obj ("part");
		// Collisions with the player also detach the part on the third hit, but leave both
		// counters at 0.
		for (int i = 0; i < 2; i++) Engine.SendCollision (part, gpm.player);
		Assert.Equal (gpm.player.transform, part.transform.parent);
		Engine.SendCollision (part, gpm.player);
		Assert.True (part.transform.parent == null && !part.GetComponent<Rigidbody> ().isKinematic);
		Assert.Equal ((0, 0), (GameConstants.parkingCount, GameConstants.hitCount));
	}

	[Fact]
	public void ArrowsWalkersLookAtAndHandIK () {
		Play (1);
		// Arrows take turns every 0.7 s: arrow 1 at 0.3 s, arrow 2 at 1.0, arrow 3 at 1.7 and
		// arrow 1 again at 2.4.
		Wait (0.3f);
		Assert.True (Shown ("arrow 1") && !Shown ("arrow 2") && !Shown ("arrow 3"));
		Wait (0.7f);
		Assert.True (!Shown ("arrow 1") && Shown ("arrow 2") && !Shown ("arrow 3"));
		Wait (0.7f);
		Assert.True (!Shown ("arrow 1") && !Shown ("arrow 2") && Shown ("arrow 3"));
		Wait (0.7f);
		Assert.True (Shown ("arrow 1") && !Shown ("arrow 3"));
		MyWayPoint walker = Script<MyWayPoint> ();
		// After 8 s more the walker has stopped within 0.6 of point 3. Setting reverse and go
		// keeps it moving through 20 s.
		Wait (8);
		Assert.False (walker.go);
		Assert.InRange (Vector3.Distance (walker.transform.position, Obj ("point 3").transform.position), 0, 0.6f);
		walker.reverse = true;
		walker.go = true;
		Wait (20);
		Assert.True (walker.go);
		// By then lookAt faces 45 degrees of yaw, and the hand IK has full weight on IKTarget's
		// position.
		Assert.InRange (Obj ("lookAt").transform.eulerAngles.y, 44.9f, 45.1f);
		Animator hand = Obj ("handIK").GetComponent<Animator> ();
		Assert.Equal (1f, hand.GetIKPositionWeight (AvatarIKGoal.RightHand));
		Assert.Equal (Obj ("IKTarget").transform.position, hand.GetIKPosition (AvatarIKGoal.RightHand));
	}
}
