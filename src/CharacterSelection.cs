/*
 * Drives a character-picker screen: a 1-based index steps through an array of character objects,
 * and each step shows one character and sets the lock image, select/unlock buttons and price label
 * from integer unlock flags stored in PlayerPrefs. Characters are unlocked in three ways: a
 * currency threshold check in unlockCharacter, a completed rewarded video (which sets only the
 * car1 flag), or a purchase callback in onSuccess that writes several flags at once. The panel
 * toggle methods share one rule: showing any panel hides lockImg, and hiding a panel shows it
 * again. Because of this, every unlock path hides the panels first and hides lockImg last. The
 * chosen index is copied into GameConstants.activeCharacter before the level selection scene
 * loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CharacterSelection : MonoBehaviour {
	public AudioSource btnSound;
	public GameObject loading;
	/// <summary>
	/// Ordered character objects; index k of currentCharacter shows characters[k - 1], and the
	/// switches in nextCar and prevCar handle k from 1 to 7.
	/// </summary>
	public GameObject[] characters;
	/// <summary>
	/// Shown while the displayed character is locked. The toggle methods below also flip it
	/// whenever a panel opens or closes.
	/// </summary>
	public GameObject lockImg;
	public GameObject dialog;
	public Text dialogTxt;

	public GameObject selectBtn;
	public GameObject unlockBtn;
	public GameObject confirmationPanel;
	public GameObject completionPanel;
	public GameObject completionPanel2;
	public GameObject storePanel;
	public Text completionText;
	/// <summary>
	/// 1-based position in characters. Before Start it holds the serialized value (0 by default),
	/// so the first nextCar call moves it to 1.
	/// </summary>
	public int currentCharacter;
	public Text cash;
	public Text priceText;

	// Use this for initialization
	void Start () {
		// Builds the first view by stepping from 0 to 1. With the default of 0, the first
		// character always opens unlocked. This also plays the button sound once on load.
		nextCar();

		Advertisement.Initialize(GameConstants.UnityAndroidAdID);
	}

	// Update is called once per frame
	void Update () {
		// Reads the balance every frame, so the label follows changes made here or elsewhere with
		// no explicit refresh. A missing key reads as 0.
		cash.text = PlayerPrefs.GetInt (GameConstants.currency, 0).ToString ();
	}


	public void ShowRewardedAd()
	{
		btnSound.Play ();
		// The ad is shown only when the placement reports ready. The outcome then arrives later
		// through HandleShowResult, not here.
		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions {resultCallback = HandleShowResult};
			Advertisement.Show("rewardedVideo", options);
		} else {
			dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
		}
	}

	public void test(){
		PlayerPrefs.SetInt (GameConstants.car1, 1);
		PlayerPrefs.Save ();
		lockImg.SetActive (false);
		confirmationPanel.SetActive (false);
		unlockBtn.SetActive (false);
		selectBtn.SetActive (true);
	}

	/// <summary>
	/// Only Finished grants a reward. Skipped and Failed leave every flag unchanged and just set
	/// the dialog text.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("The ad was successfully shown.");
			Analytics.LogEvent("GamePlay", "RewardedVideo:UnlockCharacter", GameConstants.activeLevel);
			// Sets the car1 flag whatever character is on screen. nextCar and prevCar read this
			// flag for character 2.
			PlayerPrefs.SetInt (GameConstants.car1, 1);
			PlayerPrefs.Save ();
			lockImg.SetActive (false);
			confirmationPanel.SetActive (false);
			unlockBtn.SetActive (false);
			selectBtn.SetActive (true);
			break;
		case ShowResult.Skipped:
			Debug.Log("The ad was skipped before reaching the end.");
			dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
			break;
		case ShowResult.Failed:
			Debug.LogError("The ad failed to be shown.");
			dialogTxt.text = "No Reward At the Moment Or No Internet Available!";
			break;
		}

	}

	/// <summary>
	/// Compares the stored currency with the price of the current character and, at or above it,
	/// writes that character's flag and switches the UI to the unlocked state. Example: with 12000
	/// stored, character 3 (price 10000) unlocks but character 4 (price 15000) opens
	/// completionPanel. Characters 1 and any index outside 2 to 7 fall to default and change
	/// nothing.
	/// </summary>
	public void unlockCharacter()
	{
		switch (currentCharacter) {
		case 2:
				if (PlayerPrefs.GetInt (GameConstants.currency) >= 5000) {
					PlayerPrefs.SetInt (GameConstants.car1, 1);
					PlayerPrefs.Save ();
					// Each hiding toggle turns lockImg back on, so the lockImg.SetActive(false)
					// further down must run after these four calls.
					toggleConfirmationPanel(false);
					toggleCompletionPanel(false);
					hideCompletionPanel2();
					toggleStorePanel(false);
					lockImg.SetActive (false);
					unlockBtn.SetActive (false);
					selectBtn.SetActive (true);
					priceText.gameObject.SetActive (false);
				} else {
					// When character 2 is short of funds, the confirmation panel opens; characters
					// 3 to 6 open completionPanel instead.
					toggleConfirmationPanel(true);
				}
				break;
		case 3:
				if (PlayerPrefs.GetInt (GameConstants.currency) >= 10000) {
					PlayerPrefs.SetInt (GameConstants.car2, 1);
					PlayerPrefs.Save ();
					toggleConfirmationPanel(false);
					toggleCompletionPanel(false);
					hideCompletionPanel2();
					toggleStorePanel(false);
					lockImg.SetActive (false);
					unlockBtn.SetActive (false);
					selectBtn.SetActive (true);
					priceText.gameObject.SetActive (false);
				} else {
					toggleCompletionPanel(true);
				}
			break;
		case 4:
				if (PlayerPrefs.GetInt (GameConstants.currency) >= 15000) {
					PlayerPrefs.SetInt (GameConstants.car3, 1);
					PlayerPrefs.Save ();
					toggleConfirmationPanel(false);
					toggleCompletionPanel(false);
					hideCompletionPanel2();
					toggleStorePanel(false);
					lockImg.SetActive (false);
					unlockBtn.SetActive (false);
					selectBtn.SetActive (true);
					priceText.gameObject.SetActive (false);
				} else {
					toggleCompletionPanel(true);
				}
			break;
		case 5:
				if (PlayerPrefs.GetInt (GameConstants.currency) >= 30000) {
					PlayerPrefs.SetInt (GameConstants.car4, 1);
					PlayerPrefs.Save ();
					toggleConfirmationPanel(false);
					toggleCompletionPanel(false);
					hideCompletionPanel2();
					toggleStorePanel(false);
					lockImg.SetActive (false);
					unlockBtn.SetActive (false);
					selectBtn.SetActive (true);
					priceText.gameObject.SetActive (false);
				} else {
					toggleCompletionPanel(true);
				}
			break;
		case 6:
				if (PlayerPrefs.GetInt (GameConstants.currency) >= 50000) {
					PlayerPrefs.SetInt (GameConstants.car5, 1);
					PlayerPrefs.Save ();
					toggleConfirmationPanel(false);
					toggleCompletionPanel(false);
					hideCompletionPanel2();
					toggleStorePanel(false);
					lockImg.SetActive (false);
					unlockBtn.SetActive (false);
					selectBtn.SetActive (true);
					priceText.gameObject.SetActive (false);
				} else {
					toggleCompletionPanel(true);
				}
			break;
		case 7:
				// Character 7 has no currency price here; its flag is set only by the purchases in
				// onSuccess, so this case only opens the message panel.
				toggleCompletionPanel2(true,"Complete Level 25 to Unlock this Vehicle! Would You Like to Unlock All Vehicles?");
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Showing the panel hides lockImg so the two don't overlap; hiding it restores lockImg even if
	/// the character is already unlocked, so callers hide lockImg again afterwards where needed.
	/// </summary>
	public void toggleConfirmationPanel(bool val)
	{
		if (val == true) {
			lockImg.SetActive (false);
			confirmationPanel.SetActive (true);
		} else {
			lockImg.SetActive (true);
			confirmationPanel.SetActive (false);
		}

	}

	public void toggleCompletionPanel(bool val)
	{
		if (val == true) {
			lockImg.SetActive (false);
			completionPanel.SetActive (true);
		} else {
			lockImg.SetActive (true);
			completionPanel.SetActive(false);
		}
	}

	public void toggleStorePanel(bool val)
	{
		if (val == true) {
			lockImg.SetActive (false);
			storePanel.SetActive (true);
		} else {
			lockImg.SetActive (true);
			storePanel.SetActive(false);
		}
	}

	/// <summary>
	/// Unlike the toggles, this only closes, so callers that reset all panels can use it without
	/// passing a message.
	/// </summary>
	public void hideCompletionPanel2()
	{
		lockImg.SetActive (true);
		completionPanel2.SetActive (false);
	}

	/// <summary>
	/// The text is set before the panel is activated, so the message is in place when the panel
	/// first appears.
	/// </summary>
	public void toggleCompletionPanel2(bool val,string str)
	{
		if (val == true) {
			lockImg.SetActive (false);
			completionText.text = str;
			completionPanel2.SetActive (true);
		} else {
			lockImg.SetActive (true);
			completionPanel2.SetActive(false);
		}
	}

	public void toLevelSelection()
	{
		// Stored as the same 1-based value used on this screen, not the array index.
		GameConstants.activeCharacter = currentCharacter;
		btnSound.Play ();

		Application.LoadLevel ("LevelSelection");
	}

	public void toMainMenu()
	{
		btnSound.Play ();
		TsAdsManager.InitializeAdmobInterstitial ();
		Application.LoadLevel ("MainMenu");
	}

	/// <summary>
	/// Advances one character and wraps past the end. With 7 characters, 7 goes to 8, which is
	/// reset to 1. Each case hides all characters, activates characters[currentCharacter - 1], and
	/// reads that character's flag: a value of 1 shows Select, and any other value (including a
	/// missing key, which reads as 0) shows Unlock, the lock and the price.
	/// </summary>
	public void nextCar(){
		btnSound.Play ();
		currentCharacter++;
		// Wraps on the array length, not on the highest switch case, so the range of indexes
		// follows how many characters are assigned.
		if (currentCharacter > characters.Length) {
			currentCharacter = 1;
		}
		switch (currentCharacter) {
		case 1:
				// Every character is deactivated first, so only the selected one stays visible
				// whatever was shown before.
				for (int i = 0; i < characters.Length; i++) {
					characters [i].SetActive (false);
				}
				characters [(currentCharacter - 1)].SetActive (true);
				// Character 1 has no flag check and always opens as selectable.
				lockImg.SetActive (false);
				selectBtn.SetActive (true);
				unlockBtn.SetActive (false);
				priceText.gameObject.SetActive (false);
			break;	
		case 2:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				// Character k is gated by the flag numbered k - 1: car1 for character 2, up to
				// car6 for character 7.
				if (PlayerPrefs.GetInt (GameConstants.car1) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					priceText.gameObject.SetActive (true);
					priceText.text = "Price Is 5000";
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
				}
			break;
		case 3:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				if (PlayerPrefs.GetInt (GameConstants.car2) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					priceText.gameObject.SetActive (true);
					priceText.text = "Price Is 10000";
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
				}
			break;
		case 4:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				if (PlayerPrefs.GetInt (GameConstants.car3) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					priceText.gameObject.SetActive (true);
					priceText.text = "Price Is 15000";
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
				}
			break;
		case 5:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				if (PlayerPrefs.GetInt (GameConstants.car4) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					priceText.gameObject.SetActive (true);
					priceText.text = "Price Is 30000";
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
				}
			break;
		case 6:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				if (PlayerPrefs.GetInt (GameConstants.car5) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					priceText.gameObject.SetActive (true);
					priceText.text = "Price Is 50000";
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
				}
			break;
		case 7:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				// In the locked branch of character 7, priceText is neither set nor hidden, since
				// no currency price exists for it.
				if (PlayerPrefs.GetInt (GameConstants.car6) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
				}
			break;
		default:
			Debug.Log ("next def");
			characters [0].SetActive (true);
			characters [1].SetActive (false);
			characters [2].SetActive (false);
			lockImg.SetActive (false);
			selectBtn.SetActive (true);
			unlockBtn.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Mirror of nextCar going backwards. From 1 it drops to 0, which is replaced by
	/// characters.Length, so with 7 characters the step 1 → 0 lands on 7. The per-character flag
	/// checks and price labels match nextCar.
	/// </summary>
	public void prevCar(){
		btnSound.Play ();
		currentCharacter--;
		if (currentCharacter == 0) {
			currentCharacter = characters.Length;
		}
		switch (currentCharacter) {
		case 1:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				lockImg.SetActive (false);
				selectBtn.SetActive (true);
				unlockBtn.SetActive (false);
				priceText.gameObject.SetActive (false);
			break;
		case 2:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				if (PlayerPrefs.GetInt (GameConstants.car1) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
					priceText.gameObject.SetActive (true);
					priceText.text = "Price Is 5000";
				}
			break;
		case 3:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				if (PlayerPrefs.GetInt (GameConstants.car2) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
					priceText.gameObject.SetActive (true);
					priceText.text = "Price Is 10000";
				}
			break;
		case 4:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				if (PlayerPrefs.GetInt (GameConstants.car3) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					priceText.gameObject.SetActive (true);
					priceText.text = "Price Is 15000";
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
				}
			break;
		case 5:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				if (PlayerPrefs.GetInt (GameConstants.car4) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					priceText.gameObject.SetActive (true);
					priceText.text = "Price Is 30000";
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
				}
			break;
		case 6:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				if (PlayerPrefs.GetInt (GameConstants.car5) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					priceText.gameObject.SetActive (true);
					priceText.text = "Price Is 50000";
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
				}
			break;
		case 7:
			for (int i = 0; i < characters.Length; i++) {
				characters [i].SetActive (false);
			}
			characters [(currentCharacter - 1)].SetActive (true);
				if (PlayerPrefs.GetInt (GameConstants.car6) == 1) {
					lockImg.SetActive (false);
					selectBtn.SetActive (true);
					unlockBtn.SetActive (false);
					priceText.gameObject.SetActive (false);
				} else {
					lockImg.SetActive (true);
					selectBtn.SetActive (false);
					unlockBtn.SetActive (true);
				}
			break;
		default:
			Debug.Log ("prev def");
			characters [0].SetActive (true);
			characters [1].SetActive (false);
			characters [2].SetActive (false);
			lockImg.SetActive (false);
			selectBtn.SetActive (true);
			unlockBtn.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// Purchase success callback; the product id picks which flags to write. Every listed id except
	/// the one in the default case closes all panels through the same toggles, so lockImg ends up
	/// visible unless a later line hides it.
	/// </summary>
	public void onSuccess(Sdkbox.Product product) {
		Debug.Log("onSuccess: " + product.name);
		switch (product.id) {
		// Sets all six character flags, the same as the unlock-selection id. Save runs here after
		// the UI changes rather than right after the writes.
		case "android.test.purchased":
			PlayerPrefs.SetInt (GameConstants.car1, 1);
			PlayerPrefs.SetInt (GameConstants.car2, 1);
			PlayerPrefs.SetInt (GameConstants.car3, 1);
			PlayerPrefs.SetInt (GameConstants.car4, 1);
			PlayerPrefs.SetInt (GameConstants.car5, 1);
			PlayerPrefs.SetInt (GameConstants.car6, 1);
			toggleConfirmationPanel(false);
			toggleCompletionPanel(false);
			hideCompletionPanel2();
			toggleStorePanel(false);
			unlockBtn.SetActive (false);
			selectBtn.SetActive (true);
			priceText.gameObject.SetActive (false);
			lockImg.SetActive (false);
			PlayerPrefs.Save ();
			Analytics.LogEvent("InAppPurchase", "testPurchased", 1.0f);
			break;
		// Sets only the removeAds flag and calls HideAdmob; the character flags and buttons are
		// left as they were.
		case "tas.smb.removeads":
			PlayerPrefs.SetInt (GameConstants.removeAds, 1);
			PlayerPrefs.Save ();
			TsAdsManager.HideAdmob ();
			toggleConfirmationPanel(false);
			toggleCompletionPanel(false);
			hideCompletionPanel2();
			toggleStorePanel(false);
			Debug.Log("removeAd Complete: ");
			Analytics.LogEvent("InAppPurchase", "removeAds", 1.0f);
			break;
		// Unlocks every character at once. Hiding lockImg last keeps it off after the panel
		// toggles have turned it back on.
		case "tas.smb.unlockselection":
			PlayerPrefs.SetInt (GameConstants.car1, 1);
			PlayerPrefs.SetInt (GameConstants.car2, 1);
			PlayerPrefs.SetInt (GameConstants.car3, 1);
			PlayerPrefs.SetInt (GameConstants.car4, 1);
			PlayerPrefs.SetInt (GameConstants.car5, 1);
			PlayerPrefs.SetInt (GameConstants.car6, 1);
			PlayerPrefs.Save ();
			toggleConfirmationPanel(false);
			toggleCompletionPanel(false);
			hideCompletionPanel2();
			toggleStorePanel(false);
			unlockBtn.SetActive (false);
			selectBtn.SetActive (true);
			priceText.gameObject.SetActive (false);
			lockImg.SetActive (false);
			Debug.Log("unlock Slection Complete: ");
			Analytics.LogEvent("InAppPurchase", "UnlockSelection", 1.0f);
			break;
		case "tas.smb.unlocklevels":
			// Writes the level count as a fixed 60 instead of adding to the stored value.
			PlayerPrefs.SetInt (GameConstants.unlockedLevels, 60);
			PlayerPrefs.Save ();
			toggleConfirmationPanel(false);
			toggleCompletionPanel(false);
			hideCompletionPanel2();
			toggleStorePanel(false);
			Debug.Log("unlock levels Complete: ");
			Analytics.LogEvent("InAppPurchase", "unlockLevels", 1.0f);
			break;
		// Combines the remove-ads, unlock-selection and unlock-levels branches. All PlayerPrefs
		// writes come before the single Save call.
		case "tas.smb.unlockall":
			PlayerPrefs.SetInt (GameConstants.removeAds, 1);
			PlayerPrefs.SetInt (GameConstants.car1, 1);
			PlayerPrefs.SetInt (GameConstants.car2, 1);
			PlayerPrefs.SetInt (GameConstants.car3, 1);
			PlayerPrefs.SetInt (GameConstants.car4, 1);
			PlayerPrefs.SetInt (GameConstants.car5, 1);
			PlayerPrefs.SetInt (GameConstants.car6, 1);
			toggleConfirmationPanel(false);
			toggleCompletionPanel(false);
			hideCompletionPanel2();
			toggleStorePanel(false);
			unlockBtn.SetActive (false);
			selectBtn.SetActive (true);
			priceText.gameObject.SetActive (false);
			PlayerPrefs.SetInt (GameConstants.unlockedLevels, 60);
			PlayerPrefs.Save ();
			TsAdsManager.HideAdmob ();
			lockImg.SetActive (false);
			Debug.Log("unlock ALll Complete: ");
			Analytics.LogEvent("InAppPurchase", "unlockAll", 1.0f);
			break;
		default:
			// Any id not listed above falls here and is treated as a remove-ads purchase. Unlike
			// that branch, it doesn't call HideAdmob or close the panels.
			PlayerPrefs.SetInt (GameConstants.removeAds, 1);
			PlayerPrefs.Save ();
			Debug.Log("default removeAds");
			break;
		}
	}
}
