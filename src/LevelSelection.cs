using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Level selection manager, this is used to select levels and show lock panel
/// </summary>
public class LevelSelection : MonoBehaviour {

	public AudioSource btnSound;  																		//pointer btn on mouse enter 
	public GameObject[] locks;																			//lock objects of the levels, hidden for unlocked levels
	public GameObject[] levels;																			//level screens switched by next and prev button
	public GameObject loading;																			// these are the loading parts of the game, per time on a scen change we setactivate the loading object to true
	private bool btnPressed;																			//to check if the btn is pressed and it is moving to gameplay screen or not
	public GameObject levelLockedPanel;																	//this loads the level locked panel so that if user click locked level it shows try next one.
	public GameObject storePanel;																		//this shows the store panel on locked level so that user can buy item to play that level.
	public GameObject selectBtn;																		//the object when state on level is selected, it shows the select btn.
	/// <summary>
	/// Index of the shown level screen, 1-based: it runs from 1 to levels.Length, and
	/// levels[activeLevelScreen-1] is the screen that is active.
	/// </summary>
	private int activeLevelScreen=1;
	public UnityEngine.UI.Slider loadingSlider;
    private AsyncOperation async;

    private void Start(){

        checkLevelsAreLocked();
		Time.timeScale = 1f;
		selectBtn.SetActive(false);
        Analytics.LogScreen("LevelSelection");
	
	}


	public void startLoading()
	{
		StartCoroutine(loadingScreen());		
	}

	/// <summary>
	/// The scene name is "GamePlay " plus the level number, so level 3 loads "GamePlay 3". The
	/// loading object stays active until the new scene replaces this one.
	/// </summary>
	public IEnumerator loadingScreen() 
	{
		loading.SetActive(true);
		async = SceneManager.LoadSceneAsync("GamePlay "+GameConstants.activeLevel);
		// While activation is held back, Unity stops the load at progress 0.9 and isDone stays
		// false, so the loop below must allow activation itself.
		async.allowSceneActivation = false;
		while (!async.isDone)
		{
			loadingSlider.value = async.progress;
			Debug.Log("progress: " + async.progress);
			
             // 0.9 is the point where a held load is ready. Allowing activation here lets the
             // scene switch, and isDone then ends the loop.
             if (async.progress == 0.9f)
			{ 
				loadingSlider.value = 1f;
				Debug.Log("progress: complete");
				async.allowSceneActivation = true;
			}
		
            
			// Waits one frame per pass so the slider can redraw.
			yield return null;
		}
	}


	/// <summary>
	/// This function checks if the levels are locked or unlocked
	/// and hides the locks of the unlocked levels
	/// </summary>
	public void checkLevelsAreLocked()
	{
		// A lock is hidden when its index is below the saved unlocked count. With a count of 3,
		// locks[0] to locks[2] (levels 1 to 3) are hidden. A missing key counts as 1, so only the
		// first level is open. Locks are only hidden here, never shown again.
		for (int i = 0; i < locks.Length; i++) 
		{
			if (i<PlayerPrefs.GetInt(GameConstants.unlockedLevels,1))
			{
				locks[i].SetActive(false);
			}

		
		}
	}



	void Update ()
	{
		//this fucntion is used to go back to vehicle selection when player presses escape btn on 
		//mobile or standalone

		if (Input.GetKeyUp("escape"))
		{
			// Escape is also the Android back button.
			toVehicleSelection();
		}
		
		
	}


    /// <summary>
    /// Toggle the level locked panel on selecting locked level
    /// </summary>
    /// <param name="val">If set to <c>true</c> then val.</param>
	public void toggleLockPanel(bool val)
	{
		if (val)
		{
			levelLockedPanel.SetActive(true);
		}
		else
		{
			levelLockedPanel.SetActive(false);
			
		}
	}



    /// <summary>
    /// Toggle the store panel on selecting locked levels.
    /// </summary>
    /// <param name="val">If set to <c>true</c> the store panel is shown.</param>
	public void toggleStorePanel(bool val)
	{
		if (val)
		{
			storePanel.SetActive(true);
		}
		else
		{
			storePanel.SetActive(false);
		}
	}


    /// <summary>
    /// This function  handels next levels
    /// </summary>
	public void nextLevels()
	{

		btnSound.Play();
		// Wraps from the last screen to the first. With 3 screens, 3 becomes 1.
		activeLevelScreen++;
		if (activeLevelScreen>levels.Length)
		{
			activeLevelScreen=1;
		}
		// Hide every screen, then show one, so exactly one screen is active.
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i].SetActive(false);
		}
		levels[activeLevelScreen-1].SetActive(true);

	
	}

    /// <summary>
    /// The Function that controls the prev and currrent levels
    /// </summary>
	public void prevLevel()
	{
		btnSound.Play();
		// Wraps from the first screen to the last. With 3 screens, 1 becomes 3.
		activeLevelScreen--;
		if (activeLevelScreen==0)
		{
			activeLevelScreen=levels.Length;
		}
		for (int i = 0; i < levels.Length; i++)
		{
			levels[i].SetActive(false);
		}
		levels[activeLevelScreen-1].SetActive(true);

	}




    /// <summary>
    /// Start game play by clicking on Go btn
    /// </summary>
	public void toGamePlay()
	{
		btnSound.Play();
		loading.SetActive(true);
		// btnPressed is set only by selectLevel after an unlocked pick. Without one, level 1 is
		// played.
		if (!btnPressed)
		{
			//default if nothing selected
			GameConstants.activeLevel=1;

		}
		Application.LoadLevel ("GamePlay");
	}



    /// <summary>
    /// Function to jump back to vehicle selection
    /// </summary>
	public void toVehicleSelection()
	{
		btnSound.Play();
		Application.LoadLevel ("VehicleSelection");
	}

	public void toMainMenu()
	{
		btnSound.Play();
		Application.LoadLevel("MainMenu");
	}

    /// <summary>
    /// This function checks the level is unlocked or not
    /// </summary>
    /// <returns><c>true</c>, if the level is unlocked, <c>false</c> otherwise.</returns>
    /// <param name="levelToCheck">Level to check.</param>
	public bool checkIfUnlocked(int levelToCheck)
	{
		// A level is open when its number is at most the saved count. With a count of 3, level 4
		// opens the lock panel and hides the select button.
		if (levelToCheck >  PlayerPrefs.GetInt(GameConstants.unlockedLevels,1))
		{
			toggleLockPanel(true);
			selectBtn.SetActive(false);
			return false;
		}
		else
		{
            // level is successfully unlocked
			selectBtn.SetActive(true);
			return true;
		}

	}


    /// <summary>
    /// The level selection function, using level number, it checkes if it is locked or not.
    /// </summary>
    /// <param name="num">Number.</param>
	public void selectLevel(int num)
	{
		btnSound.Play();
		// activeLevel changes only for unlocked levels, so a locked pick keeps the previous
		// selection.
		if (checkIfUnlocked(num))
		{
			btnPressed=true;
			GameConstants.activeLevel=num; //here we set the active level
		}

	}


    /// <summary>
    /// This function is called when purchase completed from the store
    /// </summary>
    /// <param name="product">Product.</param>
    public void onSuccess (Sdkbox.Product product)
    {
      Debug.Log("onSuccess: " + product.name);

      // Each branch calls PlayerPrefs.Save at once, so the purchase is kept even if the app closes
      // right after.
      switch (product.id)
      {
        case ("android.test.purchased"):

          // With 60 saved as the unlocked count, every level number up to 60 passes
          // checkIfUnlocked.
          PlayerPrefs.SetInt(GameConstants.unlockedLevels,60);
          PlayerPrefs.Save();
          // Runs after the save so the lock icons disappear without reloading the scene.
          checkLevelsAreLocked();
          toggleStorePanel(false);
          toggleLockPanel(false);
          TsAdsManager.HideAdmob();
          Analytics.LogEvent("InAppPurchase","testPurchased",1);

          break;

        case ("tas.smb.removeads"):

          PlayerPrefs.SetInt(GameConstants.removeAds,1);
          PlayerPrefs.Save();
          TsAdsManager.HideAdmob();
          toggleStorePanel(false);
          toggleLockPanel(false);
          Analytics.LogEvent("InAppPurchase","removeAds",1);

          break;

            case("tas.smb.unlockselection"):

                 PlayerPrefs.SetInt(GameConstants.car1,1);
          PlayerPrefs.SetInt(GameConstants.car2,1);
          PlayerPrefs.SetInt(GameConstants.car3,1);
          PlayerPrefs.SetInt(GameConstants.car4,1);
          PlayerPrefs.SetInt(GameConstants.car5,1);
          PlayerPrefs.SetInt(GameConstants.car6,1);
          PlayerPrefs.Save();
         toggleStorePanel(false);
          toggleLockPanel(false);
          Analytics.LogEvent("InAppPurchase","UnlockSelection",1);

             break;

          case("tas.smb.unlocklevels"):
                PlayerPrefs.SetInt(GameConstants.unlockedLevels,60);
          PlayerPrefs.Save();
          checkLevelsAreLocked();
          toggleStorePanel(false);
          toggleLockPanel(false);
          Analytics.LogEvent("InAppPurchase","unlockLevels",1);
             break;

            case("tas.smb.unlockall"):

          PlayerPrefs.SetInt(GameConstants.removeAds,1);
          PlayerPrefs.SetInt(GameConstants.car1,1);
          PlayerPrefs.SetInt(GameConstants.car2,1);
          PlayerPrefs.SetInt(GameConstants.car3,1);
          PlayerPrefs.SetInt(GameConstants.car4,1);
          PlayerPrefs.SetInt(GameConstants.car5,1);
          PlayerPrefs.SetInt(GameConstants.car6,1);
          PlayerPrefs.SetInt(GameConstants.unlockedLevels,60);
          PlayerPrefs.Save();
          TsAdsManager.HideAdmob();
          checkLevelsAreLocked();
          toggleStorePanel(false);
          toggleLockPanel(false);
          Analytics.LogEvent("InAppPurchase","unlockAll",1);
            break;


            // Any product id not listed above is treated as a remove-ads purchase.
            default:
          PlayerPrefs.SetInt(GameConstants.removeAds,1);
          PlayerPrefs.Save();
          Debug.Log("default removeAds");
          break;

      }
      

    }//Function end



}
