/*
 * Runs one gameplay scene: Start places the chosen weapon, level and player from static
 * selections, Update polls the remaining-target count and the death flag each frame, and delayed
 * Invoke calls open the complete, fail or reward panels. Targets count down through TargetDead,
 * and at zero the win sequence runs. A death first offers a reward panel whose revive or cancel
 * path leads to MissionFail. Coins, cash, boosts and the unlocked level are kept in PlayerPrefs,
 * and static flags shared with other scripts are reset in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour {

	public static GameManagerScript instance;
	public GameObject Player, PlayerPositions,Levels,ItemPosition,Weapons,MissionCompletePanel,MissionFailPanel,MissionPausePanel,clap,revivebut;
	public Text EnemyLeft,TotalCoins,TotalCash,TotalBoost,TCoinsMC,TCashMC;
	public int PP,WeaponNum,TempTarget;
	public static bool PlayerDied,isNext;
	public GameObject hand, swipeText, Text1, Text2, Text3, Text4, NextButton, NextButton2,joystic, heropanel;

	public GameObject RewardPanel;
	/// <summary>
	/// Statics keep their values across scene loads, which is why Start sets these back to their
	/// defaults.
	/// </summary>
	public static bool RevivePressed, OneTimeRevive = true;
	public bool Panel;

	/// <summary>
	/// Guards the loss branch in Update so the reward panel is scheduled only once per scene.
	/// </summary>
	bool isReward;

	void Start(){
		isReward = false;
		Panel = true;
		OneTimeRevive = true;
		RevivePressed = false;
		Time.timeScale = 1f;
		if (GUIScripting.currentlevel == 1) {
			hand.SetActive (true);
			swipeText.SetActive (true);
			NextButton.SetActive (true);
		} 
		isNext = false;
		PlayerDied = false;
		// Working copy of the target count: TargetDead decrements it, and Update shows it and
		// checks it for the win.
		TempTarget = GUIScripting.Targets;
	instance = this;
		
		Weapons.transform.GetChild (GUIScripting.currentWeapon).gameObject.SetActive (true);
		// Level numbers start at 1 and child indices at 0, so level 1 activates child 0 and level
		// 3 activates child 2. The item and player positions use the same mapping.
		Levels.transform.GetChild (GUIScripting.currentlevel-1).gameObject.SetActive (true);
	Weapons.transform.GetChild (GUIScripting.currentWeapon).transform.position = ItemPosition.transform.GetChild (GUIScripting.currentlevel-1).transform.position;
	Player.transform.position = PlayerPositions.transform.GetChild (GUIScripting.currentlevel-1).transform.position;
	// Turns the player toward the single object that the tag search returns for Enemy.
	Player.transform.LookAt(GameObject.FindGameObjectWithTag("Enemy").transform.position);
		lt = GameObject.FindGameObjectWithTag ("Light").GetComponent<Light> ();

		TotalCash.text = PlayerPrefs.GetInt ("TotalCash")+"";
		TotalCoins.text = PlayerPrefs.GetInt ("TotalCoins")+"";
	
		AdsManager.Instance.HideBannerAsNative_Admob ();//Main Scene :Hide Native Banner
		AdsManager.Instance.HideBanner_Admob ();
	}

	void Update(){
		
		EnemyLeft.text = TempTarget+"";
		TotalBoost.text = PlayerPrefs.GetInt ("currentBoost") + "";

		//Victory
		float t = Mathf.PingPong(Time.time, duration) / duration;
		lt.color = Color.Lerp(color0, color1, t);
		// This stays true every frame after the last target dies, so Invoke is queued again each
		// frame. The activeSelf check in MissionComplete lets only the first run do the work.
		if (MissionFailPanel.activeSelf == false && TempTarget <= 0) {
			
		PlayerScripting.instance.WinAnim ();
			Invoke ("Clap",1.5f);
		PlayerScripting.instance.KickButton.SetActive (false);
		PlayerScripting.instance.PunchButton.SetActive (false);
		Levels.GetComponent<AudioSource> ().Stop ();
			Invoke ("MissionComplete", 5f);
	}
		//Game Lost
		if (MissionCompletePanel.activeSelf == false && PlayerDied && Panel && !isReward) {
			isReward = true;
			Invoke ("GenerateRewardPanel", 5f);
		}
		if (GUIScripting.currentlevel == 1 && EnemyScripting.instance.isLooking && !MissionFailPanel.activeSelf) {
			Text4.SetActive (true);
			Text3.SetActive (false);
		}
		// Once OneTimeRevive is false, the reward panel is hidden and the failure screen follows
		// five seconds later.
		if (OneTimeRevive == false) {
			RewardPanel.SetActive (false);
			Invoke ("MissionFail", 5f);
		}
	}

	public Light lt;
	public float duration = 1.0F;
	public Color color0 = Color.red;
	public Color color1 = Color.blue;
	public void GenerateRewardPanel(){
		
		if (RewardPanel.activeSelf == false) {
			
			RewardPanel.SetActive (true);
		}
	}
	void Clap(){
		clap.SetActive (true);
	}

	public void TargetDead(){
		
		TempTarget--;
		
		}


	public void MissionComplete(){
		

		if (MissionCompletePanel.activeSelf == false) {
		

			if (Text4.activeSelf) {
				Text4.SetActive (false);
				}
			
			if (Text3.activeSelf) {
				Text3.SetActive (false);
			}

			if (Text2.activeSelf) {
				Text2.SetActive (false);
				}
			
			if (Text1.activeSelf) {
				Text1.SetActive (false);
				NextButton2.SetActive (false);
				}
			
			if (swipeText.activeSelf) {
				swipeText.SetActive (false);
				NextButton.SetActive (false);
				hand.SetActive (false);
			}
		Levels.SetActive(false);

		MissionCompletePanel.SetActive(true);
		

		// Adds this run's earnings to the stored totals, e.g. 100 stored coins plus 25 earned
		// saves 125.
		PlayerPrefs.SetInt ("TotalCoins", PlayerPrefs.GetInt ("TotalCoins") + GUIScripting.currentCoins);
		PlayerPrefs.SetInt ("TotalCash", PlayerPrefs.GetInt ("TotalCash") + GUIScripting.currentCash);

		//Unlocking Levels
		if (GUIScripting.currentlevel >= PlayerPrefs.GetInt("Levels"))
			{
				PlayerPrefs.SetInt ("Levels", GUIScripting.currentlevel);
				print (PlayerPrefs.GetInt ("Levels"));
		}

			TCoinsMC.text = GUIScripting.currentCoins + "";
			TCashMC.text = GUIScripting.currentCash + "";
			Invoke ("MCAd", 0.75f);
	}

	}

		void MCAd(){
		AdsManager.Instance.ShowBannerAtTopLeft_Admob ();//MissionComplete
		AdsManager.Instance.ShowBannerAsNative_Admob ();
		AdsManager.Instance.CompleteAd_Unity_Admob_Applovin_StartAppIntertitial ();

		}
		void MFAd(){
		AdsManager.Instance.ShowBannerAtTopLeft_Admob ();//MissionFail
		AdsManager.Instance.ShowBannerAsNative_Admob ();
		AdsManager.Instance.FailAd_Heyzapp_Admob_Unity_Applovin_Startapp ();
}
	void MPAd(){
	AdsManager.Instance.ShowBannerAtTopLeft_Admob ();//MissionPause
	AdsManager.Instance.ShowBannerAsNative_Admob ();
		AdsManager.Instance.PauseAd_Unity_Heyzapp_admob_applovin_Startapp ();
		// Invoke uses scaled time, so the 0.35 second delay from Pause elapses before the game
		// freezes here. Resume restores the scale.
		Time.timeScale = 0f;
}
	public void MissionFail(){
		
		
		// Skips when the fail panel is already showing. Otherwise it runs if no revive was used or
		// the player has died again.
		if (MissionFailPanel.activeSelf == false && (RevivePressed == false || PlayerDied)) {

			if (Text4.activeSelf) {
				Text4.SetActive (false);
			}

			if (Text3.activeSelf) {
				Text3.SetActive (false);
			}

			if (Text2.activeSelf) {
				Text2.SetActive (false);
			}

			if (Text1.activeSelf) {
				Text1.SetActive (false);
				NextButton2.SetActive (false);
			}

			if (swipeText.activeSelf) {
				swipeText.SetActive (false);
				NextButton.SetActive (false);
				hand.SetActive (false);
			}
			Levels.GetComponent<AudioSource>().Stop();
		MissionFailPanel.SetActive(true);
			Invoke ("MFAd", 0.75f);
	}

	}
		
	public void RewardVideo(){
		RewardPanel.SetActive (false);
		// With RevivePressed true, later MissionFail calls do nothing until the player dies again.
		RevivePressed = true;
			IsRevived ();
		AdsManager.Instance.HideBannerAsNative_Admob ();//Main Scene :Hide Native Banner
		AdsManager.Instance.HideBanner_Admob ();
	}

	public void IsRevived(){
		PlayerDied = false;
		PlayerScripting.instance.Revived ();
		MissionFailPanel.SetActive (false);
	}
	
	public void BoostHealth(){
		// Spends one stored boost for full health, only while the player is alive and has at least
		// one boost left.
		if (PlayerPrefs.GetInt ("currentBoost") > 0 && PlayerDied == false) {
			PlayerScripting.instance.FullHealth ();
			PlayerPrefs.SetInt ("currentBoost", PlayerPrefs.GetInt ("currentBoost") - 1);
		}
	}

	public void Button(string btnName){
		
		if(btnName=="Pause"){

			if (Text4.activeSelf) {
				Text4.SetActive (false);
			}

			if (Text3.activeSelf) {
				Text3.SetActive (false);
			}

			if (Text2.activeSelf) {
				Text2.SetActive (false);
			}

			if (Text1.activeSelf) {
				Text1.SetActive (false);
				NextButton2.SetActive (false);
			}

			if (swipeText.activeSelf) {
				swipeText.SetActive (false);
				NextButton.SetActive (false);
				hand.SetActive (false);
			}

			MissionPausePanel.SetActive(true);
			Levels.GetComponent<AudioSource> ().Stop ();
			Invoke ("MPAd", 0.35f);
		}

		else if(btnName=="Resume"){
			
			MissionPausePanel.SetActive(false);
			Levels.GetComponent<AudioSource> ().Play ();
			Time.timeScale = 1f;
			AdsManager.Instance.HideBannerAsNative_Admob ();//Main Scene :Hide Native Banner
			AdsManager.Instance.HideBanner_Admob ();
		}

		else if(btnName=="Retry"){
			// Reloads the current scene, and Start then puts the time scale back to 1.
			Application.LoadLevel (Application.loadedLevel);
		}
		else if(btnName=="Home"){
			Time.timeScale = 1f;
			Application.LoadLevel (0);
		}
		else if (btnName == "Next") {
			Application.LoadLevel (1);
			isNext = true;
		} 
		else if (btnName == "NextTut") {
			// Tutorial steps: NextTut moves from the hand and swipe hint to Text1, then NextTut2
			// moves to Text2.
			swipeText.SetActive (false);
			hand.SetActive (false);
			NextButton.SetActive (false);
			NextButton2.SetActive (true);
			Text1.SetActive (true);
		}
		else if (btnName == "NextTut2") {

			Text1.SetActive (false);
			NextButton2.SetActive (false);
			Text2.SetActive (true);
		}
		else if (btnName == "CancelReward") {

			RewardPanel.SetActive (false);
			MissionFail ();
			// Clearing Panel keeps Update from starting the reward flow again in this scene.
			Panel = false;


		}
	}
}
