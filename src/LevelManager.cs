using UnityEngine;

/// <summary>
/// One GamePlay scene serves every level: only the active level's content is shown.
/// </summary>
public class LevelManager : MonoBehaviour {
	public GameObject[] levels;

	void Start () {
		for (int i = 0; i < levels.Length; i++) {
			levels [i].SetActive (false);
		}
		levels [GameConstants.activeLevel - 1].SetActive (true);
	}
}
