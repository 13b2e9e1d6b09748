/*
 * Runs the menu scene. UI buttons call Buttons with a name string, and it switches between the
 * main menu, store, level selection, loading, quit and boost panels. Progress is stored in
 * PlayerPrefs: cash, coins, boost count, per-weapon "Weapon"+index ownership flags, the chosen
 * weapon and the unlocked level count. Update copies these values into the text labels every
 * frame. The store shows one child of Weapon at a time by WeaponIndex. Timed Invoke calls order
 * the loading panel and ad calls, and SelectLevel sets static level and reward values before
 * loading the next scene in build order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GUIScripting : MonoBehaviour 
{

    /// <summary>
    /// These are static, so they keep their values across the scene load done by LoadCurrentLevel;
    /// SelectLevel fills currentCoins and currentCash from the reward arrays.
    /// </summary>
    public static int currentCoins;
    public static int currentCash;
    /// <summary>
    /// Update overwrites this every frame with the saved "WeaponIndex" value.
    /// </summary>
    public static int currentWeapon =1;
    public static int currentlevel = 1;
    public static int Targets = 1;
    /// <summary>
    /// Indexed by level number minus one, so level 1 reads element 0; both reward arrays need an
    /// entry for every level button that can be pressed.
    /// </summary>
    public int[] CoinReward;
    public int[] CashReward;
    public static GUIScripting instance;
    /// <summary>
    /// Indexes both the visible Weapon child and WeaponCostInt; it starts at 0 on every scene load
    /// and is not read back from PlayerPrefs.
    /// </summary>
    int WeaponIndex;
    public GameObject MainMenuPanel;
    public GameObject StorePanel;
    public GameObject LevelSelectionPanel;
    public GameObject LoadingPanel;
    public GameObject QuitPanel;
    public GameObject BuyBoostPanel;
    public Text TotalBoost;
    public Text TotalCash;
    public Text TotalCoins;
    public Text WeaponCost;
    public GameObject Levelcontent;
    /// <summary>
    /// A weapon's entry is set to 0 once it is owned or bought, but only in this in-memory array,
    /// so prices reset on the next load.
    /// </summary>
    public int[] WeaponCostInt;
    public GameObject prevWeapon;
    public GameObject nextWeapon;
    public GameObject Weapon;
    public GameObject GoButton;
    public GameObject BuyButton;
    public GameObject SoundButton;
    public GameObject ClickSound;
    /// <summary>
    /// Starts true on every load, so the sound toggle is not kept between scenes.
    /// </summary>
    bool Sound = true;
    public Sprite[] soundOnOff;
    /// <summary>
    /// When this is true as the scene starts, Start opens the store directly instead of the main
    /// menu.
    /// </summary>
    public static bool UAWeapon;
    public GameObject PRICE;
    public GameObject sound1;
    public GameObject sound2;
  

	// Use this for initialization
	void Start () 
	{

        GameManagerScript.OneTimeRevive = true;

        

        

        Time.timeScale = 1;

        // WeaponIndex is still 0 here, so this reads "Weapon0"; PlayerPrefs.GetInt returns 0 for a
        // missing key.
        if (PlayerPrefs.GetInt("Weapon" + WeaponIndex) == 1)
        {
            BuyButton.SetActive(false);
            WeaponCostInt[WeaponIndex] = 0;

        }
       



        Time.timeScale = 1;
        Weapon.SetActive(false);
         PlayerPrefs.SetInt("Player0", 1);
            instance = this;
        AudioListener.pause = !Sound;
        // Sprite 0 shows sound on and sprite 1 shows sound off; the same mapping is used by the
        // "Sound" button.
        SoundButton.GetComponent<Button>().image.sprite = Sound ? soundOnOff[0] : soundOnOff[1];


        Weapon.transform.GetChild(WeaponIndex).gameObject.SetActive(true);

        // When true, the scene opens on level selection with the banners hidden; otherwise it
        // shows the main menu with banners.
        if (GameManagerScript.isNext)
        {
            MainMenuPanel.SetActive(false);
            LevelSelectionPanel.SetActive(true);
            AdsManager.Instance.HideBanner_Admob();
            AdsManager.Instance.HideBannerAsNative_Admob();

        }
        else
        {
            AdsManager.Instance.ShowBannerAsNative_Admob();
            AdsManager.Instance.ShowBannerAtTopLeft_Admob();
        }

        if (UAWeapon)
        {
            MainMenuPanel.SetActive(false);
            StorePanel.SetActive(true);
            Weapon.SetActive(true);
        }

        if (WeaponIndex <= 0)
        {
            prevWeapon.GetComponent<Button>().interactable = false;
        }
        else if (WeaponIndex> 5 )
        {
            nextWeapon.GetComponent<Button>().interactable = false;
        }
        if(WeaponIndex==0)
        {
            BuyButton.SetActive(false);
            GoButton.SetActive(true);
        }

        // Enables level buttons 0 through the saved "Levels" value inclusive. With no saved value
        // only the first button is enabled; with Levels = 3, four buttons are. Levelcontent needs
        // at least Levels + 1 children.
        for (int i = 0; i <= PlayerPrefs.GetInt("Levels"); i++)
        {
            Levelcontent.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }

    }

    void Update()
    {
        // Labels are refreshed every frame from PlayerPrefs, so purchases made in Buttons show up
        // on the next frame without an explicit refresh.
        WeaponCost.text=WeaponCostInt[WeaponIndex].ToString();
        TotalBoost.text = PlayerPrefs.GetInt("currentBoost").ToString();
        TotalCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        TotalCash.text = PlayerPrefs.GetInt("TotalCash").ToString();
        currentWeapon = PlayerPrefs.GetInt("WeaponIndex");

    }

    public void EndLoading()
    {
    }

    public void PlayS1()
    {
        sound1.SetActive(true);
    }

    public void PlayS2()
    {
        sound2.SetActive(true);

        
    }

    public void InvokeS2()
    {
        Invoke("PlayS2", 1);
    }


    

    /// <summary>
    /// Dispatches on an exact, case-sensitive string match; a name that matches no branch does
    /// nothing.
    /// </summary>
    public void Buttons(string btnName)
    {
        if (btnName == "InApp")
        {

            BuyBoostPanel.SetActive(false);

        }

        else if (btnName == "ExitInApp")
        {

            BuyBoostPanel.SetActive(false);

        }

        else if (btnName == "Quit")
        {

            MainMenuPanel.SetActive(false);
            QuitPanel.SetActive(true);
            // The quit ad runs half a second after the quit panel opens.
            Invoke("QuitAd", .5f);



        }


        else if (btnName == "Yes")
        {
            Application.Quit();
        }


        else if (btnName == "No")
        {

            MainMenuPanel.SetActive(true);
            QuitPanel.SetActive(false);

        }


        else if (btnName == "Rate")
        {

            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");

        }

        else if (btnName == "Share")
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");


        }

        else if (btnName == "BackToMain")
        {

            MainMenuPanel.SetActive(true);
            Weapon.SetActive(false);
            StorePanel.SetActive(false);

            AdsManager.Instance.ShowBannerAsNative_Admob();
            AdsManager.Instance.ShowBannerAtTopLeft_Admob();

           

        }


        else if (btnName == "BackToStore")
        {

            LevelSelectionPanel.SetActive(false);
            Weapon.SetActive(true);
            StorePanel.SetActive(true);
            AdsManager.Instance.HideBannerAsNative_Admob();
            AdsManager.Instance.HideBanner_Admob();
           

        }

        else if (btnName == "Play")
        {
            MainMenuPanel.SetActive(false);
            StorePanel.SetActive(true);
            Weapon.SetActive(true);
            AdsManager.Instance.HideBannerAsNative_Admob();
            AdsManager.Instance.HideBanner_Admob();

        }

        else if (btnName == "Go")
        {

            StorePanel.SetActive(false);
            Weapon.SetActive(false);
            LevelSelectionPanel.SetActive(true);
            LoadingPanel.SetActive(true);
            // Timeline: LoadAd at 0.5 s, CloseAd at 4.5 s, and CloseAd hides the loading panel 0.5
            // s later, so it stays up for 5 s in total.
            Invoke("LoadAd",.5f);
            Invoke("CloseAd", 4.5f );
           

        }

        else if (btnName == "Sound")
        {

            Sound = !Sound;
            // Pausing the AudioListener silences all scene audio; ClickSound is turned on or off
            // to match.
            AudioListener.pause = !Sound;
            ClickSound.SetActive(Sound);
            SoundButton.GetComponent<Button>().image.sprite = Sound ? soundOnOff[0] : soundOnOff[1];
        }


        else if (btnName == "NextWeapon")
        {

            // Hides the previous child and shows the new one. The next button is disabled once the
            // index passes 5, so the buttons can reach index 6 and Weapon is expected to have
            // children 0 through 6.
            WeaponIndex++;
            print(WeaponIndex);

            if(WeaponIndex>5)
            {
                nextWeapon.GetComponent<Button>().interactable = false;
            }

            prevWeapon.GetComponent<Button>().interactable = true;
            Weapon.transform.GetChild(WeaponIndex ).gameObject.SetActive(true);
            Weapon.transform.GetChild(WeaponIndex-1).gameObject.SetActive(false);

            if (PlayerPrefs.GetInt("Weapon" + WeaponIndex) == 1)
            {

                BuyButton.SetActive(false);
                GoButton.SetActive(true);
                // Only an owned weapon is saved as the selection; browsing onto an unowned one
                // leaves the saved choice unchanged.
                PlayerPrefs.SetInt("WeaponIndex", WeaponIndex);
            }
            else
            {
                BuyButton.SetActive(true);
               
                GoButton.SetActive(false);
                WeaponCost.text = WeaponCostInt[WeaponIndex].ToString();
            }

        }


        else if (btnName == "PrevWeapon")
        {

            WeaponIndex--;
            print(WeaponIndex);
            // Clamps at 0 and marks weapon 0 as owned, so the first weapon is always free to play.
            if (WeaponIndex <= 0)
            {
                PlayerPrefs.SetInt("Weapon0", 1);
                prevWeapon.GetComponent<Button>().interactable = false;
                WeaponIndex = 0;
                GoButton.SetActive(true);
                BuyButton.SetActive(false);
            }

            nextWeapon.GetComponent<Button>().interactable = true;
            Weapon.transform.GetChild(WeaponIndex ).gameObject.SetActive(true);
            // Hides the weapon to the right, the one shown before this step.
            Weapon.transform.GetChild(WeaponIndex + 1 ).gameObject.SetActive(false);
            if (PlayerPrefs.GetInt("Weapon" + WeaponIndex) == 1)
            {
                BuyButton.SetActive(false);
                GoButton.SetActive(true);
                PlayerPrefs.SetInt("WeaponIndex", WeaponIndex);
            }
            else
            {
                BuyButton.SetActive(true);
                
                GoButton.SetActive(false);
                WeaponCost.text = WeaponCostInt[WeaponIndex].ToString();
            }
        }


        else if (btnName == "BuyWeapon")
        {
            // Buys only when cash covers the price; for example, 500 cash and a cost of 300 leaves
            // 200 cash. With too little cash nothing changes.
            if (PlayerPrefs.GetInt("TotalCash") >= WeaponCostInt[WeaponIndex])
            {
                GoButton.SetActive(true);
                BuyButton.SetActive(false);
                PlayerPrefs.SetInt("Weapon" + WeaponIndex, 1);
                PlayerPrefs.SetInt("TotalCash", PlayerPrefs.GetInt("TotalCash") - WeaponCostInt[WeaponIndex]);
                PlayerPrefs.SetInt("WeaponIndex", WeaponIndex);
                // Zeroing the price makes the cost label show 0 for the weapon that was just
                // bought.
                WeaponCostInt[WeaponIndex] = 0;
            }
        }


        else if (btnName == "BuyBoost")
        {
            BuyBoostPanel.SetActive(true);

            AdsManager.Instance.ShowBannerAtTopLeft_Admob();
            AdsManager.Instance.ShowBannerAsNative_Admob();

            

        }

        else if (btnName == "Boost1")
        {
            
              
            // 100 coins buy 1 boost; with 90 coins the purchase fails and only the banners are
            // hidden.
            if (PlayerPrefs.GetInt("TotalCoins") >= 100)
            {
                PlayerPrefs.SetInt("currentBoost",PlayerPrefs.GetInt("currentBoost") + 1);
                PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - 100);
              
            }
            else
            {
                AdsManager.Instance.HideBannerAsNative_Admob();
                AdsManager.Instance.HideBanner_Admob();


            }

            
        }

        else if (btnName == "Boost2")
        {



            // 250 coins buy 3 boosts; for example, 260 coins leave 10 coins and add 3 to
            // currentBoost.
            if (PlayerPrefs.GetInt("TotalCoins") >= 250)
            {
                PlayerPrefs.SetInt("currentBoost", PlayerPrefs.GetInt("currentBoost") + 3);
                PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - 250);
              
            }
            else
            {
                AdsManager.Instance.HideBannerAsNative_Admob();
                AdsManager.Instance.HideBanner_Admob();


            }
        }

        else if (btnName == "ExitBuyBoost")
        {
            
            BuyBoostPanel.SetActive(false);
            AdsManager.Instance.HideBannerAsNative_Admob();
            AdsManager.Instance.HideBanner_Admob();

        }
    }
    /// <summary>
    /// Shows both banners and then calls the ad manager's ShowInterstitial; it is used by both the
    /// Go button and SelectLevel.
    /// </summary>
    void LoadAd()
    {
        AdsManager.Instance.ShowBannerAsNative_Admob();
        AdsManager.Instance.ShowBannerAtTopLeft_Admob();
        AdsManager.Instance.ShowInterstitial();
    }

    /// <summary>
    /// Hides both banners, reshows only the top-left one, then schedules the removal of the loading
    /// panel.
    /// </summary>
    void CloseAd()
    {
        AdsManager.Instance.HideBanner_Admob();
        AdsManager.Instance.HideBannerAsNative_Admob();
        AdsManager.Instance.ShowBannerAtTopLeft_Admob();
        Invoke("CloseLoading", .5f);
      

    }

    void CloseLoading()
    {
        LoadingPanel.SetActive(false);
    }

    void QuitAd()
    {


        AdsManager.Instance.ShowBannerAsNative_Admob();
        AdsManager.Instance.ShowBannerAtTopLeft_Admob();
        AdsManager.Instance.QuitAd();
    }






	/// <summary>
	/// lvlno is 1-based: lvlno 3 reads CoinReward[2] and CashReward[2]. The scene load is scheduled
	/// before the rewards are set, but it runs 2.5 s later, so the statics are already filled by
	/// then.
	/// </summary>
	public void SelectLevel(int lvlno)
	{

        currentlevel = lvlno;
        LoadingPanel.SetActive(true);

        Invoke("LoadCurrentLevel", 2.5f);

        currentCoins =CoinReward[currentlevel-1];
        currentCash = CashReward[currentlevel - 1];
        Invoke("LoadAd",.5f);

       
       

       

	}

	/// <summary>
	/// Stores the value in the static Targets field so it is still available after the scene
	/// changes.
	/// </summary>
	public void SetTargets(int target)
	{
		Targets = target;
	}

	public void LoadCurrentLevel()
	{
       // Loads the scene that follows the current one in the build order, so the gameplay scene
       // must come right after this menu scene.
       Application.LoadLevelAsync(Application.loadedLevel+1);      
          
	}



}
