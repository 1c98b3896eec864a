using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// Main menu manager.
/// </summary>
public class MainMenu : MonoBehaviour {


    public AudioSource btnSound;    //button sound on on pointer enter
    public GameObject exitPanel,loading,storePanel,startPanel,removeAdsBtn; //this is the exit panel, loading and store panel.
    public Text cash;   //shows the cash


    private void Start()
    {
        Time.timeScale = 1.0f;
        // On first run the unlocked count is set to 1, so only level one is open.
        if (!PlayerPrefs.HasKey(GameConstants.unlockedLevels))
        {
            PlayerPrefs.SetInt(GameConstants.unlockedLevels, 1);
        }

        // A removeAds value of 1 means it was bought, so the button is hidden.
        if (PlayerPrefs.GetInt(GameConstants.removeAds,0)==1)
        {
            removeAdsBtn.SetActive(false);
        }

        // startCheck is set by hideStartPanel, so the start panel only appears until the first
        // play.
        if (PlayerPrefs.GetInt(GameConstants.startCheck,0)==1)  // this is used to check if the game was started before, if so hide the start panel
        {
            startPanel.SetActive(false);
        }


        Screen.orientation = ScreenOrientation.LandscapeLeft;

        Analytics.LogScreen("MainMenu");

    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape)) //checks if the back button is pressed in mobile or standalone
        {
            // Runs on every Escape press, so repeated presses repeat the TsAdsManager call.
            TsAdsManager.ShowChartboost();
            toggleExitScreen(true);
        }

        // Reads PlayerPrefs every frame so the shown cash follows purchases and rewards without a
        // refresh call.
        cash.text = PlayerPrefs.GetInt(GameConstants.currency,0).ToString();    //show currency on main menu
    }


  

    /// <summary>
    /// Sets currency to 1000 rather than adding to it, then sets startCheck so Start hides this
    /// panel on later launches.
    /// </summary>
    public void hideStartPanel()    //when clicks on play on first time
    {
        PlayerPrefs.SetInt(GameConstants.currency,1000);
        PlayerPrefs.SetInt(GameConstants.startCheck,1);
        PlayerPrefs.Save();
        startPanel.SetActive(false);
    }


    /// <summary>
    /// Function to jump to CharacterSelection
    /// </summary>
    public void toCharacterSelection()
    {

        btnSound.Play();
        loading.SetActive(true);
        Application.LoadLevel("CharacterSelection");
    }


    /// <summary>
    /// Function to jump to LevelSelection
    /// </summary>
    public void toLevelSelection()
    {
        btnSound.Play();
        Application.LoadLevel("LevelSelection");
        
    }


    /// <summary>
    /// Function to jump to VehicleSelection
    /// </summary>
    public void toVehicleSelection()
    {
        btnSound.Play();
        Application.LoadLevel("VehicleSelection");
        
    }


    /// <summary>
    /// This function uses the Application class to jump to another website url
    /// </summary>
    public void RateUs()
    {
        btnSound.Play();
        Application.OpenURL(GameConstants.rateUsLink);
    }

    public void Marketing()
    {
        btnSound.Play();
        Application.OpenURL(GameConstants.marketingLink);

    }

    public void MoreApps()
    {
        btnSound.Play();
        Application.OpenURL(GameConstants.moreAppsLink);
    }


    public void toggleExitScreen(bool val)
    {
        if (val)
        {
            exitPanel.SetActive(true);
        }
        else
        {
            exitPanel.SetActive(false);
        }
    }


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

    public void YesExit()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

    public void NoResumePlay()
    {
        toggleExitScreen(false);
    }



    /// <summary>
    /// This function is called when purchase completed from the store
    /// </summary>
    /// <param name="product">Product.</param>
    public void onSuccess (Sdkbox.Product product)
    {
        Debug.Log("onSuccess: " + product.name);
        // Uses the same product ids as LevelSelection.onSuccess. There is no lock UI here, so only
        // the saved values and the remove-ads button change.
        switch (product.id)
        {
            case ("android.test.purchased"):

                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                Analytics.LogEvent("InAppPurchase","testPurchased",1);
                break;

            // The remove-ads button is hidden at once. Otherwise it would stay until the next
            // Start.
            case ("tas.smb.removeads"):

                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();
                Debug.Log("removeAd Complete: ");
                removeAdsBtn.SetActive(false);
                Analytics.LogEvent("InAppPurchase","removeAds",1);

                break;

            case ("tas.smb.unlockselection"):

                PlayerPrefs.SetInt(GameConstants.car1, 1);
                PlayerPrefs.SetInt(GameConstants.car2, 1);
                PlayerPrefs.SetInt(GameConstants.car3, 1);
                PlayerPrefs.SetInt(GameConstants.car4, 1);
                PlayerPrefs.SetInt(GameConstants.car5, 1);
                PlayerPrefs.SetInt(GameConstants.car6, 1);
                PlayerPrefs.Save();
                Debug.Log("unlock Slection Complete: ");
                Analytics.LogEvent("InAppPurchase","UnlockSelection",1);
                break;

            case ("tas.smb.unlocklevels"):
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                Debug.Log("unlock levels Complete: ");
                Analytics.LogEvent("InAppPurchase","unlockLevels",1);
                break;

            case ("tas.smb.unlockall"):

                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.SetInt(GameConstants.car1, 1);
                PlayerPrefs.SetInt(GameConstants.car2, 1);
                PlayerPrefs.SetInt(GameConstants.car3, 1);
                PlayerPrefs.SetInt(GameConstants.car4, 1);
                PlayerPrefs.SetInt(GameConstants.car5, 1);
                PlayerPrefs.SetInt(GameConstants.car6, 1);
                PlayerPrefs.SetInt(GameConstants.unlockedLevels, 60);
                PlayerPrefs.Save();
                TsAdsManager.HideAdmob();
                removeAdsBtn.SetActive(false);
                Debug.Log("unlock ALll Complete: ");
                Analytics.LogEvent("InAppPurchase","unlockAll",1);
                break;


            // Unknown ids are saved as remove-ads, but the button stays visible until Start runs
            // again.
            default:
                PlayerPrefs.SetInt(GameConstants.removeAds, 1);
                PlayerPrefs.Save();
                Debug.Log("default removeAds");
                break;

        }


    }//Function end




}
