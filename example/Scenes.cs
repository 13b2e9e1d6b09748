/*
 * Builds the objects of the splash, the menu and the level, and fills the scripts' public fields
 * as a scene file would. Register must run before PlayerLoop.Load, since Load calls the scene at
 * that build index from PlayerLoop.Scenes. Scripts are added while their objects are built but
 * start only on a later frame, so every field below is set before their Start runs. Children are
 * parented with SetParent, and an inactive parent hides its active children.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes in build order, built in code as Unity would load them from the scene files:
/// 0 a splash, 1 the menu, 2 the level. Objects are named after the fields that hold them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A test choosing level 3 expects 200 coins and 400 cash, the third entries of the reward
    /// arrays below, so level n uses index n - 1.
    /// </summary>
    public const int LevelCount = 5;
    /// <summary>
    /// One weapon object per entry of WeaponCostInt, in both the menu and the level, named by
    /// index.
    /// </summary>
    public const int WeaponCount = 7;

    public static void Register()
    {
        // Register runs again at every test start, and clearing first keeps each scene's list
        // index equal to its build index.
        PlayerLoop.Scenes.Clear();
        PlayerLoop.Scenes.Add(Splash);
        PlayerLoop.Scenes.Add(Menu);
        PlayerLoop.Scenes.Add(Level);
    }

    static void Splash()
    {
        Make("Splash", null);
        // LoadLevel only marks scene 1 as pending, so the menu is built at the end of the next
        // frame, not here.
        Application.LoadLevel(1);
    }

    static void Menu()
    {
        GUIScripting gui = Make("GUIScripting", null).AddComponent<GUIScripting>();
        // Winning level 1 pays for the first boost (100 coins) and for weapon 1 (200 cash).
        gui.CoinReward = new int[] { 100, 150, 200, 250, 300 };
        gui.CashReward = new int[] { 200, 300, 400, 500, 600 };
        gui.WeaponCostInt = new int[] { 0, 200, 400, 600, 800, 1000, 1200 };
        gui.MainMenuPanel = Make("MainMenuPanel", null);
        // Hidden panels keep their children active in themselves. GoButton stays activeSelf while
        // the store is closed, but it is not active in the hierarchy.
        gui.StorePanel = Make("StorePanel", null, false);
        gui.LevelSelectionPanel = Make("LevelSelectionPanel", null, false);
        gui.LoadingPanel = Make("LoadingPanel", null, false);
        gui.QuitPanel = Make("QuitPanel", null, false);
        gui.BuyBoostPanel = Make("BuyBoostPanel", null, false);
        gui.TotalBoost = Label("TotalBoost", null);
        gui.TotalCash = Label("TotalCash", null);
        gui.TotalCoins = Label("TotalCoins", null);
        gui.SoundButton = Press("SoundButton", null);
        // The Image goes on the button's own object so that Button.image finds it. The sound
        // toggle swaps its sprite between soundOnOff[0] (on) and soundOnOff[1] (off).
        gui.SoundButton.AddComponent<Image>();
        gui.soundOnOff = new Sprite[] { new Sprite { name = "SoundOn" }, new Sprite { name = "SoundOff" } };
        gui.ClickSound = Make("ClickSound", null);
        gui.sound1 = Make("sound1", null, false);
        gui.sound2 = Make("sound2", null, false);
        gui.WeaponCost = Label("WeaponCost", gui.StorePanel);
        gui.PRICE = Make("PRICE", gui.StorePanel);
        gui.prevWeapon = Press("prevWeapon", gui.StorePanel);
        gui.nextWeapon = Press("nextWeapon", gui.StorePanel);
        gui.GoButton = Press("GoButton", gui.StorePanel);
        gui.BuyButton = Press("BuyButton", gui.StorePanel);
        gui.Weapon = Make("Weapon", null);
        // Children keep creation order, so GetChild(i) of Weapon is weapon i.
        for (int i = 0; i < WeaponCount; i++)
            Make("Weapon" + i, gui.Weapon, false);
        gui.Levelcontent = Make("Levelcontent", gui.LevelSelectionPanel);
        for (int level = 1; level <= LevelCount; level++)
            Press("Level" + level, gui.Levelcontent).GetComponent<Button>().interactable = false;
    }

    static void Level()
    {
        GameManagerScript game = Make("GameManagerScript", null).AddComponent<GameManagerScript>();
        game.Player = Make("Player", null);
        game.Player.AddComponent<Animator>();
        PlayerScripting player = game.Player.AddComponent<PlayerScripting>();
        player.KickButton = Press("KickButton", null);
        player.PunchButton = Press("PunchButton", null);
        game.PlayerPositions = Make("PlayerPositions", null);
        game.ItemPosition = Make("ItemPosition", null);
        game.Levels = Make("Levels", null);
        // The level music plays from the moment the scene is built, and pausing stops it.
        game.Levels.AddComponent<AudioSource>().Play();
        for (int level = 1; level <= LevelCount; level++)
        {
            // Level n puts the player at (n * 100, 0, 0) and the item at (n * 100 + 2, 0, 3). For
            // level 2 these are (200, 0, 0) and (202, 0, 3).
            Make("PlayerPosition" + level, game.PlayerPositions).transform.position = new Vector3(level * 100, 0, 0);
            Make("ItemPosition" + level, game.ItemPosition).transform.position = new Vector3(level * 100 + 2, 0, 3);
            // Each level's group holds as many enemies as its number. Enemy i of level n stands at
            // (n * 100 + 5i, 0, 10), so level 2 has enemies at (205, 0, 10) and (210, 0, 10).
            // Their EnemyScripting starts, and FindGameObjectWithTag finds them, only once the
            // group is activated.
            GameObject enemies = Make("Level" + level, game.Levels, false);
            for (int i = 1; i <= level; i++)
            {
                GameObject enemy = Make("Enemy" + i, enemies);
                enemy.tag = "Enemy";
                enemy.transform.position = new Vector3(level * 100 + 5 * i, 0, 10);
                enemy.AddComponent<EnemyScripting>();
            }
        }
        game.Weapons = Make("Weapons", null);
        for (int i = 0; i < WeaponCount; i++)
            Make("Weapon" + i, game.Weapons, false);
        game.EnemyLeft = Label("EnemyLeft", null);
        game.TotalCoins = Label("TotalCoins", null);
        game.TotalCash = Label("TotalCash", null);
        game.TotalBoost = Label("TotalBoost", null);
        game.MissionCompletePanel = Make("MissionCompletePanel", null, false);
        game.TCoinsMC = Label("TCoinsMC", game.MissionCompletePanel);
        game.TCashMC = Label("TCashMC", game.MissionCompletePanel);
        game.MissionFailPanel = Make("MissionFailPanel", null, false);
        game.MissionPausePanel = Make("MissionPausePanel", null, false);
        game.RewardPanel = Make("RewardPanel", null, false);
        game.revivebut = Press("revivebut", game.RewardPanel);
        game.clap = Make("clap", null, false);
        game.hand = Make("hand", null, false);
        game.swipeText = Make("swipeText", null, false);
        game.Text1 = Make("Text1", null, false);
        game.Text2 = Make("Text2", null, false);
        game.Text3 = Make("Text3", null, false);
        game.Text4 = Make("Text4", null, false);
        game.NextButton = Press("NextButton", null, false);
        game.NextButton2 = Press("NextButton2", null, false);
        game.joystic = Make("joystic", null);
        game.heropanel = Make("heropanel", null);
        GameObject light = Make("Light", null);
        // The tag lets scripts reach the light through FindGameObjectWithTag.
        light.tag = "Light";
        light.AddComponent<Light>();

        RewardedVideo_Admob video = Make("RewardedVideo_Admob", null).AddComponent<RewardedVideo_Admob>();
        video.infoText = Label("infoText", null);
        // With a non-empty id, RewardBasedVideoAd.LoadAd succeeds; an empty id makes it fail.
        video.rewardedVideoID = "rewarded-video";
    }

    /// <summary>
    /// The new object adds itself to PlayerLoop.Objects, the loaded scene's list. The flag set here
    /// is the object's own, so a parent can still hide it.
    /// </summary>
    static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject made = new GameObject(name);
        made.SetActive(active);
        if (parent != null)
            made.transform.SetParent(parent.transform);
        return made;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// The Button starts interactable, and a parent or the active flag can still hide it.
    /// </summary>
    static GameObject Press(string name, GameObject parent, bool active = true)
    {
        GameObject button = Make(name, parent, active);
        button.AddComponent<Button>();
        return button;
    }
}
