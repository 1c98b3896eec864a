/*
 * Static state shared by the gameplay scripts. It holds the current level, mode and character,
 * per-run counters and flags, PlayerPrefs key names, ad identifiers and store links. Because the
 * fields are static their values survive scene loads, so anything GamePlayManager.Start does not
 * reset carries over from the previous level.
 */
using UnityEngine;


public static class GameConstants {

	/// <summary>
	/// activeLevel starts at 1. GamePlayManager.nextLevel increments it when a level completes, and
	/// restartGame decrements it again if the level was already complete.
	/// </summary>
	public static int activeLevel = 1;
	public static int activeMode = 1;
	public static int parkingCount = 0;
	public static int	bombCount = 0;
	public static int rateUsCount = 0;
	/// <summary>
	/// LevelComplete flips this between 1 and 2 to alternate which interstitial is shown.
	/// </summary>
	public static int toggleAdCheck = 1;
	public static int hitCount = 0;
	public static int activeCharacter = 1;
	public static int[] riderCount  = { 1, 1, 2, 1, 2, 2, 3, 2, 3, 2, 3, 1, 4, 5, 5 };



	/// <summary>
	/// These strings are PlayerPrefs key names, not values. Changing one leaves existing saved data
	/// under the old key.
	/// </summary>
	public static string unlockedLevels = "unlockedLevels";
	public static string rateUs = "rateUs";
	public static string car1 = "car1";
	public static string car2 = "car2";

	public static string car3 = "car3";
	public static string car4 = "car4";
	public static string car5 = "car5";
	public static string car6 = "car6";
	public static string tutorial = "tutorial";
	public static string currency = "currency";
	public static string removeAds = "removeAds";
	public static string startCheck = "startCheck";

	public static string AdmobRewardedVideoID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
	public static string AdmobIOSRewardedVideoID = "ca-app-pub-XXXXXXXXXXXXXXXX/YYYYYYYYYY";

    public static string UnityAndroidAdID = "YOUR_UNITY_ANDROID_GAME_ID";
    public static string UnityIOSAdID = "YOUR_UNITY_IOS_GAME_ID";

	public static string packageName = "com.example.stunt.master.bike.race.ride.game5";
	public static string marketingPackageName = "com.example.driving.academy.parking.simulator";

	public static string moreAppsLink = "https://play.google.com/store/apps/developer?id=Sample+Games";
	/// <summary>
	/// These links are built once, during static initialisation, from the package names above.
	/// </summary>
	public static string rateUsLink = "https://play.google.com/store/apps/details?id=" + packageName;
	public static string marketingLink = "https://play.google.com/store/apps/details?id=" + marketingPackageName;

	public static bool isLevelComplete = false;
	public static bool isLevelFail = false;

	public static int enemyDeadCount = 0;
	public static int bulletCount = 0;
	public static bool isAlert = false;

	public static bool isRace = false;
	public static bool isBrake = false;
	public static bool isLeft = false;
	public static bool isRight = false;
	public static bool isLeftRight = false;

	public static bool backWheelie = false;
	public static bool frontWheelie = false;

	public static bool firstObjectiveCleared = false;
	public static bool	secondObjectiveCleared = false;
	public static bool	thirdObjectiveCleared = false;

	public static bool	pauseCheck = false;
	public static bool	lastEnemyCheck = false;
}
