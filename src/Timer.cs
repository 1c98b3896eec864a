using UnityEngine;

/// <summary>
/// The level's time limit; running out, by counting or by a hit, fails the level once.
/// </summary>
public class Timer : MonoBehaviour {
	public float timeLeft;
	bool timeUp;

	void Update () {
		if (GameConstants.isLevelComplete || timeUp) {
			return;
		}
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0) {
			// GamePlayManager.Update polls isLevelFail and shows the fail panel 3 s later.
			timeUp = true;
			GameConstants.isLevelFail = true;
		}
	}
}
