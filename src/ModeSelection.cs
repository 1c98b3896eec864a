/*
 * Mode menu buttons, each playing the click sound and showing the loading object before loading a
 * scene.
 */
using UnityEngine;

public class ModeSelection : MonoBehaviour {

	public AudioSource btnSound;
	public GameObject loading;

	// Use this for initialization
	void Start () {
		Screen.orientation = ScreenOrientation.LandscapeLeft;
	}
	


	public void toLevelSelection()
	{
		btnSound.Play();
		loading.SetActive(true);
		// Mode 1 goes on to level selection, while toGamePlay sets mode 2 and skips straight to
		// GamePlay.
		GameConstants.activeMode =1;
		Application.LoadLevel("LevelSelection");
	}



	public void toMainMenu()
	{
		btnSound.Play();
		loading.SetActive(true);
		Application.LoadLevel("MainMenu");
	}


	public void toGamePlay()
	{
		btnSound.Play();
		loading.SetActive(true);
		GameConstants.activeMode = 2;
		Application.LoadLevel("GamePlay");
	}

}
