/*
 * The per-scene controller. Start resets run state in GameConstants, applies the tutorial and
 * last-level UI rules, and starts ad and analytics services. UI buttons send input to the
 * Motorcycle_Controller on player and handle pause, restart, scene changes and panels. Other
 * scripts end a run with LevelComplete (pays cash, advances activeLevel, freezes time) or GameOver
 * (shows the fail panel, freezes time). Update also calls GameOver 3 s after
 * GameConstants.isLevelFail becomes true. The restart and main-menu paths reset Time.timeScale to
 * 1 because both end states leave it at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GamePlayManager: MonoBehaviour 
{
	public	GameObject player;
	public 	GameObject mainCam;
	public  GameObject mainCanvas;
	public 	GameObject pausePanel;
	public 	GameObject levelFailPanel;
	public 	GameObject levelCompletePanel;
	public 	GameObject confirmPanel;
	public 	GameObject rateUsPanel;
	public 	GameObject unlockPanel;
	public 	GameObject unlockPanel2;

	public 	LevelManager lm;
	public 	Timer time;
	public 	DialogScript dialogScript;
	public 	Text rewardText;

	public 	GameObject nextBtn;
	public 	GameObject finalCam;
	public 	GameObject changeControlsBtn;
	public 	Sprite steeringBtn;
	public 	Sprite ButtonBtn;
	public 	GameObject damageTxt;

	public 	AudioSource crashSound;
	public 	AudioListener listener;
	public 	Text completionText;

	public 	GameObject loading;
	public 	GameObject tutorial;

	/// <summary>
	/// Cleared while paused or while the confirm panel is open, and set again on resume.
	/// </summary>
	public 	bool updateCheck = true;
	/// <summary>
	/// Lets Update schedule GameOver only once per scene after isLevelFail becomes true.
	/// </summary>
	public 	bool oneTimeCheck;
	bool twoTimeCheck;
	bool adCheck;
	public  bool reverseCheck;
	bool steeringCheck;
	public 	int startCount = 1;


	RewardedVideo rewardBasedVideoAd;

	void Start () 
	{
		// These resets are needed because GameConstants is static and would otherwise carry
		// counters and objective flags over from the previous level.
		GameConstants.isLevelComplete = false;
		GameConstants.isLevelFail = false;
		GameConstants.parkingCount = 0;

		GameConstants.firstObjectiveCleared = false;
		GameConstants.secondObjectiveCleared = false;
		GameConstants.thirdObjectiveCleared = false;

		GameConstants.isAlert = false;
		GameConstants.enemyDeadCount = 0;
		GameConstants.hitCount = 0;
		GameConstants.lastEnemyCheck = false;
		

		// On level 1, before the tutorial is finished, the dialog stays hidden; toggleTutorial
		// shows it once the tutorial is dismissed.
		if (GameConstants.activeLevel == 1 && PlayerPrefs.GetInt (GameConstants.tutorial) != 1) {
			dialogScript.gameObject.SetActive (false);
		}

		// Level 15 is treated as the last one, so it gets no Next button.
		if (GameConstants.activeLevel == 15) {
			nextBtn.SetActive (false);
		}

		if (PlayerPrefs.GetInt (GameConstants.tutorial) == 1) {
			tutorial.SetActive (false);
		}

		rewardBasedVideoAd = FindObjectOfType<RewardedVideo>();
		Invoke ("RequestRewardedVideo", 1f);
		// The previous scene may have left timeScale at 0 from a pause, fail or completion.
		Time.timeScale = 1;

		Advertisement.Initialize (GameConstants.UnityAndroidAdID);
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		Analytics.LogScreen ("GamePlay:"+GameConstants.activeLevel);
		Analytics.LogLevelStart (GameConstants.activeLevel);
	}

	public void toggleRace(bool val){
		player.GetComponent<Motorcycle_Controller> ().toggleRace (val);
	}

	public void toggleBrake(bool val){
		player.GetComponent<Motorcycle_Controller> ().toggleBrake (val);
	}

	public void toggleRight(bool val){
		player.GetComponent<Motorcycle_Controller> ().toggleRight (val);
	}

	public void toggleLeft(bool val){
		player.GetComponent<Motorcycle_Controller> ().toggleLeft (val);
	}

	public void toggleTutorial(){
		PlayerPrefs.SetInt (GameConstants.tutorial, 1);
		PlayerPrefs.Save ();
		tutorial.SetActive (false);
		dialogScript.gameObject.SetActive (true);
	}

	/// <summary>
	/// Whatever the character, the bike keeps its yaw, loses its pitch and roll, and is lifted 3
	/// units. For example, position (10, 0.5, 20) with euler (80, 45, 30) becomes (10, 3.5, 20) at
	/// (0, 45, 0).
	/// </summary>
	public void resetCar(){
		
		if (GameConstants.activeCharacter == 4) {
			player.transform.rotation = Quaternion.Euler (0, player.transform.eulerAngles.y, 0);	

			player.transform.position = new Vector3(player.transform.position.x,player.transform.position.y+3, player.transform.position.z );	
		} else {
			player.transform.rotation = Quaternion.Euler (0, player.transform.eulerAngles.y, 0);	

			player.transform.position = new Vector3(player.transform.position.x,player.transform.position.y+3, player.transform.position.z );	
		}
	}

	public void toVehicleSelection(){
		TsAdsManager.ShowAdmobInterstitial ();
		TsAdsManager.InitializeAdmobInterstitial ();
		SceneManager.LoadScene ("CharacterSelection");
	}

	void OnApplicationQuit(){
		logGameTime ();
		PlayerPrefs.Save ();
	}

	public void logGameTime(){
		// Time.time counts seconds since the app started, so this covers the whole session rather
		// than this level. The first threshold that matches wins: 250 s gives 4.17 and logs
		// GreaterThanFour. At exactly 0 nothing is logged.
		float val = Time.time/60f;
		print ("min: " + val);
		if (val > 5) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanFive", val); 
		} else if (val > 4) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanFour", val); 
		} else if (val > 3) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanThree", val); 
		} else if (val > 2) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanTwo", val); 
		} else if (val > 1) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanOne", val); 
		} else if (val > 0) {
			Analytics.LogEvent ("GamePlay", "MinutesPlayed:GreaterThanZero", val); 
		}
	}

	private void RequestRewardedVideo (){
		rewardBasedVideoAd.RequestRewardBasedVideo();
	}

	public void showAdmobRewardedVideo(){
		rewardBasedVideoAd.showAdmobRewardedVideo ();
	}

	void Awake(){
		GameObject.FindGameObjectWithTag ("Music").GetComponent<AudioSource> ().volume = 0.3f;
	}

	void Update () {
		// Other scripts only set the static flag. oneTimeCheck stops GameOver from being scheduled
		// again on every frame while the flag stays true.
		if (GameConstants.isLevelFail && !oneTimeCheck) {
			Invoke ("GameOver", 3f);
			oneTimeCheck = true;
		}
	}



	public void ShowRewardedAd()
	{
		// If the "rewardedVideo" placement is not ready, only the no-reward message is shown.
		if (Advertisement.IsReady ("rewardedVideo")) {
			ShowOptions options = new ShowOptions{ resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		} else {
			rewardText.text = "No Reward At the Moment Or No Internet!";
		}

	}
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			Analytics.LogEvent ("RewardedVideo", "UnitySkipLevel", GameConstants.activeLevel);
			// A finished ad puts the bike back at its last checkpoint.
			FindObjectOfType<Motorcycle_Controller> ().resumeFromLastCheckPoint();
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			rewardText.text = "No Reward At the Moment Or No Internet!";
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			rewardText.text = "No Reward At the Moment Or No Internet!";
			break;
		}
	}

	public void pauseGame(){
		GameConstants.pauseCheck = true;
		listener.enabled = false;
		// A timeScale of 0 stops physics and also holds back any pending Invoke, because Invoke
		// runs on scaled time.
		Time.timeScale = 0;
		updateCheck = false;
		pausePanel.SetActive (true);
	}

	public void resumeGame(){
		// pauseCheck is cleared 0.4 s after resuming, not at once, so for that short time readers
		// of GameConstants.pauseCheck still see the game as paused.
		Invoke ("clearPauseCheck", 0.4f);
		listener.enabled = true;
		Time.timeScale = 1;
		updateCheck = true;
		pausePanel.SetActive (false);

	}

	public void clearPauseCheck(){
		GameConstants.pauseCheck = false;
	}

	public void toMainMenuWithAd(){
		TsAdsManager.ShowAdmobInterstitial ();
		TsAdsManager.InitializeAdmobInterstitial ();
		Time.timeScale = 1;
		loading.SetActive (true);
		Application.LoadLevel ("MainMenu");
	}

	public void restartGameWithAd(){
		Time.timeScale = 1;
		TsAdsManager.ShowAdmobInterstitial ();
		TsAdsManager.InitializeAdmobInterstitial ();
		loading.SetActive (true);
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}

	public void toMainMenu(){
		Time.timeScale = 1;
		loading.SetActive (true);
		Application.LoadLevel ("MainMenu");
	}

	public void restartGame(){
		Time.timeScale = 1;
		// LevelComplete has already advanced activeLevel through nextLevel, so restarting from the
		// complete panel steps back one and replays the same level.
		if (GameConstants.isLevelComplete) {
			GameConstants.activeLevel--;
		}
		loading.SetActive (true);
		SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
	}

	public void nextLevel(){
		// Finishing level 10 or level 20 unlocks car1 or car2 and opens the matching panel. The
		// check uses activeLevel before it is incremented below.
		if (GameConstants.activeLevel == 10) {
			toggleUnlockPanel (true);
			PlayerPrefs.SetInt (GameConstants.car1, 1);
			PlayerPrefs.Save();
		}
		if (GameConstants.activeLevel == 20) {
			toggleUnlockPanel2 (true);
			PlayerPrefs.SetInt (GameConstants.car2, 1);
			PlayerPrefs.Save();
		}
		// unlockedLevels only rises when the finished level is at or past the saved value. With 5
		// saved, finishing 5 stores 6; replaying 3 just moves activeLevel to 4.
		if (GameConstants.activeLevel >= PlayerPrefs.GetInt (GameConstants.unlockedLevels, 0)) {
			GameConstants.activeLevel++;
			Debug.Log ("unlockedLevels: " + GameConstants.activeLevel);
			PlayerPrefs.SetInt (GameConstants.unlockedLevels, GameConstants.activeLevel);
			PlayerPrefs.Save ();
		} else {
			GameConstants.activeLevel++;
		}
	}

	public void gotoLevelSelection(){
		Application.LoadLevel ("LevelSelection");
	}

	public void toggleRatePanel(bool val){
		if (val == true) {
			// With true, the panel appears only on every fourth call. The count goes 0, 1, 2, 3,
			// then the call that finds 3 shows the panel (unless the player has already rated) and
			// resets the count. Because the counter is static, it keeps counting across levels in
			// one session.
			if (GameConstants.rateUsCount == 3) {
				if(PlayerPrefs.GetInt(GameConstants.rateUs) != 1){
					rateUsPanel.SetActive (true);
				}
				GameConstants.rateUsCount = 0;
			} else {
				GameConstants.rateUsCount ++;
			}
		} else {
			rateUsPanel.SetActive (false);
		}
	}

	public void toggleConfirmPanel(bool val){
		if (val == true) {
			levelFailPanel.SetActive (false);
			confirmPanel.SetActive (true);
			updateCheck = false;
		} else {
			confirmPanel.SetActive (false);
			levelFailPanel.SetActive (true);
		}
	}

	public void toggleUnlockPanel2(bool val){
		if (val == true) {
			unlockPanel2.SetActive (true);
		} else {
			unlockPanel2.SetActive (false);
		}
	}	
	
	public void toggleUnlockPanel(bool val){
		if (val == true) {
			unlockPanel.SetActive (true);
		} else {
			unlockPanel.SetActive (false);
		}
	}

	public void toggleComplatePanel(bool val){
		if (val == true) {
			levelCompletePanel.SetActive (true);
		} else {
			Time.timeScale = 1;
			levelCompletePanel.SetActive (false);
		}
	}

	/// <summary>
	/// Plays the driver's fail animation and then calls GameOver 3 s later.
	/// </summary>
	public void preOver(){
		player.GetComponent<Player> ().activeDriver.GetComponent<Animator> ().SetBool ("fail", true);
		Invoke ("GameOver", 3);
	}

	public void GameOver(){
		
		adCheck = true;
		listener.enabled = false;
		Analytics.LogLevelFail (GameConstants.activeLevel);
		levelFailPanel.SetActive (true);
		// The game stays frozen until a restart or menu button sets timeScale back to 1.
		Time.timeScale = 0;
		TsAdsManager.ShowUnityAd ();
		Debug.Log ("Game Over");
	}


	public void LevelComplete(){
		// Levels above 8 earn 0 cash and leave completionText as it was, but the currency save
		// below still runs.
		int cash = 0;
		switch (GameConstants.activeLevel) {
		case 1:
			completionText.text = "Cash Rewarded: 200";
			cash = 200;
			break;
		case 2:
			completionText.text = "Cash Rewarded: 300";
			cash = 300;
			break;
		case 3:
			completionText.text = "Cash Rewarded: 300";
			cash = 300;
			break;
		case 4:
			completionText.text = "Cash Rewarded: 400";
			cash = 400;
			break;	
		case 5:
			completionText.text = "Cash Rewarded: 600";
			cash = 600;
			break;
		case 6:
			completionText.text = "Cash Rewarded: 700";
			cash = 700;
			break;
		case 7:
			completionText.text = "Cash Rewarded: 800";
			cash = 800;
			break;
		case 8:
			completionText.text = "Cash Rewarded: 900";
			cash = 900;
			break;
		default:
			break;
		}
		// PlayerPrefs.GetInt returns 0 for a missing key, so the first reward starts counting from
		// zero.
		PlayerPrefs.SetInt(GameConstants.currency,PlayerPrefs.GetInt(GameConstants.currency)+cash);
		listener.enabled = false;
		// Logs the level just finished, before nextLevel below increments activeLevel.
		Analytics.LogLevelComplete (GameConstants.activeLevel);
		levelCompletePanel.SetActive (true);
		GameConstants.isLevelComplete = true;
		// After this call activeLevel already refers to the next level. restartGame depends on
		// isLevelComplete, set above, to step it back.
		nextLevel ();
		toggleRatePanel (true);
		Debug.Log ("Level Complete");
		Time.timeScale = 0;
		// toggleAdCheck is static, so consecutive completions in one session alternate between the
		// two ad calls, starting with the first branch.
		if (GameConstants.toggleAdCheck == 1) {
			TsAdsManager.ShowChartboost ();
			GameConstants.toggleAdCheck = 2;
		} else {
			TsAdsManager.ShowAdmobInterstitial ();
			TsAdsManager.InitializeAdmobInterstitial ();
			GameConstants.toggleAdCheck = 1;
		}
	}

	public  void RateUs(){
		Application.OpenURL (GameConstants.rateUsLink);
		PlayerPrefs.SetInt (GameConstants.rateUs, 1);
		PlayerPrefs.Save ();
		toggleRatePanel (false);
	}


	/// <summary>
	/// Fades the camera to full cover over time seconds and starts fadeOut 2 s later whatever time
	/// is. With time 1.5 the screen is fully dark for about 0.5 s, then clears over 1.5 s.
	/// </summary>
	public void fadeIn(float time){
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 1f, "time", time));
		Invoke ("fadeOut", 2f);
	}

	public void fadeOut(){
		iTween.CameraFadeAdd ();
		iTween.CameraFadeTo (iTween.Hash ("amount", 0f, "time", 1.5));		
	}

}
