// Stand-ins for the outside services the game's scripts call, none of which is rebuilt here: Unity Ads
// (no ad network: nothing is ready unless a test makes it so), the studio's ad manager and the AdMob
// rewarded video (each call logs what it was asked, no video ever loads) and the analytics service
// (each event logged as one line).
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static ShowResult? readyAd;

		public static void Initialize (string gameId) { Debug.Log ("Ads: initialize " + gameId); }
		public static bool IsReady (string placementId) { return readyAd != null; }

		public static void Show (string placementId, ShowOptions options) {
			if (readyAd == null) return;
			ShowResult result = readyAd.Value;
			readyAd = null;
			Debug.Log ("Ads: show " + placementId + ", " + result);
			options.resultCallback (result);
		}

		/// <summary>A test's own call only: makes one ad ready that gives result when shown.</summary>
		internal static void MakeReady (ShowResult result) { readyAd = result; }
	}
}

public static class TsAdsManager {
	public static void ShowAdmobInterstitial () { UnityEngine.Debug.Log ("Ads: ShowAdmobInterstitial"); }
	public static void InitializeAdmobInterstitial () { UnityEngine.Debug.Log ("Ads: InitializeAdmobInterstitial"); }
	public static void ShowUnityAd () { UnityEngine.Debug.Log ("Ads: ShowUnityAd"); }
	public static void ShowChartboost () { UnityEngine.Debug.Log ("Ads: ShowChartboost"); }
	public static void HideAdmob () { UnityEngine.Debug.Log ("Ads: HideAdmob"); }
}

public class RewardedVideo : UnityEngine.MonoBehaviour {
	public void RequestRewardBasedVideo () { UnityEngine.Debug.Log ("Ads: RequestRewardBasedVideo, none loads"); }
	public void showAdmobRewardedVideo () { UnityEngine.Debug.Log ("Ads: showAdmobRewardedVideo, no video loaded"); }
}

public static class Analytics {
	public static void LogScreen (string screen) { UnityEngine.Debug.Log ("Analytics: screen " + screen); }
	public static void LogLevelStart (int level) { UnityEngine.Debug.Log ("Analytics: level start " + level); }
	public static void LogLevelFail (int level) { UnityEngine.Debug.Log ("Analytics: level fail " + level); }
	public static void LogLevelComplete (int level) { UnityEngine.Debug.Log ("Analytics: level complete " + level); }

	public static void LogEvent (string category, string action, float value) {
		UnityEngine.Debug.Log ("Analytics: event " + category + ", " + action + ", " + value);
	}
}
