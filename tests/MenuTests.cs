/*
 * Loads the menu scenes through SceneTest and works their buttons: the first-start cash, the back
 * key and outside links, and the choice of mode, vehicle and level. It also covers unlocking by
 * cash or rewarded ad, level locks with async loading, and store purchases. Scene changes are
 * asserted after a Frame, because loads take effect on the next step. Opened URLs and ad calls
 * only print in these scenes, so they are checked by capturing console output with Output.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : SceneTest {
	[Fact]
	public void FirstStartGivesCashAndTheNextStartHidesTheStartPanel () {
		// Prefs start cleared, so this is a first run: the start panel shows with one level
		// unlocked, and dismissing it grants 1000 cash.
		Load ("MainMenu");
		Assert.True (Shown ("startPanel"));
		Assert.Equal (1, PlayerPrefs.GetInt (GameConstants.unlockedLevels));
		Script<MainMenu> ().hideStartPanel ();
		Frame ();
		Assert.False (Shown ("startPanel"));
		Assert.Equal ("1000", TextOf ("cash"));
		Load ("MainMenu");
		Assert.False (Shown ("startPanel"));
	}

	[Fact]
	public void BackButtonAndLinksOfTheMainMenu () {
		Load ("MainMenu");
		MainMenu menu = Script<MainMenu> ();
		// Escape is read on the next frame, where it prints ShowChartboost and opens the exit
		// panel.
		Assert.Contains ("ShowChartboost", Output (() => { Engine.PressKey ("escape"); Frame (); }));
		Assert.True (Shown ("exitPanel"));
		menu.NoResumePlay ();
		Assert.False (Shown ("exitPanel"));
		string opened = Output (() => { menu.RateUs (); menu.Marketing (); menu.MoreApps (); });
		Assert.Contains ("Open URL: " + GameConstants.rateUsLink, opened);
		Assert.Contains ("Open URL: " + GameConstants.marketingLink, opened);
		Assert.Contains ("Open URL: " + GameConstants.moreAppsLink, opened);
		// YesExit only sets Engine.quit here, so the scene keeps running and the test can go on
		// using the menu.
		menu.YesExit ();
		Assert.True (Engine.quit);
		// The loading screen shows at once, and the scene switches on the next frame.
		menu.toCharacterSelection ();
		Assert.True (Shown ("loading"));
		Frame ();
		Assert.Equal ("CharacterSelection", SceneName);
	}

	[Fact]
	public void ModeSelectionSetsTheModeAndLoadsItsScene () {
		Load ("MainMenu");
		// Each mode button sets activeMode before its load: 1 for level selection, 2 for going
		// straight to GamePlay.
		Script<ModeSelection> ().toLevelSelection ();
		Assert.Equal (1, GameConstants.activeMode);
		Frame ();
		Assert.Equal ("LevelSelection", SceneName);
		Load ("MainMenu");
		Script<ModeSelection> ().toGamePlay ();
		Assert.Equal (2, GameConstants.activeMode);
		Frame ();
		Assert.Equal ("GamePlay", SceneName);
	}

	[Fact]
	public void BrowsingWrapsAroundTheVehiclesAndShowsTheirLocks () {
		Load ("CharacterSelection");
		// Vehicle 1 starts selected, and vehicle 2 shows locked with a price of 5000.
		CharacterSelection selection = Script<CharacterSelection> ();
		Assert.Equal (1, selection.currentCharacter);
		Assert.True (Shown ("selectBtn"));
		selection.nextCar ();
		Assert.True (Shown ("vehicle 2"));
		Assert.False (Shown ("vehicle 1"));
		Assert.True (Shown ("lockImg") && Shown ("unlockBtn") && !Shown ("selectBtn"));
		Assert.Equal ("Price Is 5000", TextOf ("priceText"));
		// Vehicles 1 to 7 wrap around: two prevs from 2 go to 1 then 7, and two nexts from 7 go to
		// 1 then 2.
		selection.prevCar ();
		selection.prevCar ();
		Assert.Equal (7, selection.currentCharacter);
		Assert.True (Shown ("vehicle 7"));
		// Setting car1 unlocks vehicle 2, so each carN key belongs to vehicle N+1.
		PlayerPrefs.SetInt (GameConstants.car1, 1);
		selection.nextCar ();
		selection.nextCar ();
		Assert.Equal (2, selection.currentCharacter);
		Assert.True (Shown ("selectBtn") && !Shown ("unlockBtn") && !Shown ("lockImg") && !Shown ("priceText"));
	}

	[Fact]
	public void CashUnlocksAVehicleAndTooLittleOpensAPanel () {
		Load ("CharacterSelection");
		CharacterSelection selection = Script<CharacterSelection> ();
		// 4999 is one short of vehicle 2's 5000, so the confirmation panel opens and car1 stays 0.
		// At vehicle 3 the completion panel opens instead.
		PlayerPrefs.SetInt (GameConstants.currency, 4999);
		selection.nextCar ();
		selection.unlockCharacter ();
		Assert.True (Shown ("confirmationPanel"));
		Assert.Equal (0, PlayerPrefs.GetInt (GameConstants.car1));
		selection.nextCar ();
		selection.unlockCharacter ();
		Assert.True (Shown ("completionPanel"));
		PlayerPrefs.SetInt (GameConstants.currency, 10000);
		selection.unlockCharacter ();
		Assert.Equal (1, PlayerPrefs.GetInt (GameConstants.car2));
		// A successful purchase is also written to the prefs file as car2=1.
		Assert.Contains ("car2=1", File.ReadAllText ("playerprefs.txt"));
		Assert.True (Shown ("selectBtn") && !Shown ("unlockBtn") && !Shown ("completionPanel") && !Shown ("lockImg"));
		// Four more nexts go from vehicle 3 to vehicle 7, whose unlock asks for level 25 to be
		// completed.
		for (int i = 0; i < 4; i++) selection.nextCar ();
		selection.unlockCharacter ();
		Assert.True (Shown ("completionPanel2"));
		Assert.Contains ("Complete Level 25", TextOf ("completionText"));
	}

	[Fact]
	public void OnlyAFinishedRewardedAdUnlocksTheFirstLockedVehicle () {
		Load ("CharacterSelection");
		CharacterSelection selection = Script<CharacterSelection> ();
		selection.nextCar ();
		// With no ad ready only a message shows, and a Skipped result grants nothing. Only
		// Finished sets car1, the key of vehicle 2 being viewed.
		selection.ShowRewardedAd ();
		Assert.Equal ("No Reward At the Moment Or No Internet Available!", TextOf ("dialogTxt"));
		Advertisement.MakeReady (ShowResult.Skipped);
		selection.ShowRewardedAd ();
		Assert.Equal (0, PlayerPrefs.GetInt (GameConstants.car1));
		Advertisement.MakeReady (ShowResult.Finished);
		selection.ShowRewardedAd ();
		Assert.Equal (1, PlayerPrefs.GetInt (GameConstants.car1));
		Assert.True (Shown ("selectBtn") && !Shown ("lockImg"));
	}

	[Fact]
	public void TheChosenVehicleIsTheOneTheLevelShows () {
		Load ("CharacterSelection");
		CharacterSelection selection = Script<CharacterSelection> ();
		// Two nexts pick vehicle 3, stored as activeCharacter 3. GamePlay then shows it with the
		// materials body and paint 3.
		selection.nextCar ();
		selection.nextCar ();
		selection.toLevelSelection ();
		Assert.Equal (3, GameConstants.activeCharacter);
		Frame ();
		Assert.Equal ("LevelSelection", SceneName);
		Load ("GamePlay");
		Assert.True (Shown ("vehicle 3"));
		Assert.False (Shown ("vehicle 1"));
		Material[] paint = Obj ("body").GetComponent<MeshRenderer> ().materials;
		Assert.Equal (new[] { "body", "paint 3" }, paint.Select (m => m.name));
	}

	[Fact]
	public void LevelSelectionKeepsLockedLevelsAndLoadsTheChosenOne () {
		// With 3 levels unlocked, lock 3 hides and lock 4 shows. Selecting 4 opens the locked
		// panel and keeps activeLevel at 1, while selecting 3 sets it.
		PlayerPrefs.SetInt (GameConstants.unlockedLevels, 3);
		Load ("LevelSelection");
		LevelSelection selection = Script<LevelSelection> ();
		Assert.False (Obj ("lock 3").activeSelf);
		Assert.True (Obj ("lock 4").activeSelf);
		// prevLevel from the first page wraps to page 3, and nextLevels wraps back to page 1.
		selection.prevLevel ();
		Assert.True (Shown ("levels 3") && !Shown ("levels 1"));
		selection.nextLevels ();
		Assert.True (Shown ("levels 1") && !Shown ("levels 3"));
		selection.selectLevel (4);
		Assert.True (Shown ("levelLockedPanel"));
		Assert.Equal (1, GameConstants.activeLevel);
		selection.selectLevel (3);
		Assert.True (Shown ("selectBtn"));
		Assert.Equal (3, GameConstants.activeLevel);
		UnityEngine.UI.Slider slider = selection.loadingSlider;
		// startLoading loads asynchronously: within 0.3 s the scene GamePlay 3 is active and the
		// slider reads 1.
		selection.startLoading ();
		Assert.True (Shown ("loading"));
		Wait (0.3f);
		Assert.Equal ("GamePlay 3", SceneName);
		Assert.Equal (1f, slider.value);

		Load ("LevelSelection");
		Script<LevelSelection> ().toGamePlay ();
		Assert.Equal (1, GameConstants.activeLevel);
		Load ("LevelSelection");
		// Escape needs two frames here, one for the key to be read and one for the load to take
		// effect.
		Engine.PressKey ("escape");
		Frame ();
		Frame ();
		Assert.Equal ("VehicleSelection", SceneName);
	}

	/// <summary>
	/// Entry i of products matches part i of each grants string below.
	/// </summary>
	static readonly string[] products = { "android.test.purchased", "tas.smb.removeads", "tas.smb.unlockselection", "tas.smb.unlocklevels", "tas.smb.unlockall", "other" };

	[Theory]
	[InlineData ("MainMenu", "levels|ads|cars|levels|levels cars ads|ads")]
	[InlineData ("LevelSelection", "levels|ads|cars|levels|levels cars ads|ads")]
	[InlineData ("CharacterSelection", "cars|ads|cars|levels|levels cars ads|ads")]
	public void EachStorePurchaseGrantsWhatItNames (string scene, string grants) {
		// Each product gets fresh prefs and a freshly loaded scene. Its onSuccess is called by
		// reflection on the MonoBehaviour of the scene's first object.
		for (int i = 0; i < products.Length; i++) {
			PlayerPrefs.DeleteAll ();
			Load (scene);
			MonoBehaviour store = Engine.objects[0].GetComponent<MonoBehaviour> ();
			store.GetType ().GetMethod ("onSuccess").Invoke (store, new object[] { new Sdkbox.Product { name = products[i], id = products[i] } });
			// Grants are read back from the prefs: levels when 60 are unlocked, cars when car1 to
			// car6 are all 1, and ads when removeAds is 1. They are joined by spaces in that
			// order.
			string granted = string.Join (" ", new[] {
				PlayerPrefs.GetInt (GameConstants.unlockedLevels) == 60 ? "levels" : null,
				new[] { GameConstants.car1, GameConstants.car2, GameConstants.car3, GameConstants.car4, GameConstants.car5, GameConstants.car6 }.All (car => PlayerPrefs.GetInt (car) == 1) ? "cars" : null,
				PlayerPrefs.GetInt (GameConstants.removeAds) == 1 ? "ads" : null }.Where (grant => grant != null));
			// For example, android.test.purchased grants cars in CharacterSelection but levels
			// elsewhere, unlockall grants all three, and an unknown id grants ads.
			Assert.Equal (grants.Split ('|')[i], granted);
			// In LevelSelection, the lock on level 15 must hide exactly when levels were granted.
			if (scene == "LevelSelection") Assert.Equal (granted.Contains ("levels"), !Obj ("lock 15").activeSelf);
		}
	}
}
