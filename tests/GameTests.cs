/*
 * Drives the example scenes with xUnit, calling the scripts' button methods directly as Program's
 * Call would. Each test then checks panels' activeSelf, PlayerPrefs values and the scripts' static
 * fields. Time passes only through Program.Wait, in frames of 0.1 s, so Invokes, scene loads and
 * Update-driven changes appear only after a wait. The helpers reach objects by child index, which
 * follows the order in which Scenes creates them.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // The first values of the scripts' and the stand-ins' static fields, read before any test runs.
    static readonly Tuple<FieldInfo, object>[] firstValues = typeof(GUIScripting).Assembly.GetTypes()
        .Concat(typeof(PlayerLoop).Assembly.GetTypes()).Where(t => !t.Name.Contains('<'))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsInitOnly && !f.IsLiteral).Select(f => Tuple.Create(f, f.GetValue(null))).ToArray();

    // Each test starts as a fresh start would: those fields at their first values, objects such as PlayerPrefs'
    // store made anew, then the example's scenes loaded from scene 0 until the menu has started.
    public GameTests()
    {
        foreach (Tuple<FieldInfo, object> first in firstValues)
        {
            object value = first.Item2;
            // Value types and nulls go back as they were. Any other first value is replaced by a
            // new instance of its type, so lists such as PlayerLoop.Objects and the ad singletons
            // start empty and fresh.
            first.Item1.SetValue(null, value == null || value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType()));
        }
        // Two frames: the first builds the menu from the splash's request, and the second runs the
        // menu's Start.
        Scenes.Register();
        PlayerLoop.Load(0);
        Program.Wait(0.2f);
    }

    static GUIScripting Menu { get { return GUIScripting.instance; } }
    static GameManagerScript Game { get { return GameManagerScript.instance; } }
    /// <summary>
    /// Looked up on each use, because reloading the level scene builds a new RewardedVideo_Admob.
    /// </summary>
    static RewardedVideo_Admob Video { get { return PlayerLoop.Objects.Select(o => o.GetComponent<RewardedVideo_Admob>()).First(v => v != null); } }

    /// <summary>
    /// Calls the same two methods as a level button. Choosing a level loads scene 2 between 2.3 s
    /// and 2.8 s later, so 3 s covers the load and the level's first frames.
    /// </summary>
    static void StartLevel(int level)
    {
        Menu.SetTargets(level);
        Menu.SelectLevel(level);
        Program.Wait(3);
    }

    static GameObject Child(GameObject parent, int index)
    {
        // Children keep creation order, so child 1 of Levels is "Level2".
        return parent.transform.GetChild(index).gameObject;
    }

    static bool[] LevelButtons()
    {
        return Enumerable.Range(0, Scenes.LevelCount).Select(i => Child(Menu.Levelcontent, i).GetComponent<Button>().interactable).ToArray();
    }

    [Fact]
    public void MenuOpensOnAFreshSaveThenUnlocksSavedLevelsAndOpensLevelSelectionAfterALevel()
    {
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Menu.MainMenuPanel.activeSelf);
        Assert.False(Menu.LevelSelectionPanel.activeSelf);
        Assert.True(Menu.GoButton.activeSelf);
        Assert.False(Menu.BuyButton.activeSelf);
        // On a fresh save only the first level is open.
        Assert.Equal(new[] { true, false, false, false, false }, LevelButtons());

        PlayerPrefs.SetInt("Levels", 2);
        GameManagerScript.isNext = true;
        Application.LoadLevel(1);
        Program.Wait(0.2f);
        // A saved "Levels" of 2 unlocks the first three buttons. isNext makes the menu open on
        // level selection, not the main panel.
        Assert.Equal(new[] { true, true, true, false, false }, LevelButtons());
        Assert.False(Menu.MainMenuPanel.activeSelf);
        Assert.True(Menu.LevelSelectionPanel.activeSelf);
    }

    [Fact]
    public void MenuPanelsOpenAndCloseAndQuitEndsTheRun()
    {
        Menu.Buttons("Play");
        Assert.True(Menu.StorePanel.activeSelf && Menu.Weapon.activeSelf);
        Assert.False(Menu.MainMenuPanel.activeSelf);
        Menu.Buttons("BackToMain");
        Assert.True(Menu.MainMenuPanel.activeSelf);
        Assert.False(Menu.StorePanel.activeSelf || Menu.Weapon.activeSelf);

        Menu.Buttons("Play");
        Menu.Buttons("Go");
        Assert.True(Menu.LevelSelectionPanel.activeSelf && Menu.LoadingPanel.activeSelf);
        Assert.False(Menu.StorePanel.activeSelf);
        // The loading panel stays up past 4.5 s and is gone by 5.5 s.
        Program.Wait(4.5f);
        Assert.True(Menu.LoadingPanel.activeSelf);
        Program.Wait(1);
        Assert.False(Menu.LoadingPanel.activeSelf);
        Menu.Buttons("BackToStore");
        Assert.True(Menu.StorePanel.activeSelf);
        Assert.False(Menu.LevelSelectionPanel.activeSelf);

        Menu.Buttons("Quit");
        Assert.True(Menu.QuitPanel.activeSelf);
        Assert.False(Menu.MainMenuPanel.activeSelf);
        Menu.Buttons("No");
        Assert.True(Menu.MainMenuPanel.activeSelf);
        Assert.False(Menu.QuitPanel.activeSelf);
        Assert.False(PlayerLoop.quit);
        Menu.Buttons("Yes");
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void SoundButtonTogglesAllAudioTheClickSoundAndItsSprite()
    {
        Image image = Menu.SoundButton.GetComponent<Button>().image;
        Assert.Same(Menu.soundOnOff[0], image.sprite);
        Menu.Buttons("Sound");
        Assert.True(AudioListener.pause);
        Assert.False(Menu.ClickSound.activeSelf);
        Assert.Same(Menu.soundOnOff[1], image.sprite);
        Menu.Buttons("Sound");
        Assert.False(AudioListener.pause);
        Assert.True(Menu.ClickSound.activeSelf);
        Assert.Same(Menu.soundOnOff[0], image.sprite);
    }

    [Fact]
    public void BrowsingWeaponsShowsCostsAndSelectsOnlyOwnedWeapons()
    {
        Menu.Buttons("Play");
        Menu.Buttons("NextWeapon");
        // The cost and buttons are checked only after one frame has run. Browsing to an unowned
        // weapon leaves currentWeapon at 0.
        Program.Wait(0.1f);
        Assert.True(Child(Menu.Weapon, 1).activeSelf);
        Assert.False(Child(Menu.Weapon, 0).activeSelf);
        Assert.Equal("200", Menu.WeaponCost.text);
        Assert.True(Menu.BuyButton.activeSelf);
        Assert.False(Menu.GoButton.activeSelf);
        Assert.Equal(0, GUIScripting.currentWeapon);

        Menu.Buttons("PrevWeapon");
        Assert.True(Child(Menu.Weapon, 0).activeSelf);
        Assert.False(Child(Menu.Weapon, 1).activeSelf);
        Assert.True(Menu.GoButton.activeSelf);
        Assert.False(Menu.BuyButton.activeSelf);

        // A "Weapon1" flag of 1 marks weapon 1 as owned, which makes it selectable.
        PlayerPrefs.SetInt("Weapon1", 1);
        Menu.Buttons("NextWeapon");
        Program.Wait(0.1f);
        Assert.True(Menu.GoButton.activeSelf);
        Assert.Equal(1, GUIScripting.currentWeapon);
    }

    [Fact]
    public void BuyingAWeaponNeedsItsCostInCash()
    {
        Menu.Buttons("Play");
        Menu.Buttons("NextWeapon");
        PlayerPrefs.SetInt("TotalCash", 199);
        // 199 cash is below weapon 1's cost of 200, so nothing is bought or spent.
        Menu.Buttons("BuyWeapon");
        Assert.Equal(0, PlayerPrefs.GetInt("Weapon1"));
        Assert.Equal(199, PlayerPrefs.GetInt("TotalCash"));
        Assert.True(Menu.BuyButton.activeSelf);

        PlayerPrefs.SetInt("TotalCash", 250);
        // With 250 cash the 200 is taken, leaving 50, and the bought weapon becomes the chosen
        // one.
        Menu.Buttons("BuyWeapon");
        Assert.Equal(1, PlayerPrefs.GetInt("Weapon1"));
        Assert.Equal(50, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(1, PlayerPrefs.GetInt("WeaponIndex"));
        Assert.True(Menu.GoButton.activeSelf);
        Assert.False(Menu.BuyButton.activeSelf);
    }

    [Fact]
    public void BoostsAreBoughtWithCoins()
    {
        Menu.Buttons("BuyBoost");
        Assert.True(Menu.BuyBoostPanel.activeSelf);
        PlayerPrefs.SetInt("TotalCoins", 350);
        Menu.Buttons("Boost2");
        Menu.Buttons("Boost2");
        // Two Boost2 purchases take 250 of the 350 coins and store three boosts. Two Boost1
        // purchases then take the last 100 for one more.
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(3, PlayerPrefs.GetInt("currentBoost"));
        Menu.Buttons("Boost1");
        Menu.Buttons("Boost1");
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(4, PlayerPrefs.GetInt("currentBoost"));
        Menu.Buttons("ExitBuyBoost");
        Assert.False(Menu.BuyBoostPanel.activeSelf);
    }

    [Fact]
    public void ChoosingALevelSetsItsTargetsAndRewardsAndLoadsItAfterTheAd()
    {
        Menu.SetTargets(3);
        Menu.SelectLevel(3);
        Assert.Equal(3, GUIScripting.Targets);
        Assert.Equal(200, GUIScripting.currentCoins);
        Assert.Equal(400, GUIScripting.currentCash);
        Assert.True(Menu.LoadingPanel.activeSelf);
        // Still in the menu at 2.3 s and in the level by 2.8 s, which has kept the target count 3.
        Program.Wait(2.3f);
        Assert.Equal(1, Application.loadedLevel);
        Program.Wait(0.5f);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(3, Game.TempTarget);
    }

    [Fact]
    public void ALevelStartsWithItsEnemiesTheChosenWeaponAndThePlayerFacingAnEnemy()
    {
        PlayerPrefs.SetInt("WeaponIndex", 1);
        StartLevel(2);
        GameObject level = Child(Game.Levels, 1);
        Assert.True(level.activeSelf);
        Assert.False(Child(Game.Levels, 0).activeSelf);
        GameObject weapon = Child(Game.Weapons, 1);
        Assert.True(weapon.activeSelf);
        Assert.Equal(Child(Game.ItemPosition, 1).transform.position, weapon.transform.position);
        Transform player = Game.Player.transform;
        Assert.Equal(Child(Game.PlayerPositions, 1).transform.position, player.position);
        // The player at (200, 0, 0) faces level 2's first enemy at (205, 0, 10), so forward is (5,
        // 0, 10) normalized.
        Assert.Equal((Child(level, 0).transform.position - player.position).normalized, player.forward);
        Assert.False(Game.hand.activeSelf || Game.swipeText.activeSelf);
    }

    [Fact]
    public void KillingEveryTargetWinsOnceAndUnlocksTheNextLevel()
    {
        StartLevel(2);
        Animator animator = Game.Player.GetComponent<Animator>();
        Game.TargetDead();
        Program.Wait(0.2f);
        // Level 2 has two targets, so one kill plays nothing and the Animator's state is still
        // null.
        Assert.Null(animator.state);
        Game.TargetDead();
        Program.Wait(0.2f);
        Assert.Equal("Win", animator.state);
        Assert.False(PlayerScripting.instance.KickButton.activeSelf || PlayerScripting.instance.PunchButton.activeSelf);
        Assert.False(Game.MissionCompletePanel.activeSelf);
        // The complete panel is not up at the win but is within the next 7 s. It shows level 2's
        // 150 coins, saves its 300 cash and records level 2 as won.
        Program.Wait(7);
        Assert.True(Game.MissionCompletePanel.activeSelf && Game.clap.activeSelf);
        Assert.Equal("150", Game.TCoinsMC.text);
        Assert.Equal(150, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(300, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(2, PlayerPrefs.GetInt("Levels"));
    }

    [Fact]
    public void ADeathOffersARevivalThenCancellingFailsTheMission()
    {
        StartLevel(1);
        GameManagerScript.PlayerDied = true;
        // The revival offer does not show at 4.5 s after the death but does by 5.5 s.
        Program.Wait(4.5f);
        Assert.False(Game.RewardPanel.activeSelf);
        Program.Wait(1);
        Assert.True(Game.RewardPanel.activeSelf);
        Game.Button("CancelReward");
        Assert.False(Game.RewardPanel.activeSelf);
        Assert.True(Game.MissionFailPanel.activeSelf);
    }

    [Fact]
    public void ARewardedVideoRevivesThePlayerOnlyWhenOneIsLoaded()
    {
        StartLevel(1);
        // The first scene's text is kept so the test can check that the reward after the reload
        // leaves the old scene alone.
        Text firstInfo = Video.infoText;
        Game.Button("Retry");
        Program.Wait(0.2f);
        RewardedVideo_Admob video = Video;
        Assert.Equal("Loading...", video.infoText.text);
        firstInfo.text = "";
        PlayerScripting.instance.health = 0;
        GameManagerScript.PlayerDied = true;
        Program.Wait(5.5f);

        // With an empty id the load fails, Show does nothing, and the player stays dead with the
        // offer still open.
        video.rewardedVideoID = "";
        video.Reward_Video_Load();
        video.Reward_Video_Show();
        Assert.True(GameManagerScript.PlayerDied);
        Assert.True(Game.RewardPanel.activeSelf);

        video.rewardedVideoID = "rewarded-video";
        video.Reward_Video_Load();
        // A loaded video fires its reward and close events inside Show, so the revival has
        // happened before the next line.
        video.Reward_Video_Show();
        Assert.False(GameManagerScript.PlayerDied);
        Assert.False(Game.RewardPanel.activeSelf || Game.MissionFailPanel.activeSelf);
        Assert.Equal(100, PlayerScripting.instance.health);
        Assert.Equal("Idle", Game.Player.GetComponent<Animator>().state);
        Assert.Equal("", firstInfo.text);
        Program.Wait(6);
        Assert.False(Game.RewardPanel.activeSelf || Game.MissionFailPanel.activeSelf);
        GameManagerScript.PlayerDied = true;
        Program.Wait(6);
        // A death after a revival ends in the fail panel within 6 s.
        Assert.True(Game.MissionFailPanel.activeSelf);
    }

    [Fact]
    public void PauseStopsGameTimeAfterItsAdAndResumeRestartsIt()
    {
        StartLevel(1);
        AudioSource audio = Game.Levels.GetComponent<AudioSource>();
        Game.Button("Pause");
        Assert.True(Game.MissionPausePanel.activeSelf);
        Assert.False(audio.isPlaying);
        Program.Wait(0.5f);
        // Time stops only after the pause ad's delay. From then on Time.time stays fixed, because
        // each frame adds the step times a zero timeScale.
        Assert.Equal(0, Time.timeScale);
        float paused = Time.time;
        Program.Wait(1);
        Assert.Equal(paused, Time.time);

        Game.Button("Resume");
        Assert.False(Game.MissionPausePanel.activeSelf);
        Assert.True(audio.isPlaying);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LeavingALevelGoesHomeRetriesOrOpensLevelSelection()
    {
        StartLevel(1);
        GameManagerScript before = Game;
        Game.Button("Retry");
        Program.Wait(0.2f);
        Assert.Equal(2, Application.loadedLevel);
        // Retry reloads scene 2, so a new GameManagerScript replaces the old one.
        Assert.NotSame(before, Game);

        Game.Button("Home");
        Program.Wait(0.3f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Menu.MainMenuPanel.activeSelf);

        StartLevel(1);
        Game.Button("Next");
        Program.Wait(0.2f);
        Assert.Equal(1, Application.loadedLevel);
        Assert.True(Menu.LevelSelectionPanel.activeSelf);
        Assert.False(Menu.MainMenuPanel.activeSelf);
    }

    [Fact]
    public void TheTutorialStepsThroughItsTextsAndALookingEnemySwapsText3ForText4()
    {
        StartLevel(1);
        Assert.True(Game.hand.activeSelf && Game.swipeText.activeSelf && Game.NextButton.activeSelf);
        Game.Button("NextTut");
        Assert.False(Game.hand.activeSelf || Game.swipeText.activeSelf || Game.NextButton.activeSelf);
        Assert.True(Game.Text1.activeSelf && Game.NextButton2.activeSelf);
        Game.Button("NextTut2");
        Assert.False(Game.Text1.activeSelf || Game.NextButton2.activeSelf);
        Assert.True(Game.Text2.activeSelf);

        // The test shows Text3 itself. Text4 replaces it within a frame of the enemy starting to
        // look.
        Game.Text3.SetActive(true);
        Program.Wait(0.2f);
        Assert.False(Game.Text4.activeSelf);
        EnemyScripting.instance.isLooking = true;
        Program.Wait(0.1f);
        Assert.True(Game.Text4.activeSelf);
        Assert.False(Game.Text3.activeSelf);
    }

    [Fact]
    public void BoostHealthSpendsABoostOnlyWhileAliveAndOneIsStored()
    {
        StartLevel(1);
        PlayerScripting player = PlayerScripting.instance;
        player.health = 10;
        Game.BoostHealth();
        // With no boost stored, health stays at 10.
        Assert.Equal(10, player.health);

        PlayerPrefs.SetInt("currentBoost", 1);
        GameManagerScript.PlayerDied = true;
        Game.BoostHealth();
        // A dead player neither heals nor spends the stored boost.
        Assert.Equal(10, player.health);
        Assert.Equal(1, PlayerPrefs.GetInt("currentBoost"));

        GameManagerScript.PlayerDied = false;
        Game.BoostHealth();
        Assert.Equal(100, player.health);
        Assert.Equal(0, PlayerPrefs.GetInt("currentBoost"));
    }
}
