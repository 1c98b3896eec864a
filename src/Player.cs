using UnityEngine;

/// <summary>
/// The player's car: its driver and the passengers seated in it.
/// </summary>
public class Player : MonoBehaviour {
	public GameObject activeDriver;
	public GameObject[] passengers;

	public void showPassenger (int num) {
		passengers [num].SetActive (true);
	}

	public void hidePassenger () {
		for (int i = 0; i < passengers.Length; i++) {
			passengers [i].SetActive (false);
		}
	}
}
