/*
 * Checks the town scene's components one at a time, on bare GameObjects wired through Node. The
 * components covered are the walking character with its camera and saved position, battle trigger
 * zones and the town hall, invasion result panels, pause, the aim setting with its mode-bound
 * elements, record counters, the in-app store, the text scaler and animation keys. Most tests seed
 * PlayerPrefs and run a frame so the component reads them. They then check panels, texts and the
 * prefs the component wrote back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class TownTests : HostTest
{
    /// <summary>
    /// The body is tagged Player and carries Rigidbody, Animator and CharMove next to PC_PlayScene.
    /// charNum 2 prefixes the saved position keys, as in "2playerPosX".
    /// </summary>
    static PC_PlayScene Walker(GameObject camera)
    {
        var body = new GameObject("Walker", typeof(Rigidbody), typeof(Animator)) { tag = "Player" };
        body.AddComponent<CharMove>();
        var walker = body.AddComponent<PC_PlayScene>();
        walker.MainCam = camera;
        walker.MoveSpeed = 4;
        walker.charNum = 2;
        return walker;
    }

    [Fact]
    public void WalkingMovesFacesFollowsAndSavesThePosition()
    {
        var camera = new GameObject("Camera");
        PC_PlayScene walker = Walker(camera);
        // Holding Move with the stick pointing right for one second at MoveSpeed 4 carries the
        // walker about 4 units along x, with 3.8–4.1 allowing for frame steps, and turns it to
        // face 90°.
        CrossPlatformInputManager.MoveStick(1, 0);
        CrossPlatformInputManager.SetButtonDown("Move");
        EngineHost.Seconds(1);
        Vector3 at = walker.transform.position;
        Assert.InRange(at.x, 3.8f, 4.1f);
        Assert.Equal(90f, walker.transform.eulerAngles.y, 1);
        // The camera takes the walker's x and stays at height 4.75 and z −3.5.
        Assert.Equal(new Vector3(at.x, 4.75f, -3.5f), camera.transform.position);

        // Once Move is released, a new stick direction does not turn the walker, so it still faces
        // 90°.
        CrossPlatformInputManager.SetButtonUp("Move");
        CrossPlatformInputManager.MoveStick(0, -1);
        EngineHost.Frame();
        Assert.Equal(90f, walker.transform.eulerAngles.y, 1);

        // Destroying the walker stores its position under the charNum prefix. A new walker with
        // the same charNum starts there, and the stick is centred first so it does not move during
        // that frame.
        Object.Destroy(walker.gameObject);
        EngineHost.Frame();
        Assert.Equal(walker.transform.position.x, PlayerPrefs.GetFloat("2playerPosX"));
        CrossPlatformInputManager.MoveStick(0, 0);
        PC_PlayScene next = Walker(camera);
        EngineHost.Frame();
        Assert.Equal(PlayerPrefs.GetFloat("2playerPosZ"), next.transform.position.z);
        Assert.InRange(next.transform.position.x, 3.8f, 4.1f);
    }

    [Fact]
    public void BattleZonesOpenTheirWindowAndHandOnTheLevel()
    {
        GameObject window = new GameObject("BattleWindow");
        window.AddComponent<LevelProperties>();
        window.SetActive(false);
        var zone = new GameObject("Zone").AddComponent<BattleProbe>();
        zone.BattleWindow = window;
        zone.setting = new LevelSetting { maxTotal = 7, enemyList = new List<StatsAndAttributes> { new StatsAndAttributes() } };
        var hall = new GameObject("TownHall").AddComponent<BattleProbe>();
        hall.BattleWindow = window;
        hall.isTownHall = true;
        hall.setting = new LevelSetting();
        Collider player = new GameObject("Player") { tag = "Player" }.AddComponent<Collider>();

        // Entering a zone shows the shared window and puts the zone's LevelSetting in the static
        // LevelProperties.levelSetting. With this one-enemy setting, GenerateCharacterStats then
        // returns two entries.
        zone.SendMessage("OnTriggerEnter", player);
        Assert.True(window.activeSelf);
        Assert.Same(zone.setting, LevelProperties.levelSetting);
        Assert.Equal(2, new GameObject("Stats").AddComponent<CharacterStats>().GenerateCharacterStats().Count);
        // Leaving hides the window and clears the static setting, so nothing is left over for the
        // next zone.
        zone.SendMessage("OnTriggerExit", player);
        Assert.False(window.activeSelf);
        Assert.Null(LevelProperties.levelSetting);

        // The town hall does nothing while PlayerPrefs has no UnderAttack key; once the key
        // exists, entering opens the window with the hall's setting.
        hall.SendMessage("OnTriggerEnter", player);
        Assert.False(window.activeSelf);
        PlayerPrefs.SetInt("UnderAttack", 0);
        hall.SendMessage("OnTriggerEnter", player);
        Assert.True(window.activeSelf);
        Assert.Same(hall.setting, LevelProperties.levelSetting);
        // Entering the ordinary zone while the hall's window is open closes the window and clears
        // the setting instead of swapping in the zone's setting.
        zone.SendMessage("OnTriggerEnter", player);
        Assert.False(window.activeSelf);
        Assert.Null(LevelProperties.levelSetting);
    }

    /// <summary>
    /// Alert runs one frame after wiring the panels, so AttackAlert has read UnderAttack by the
    /// time it returns.
    /// </summary>
    AttackAlert Alert()
    {
        var alert = new GameObject("Alert").AddComponent<AttackAlert>();
        alert.underAttackPanel = Node("UnderAttack");
        alert.failedDefensePanel = Node("Failed");
        alert.SucceedDefensePanel = Node("Succeeded");
        alert.MoneyLost = Node<Text>("MoneyLost", alert.failedDefensePanel);
        alert.GemGained = Node<Text>("GemGained", alert.SucceedDefensePanel);
        EngineHost.Frame();
        return alert;
    }

    static bool[] Shown(AttackAlert a) { return new[] { a.underAttackPanel.activeSelf, a.failedDefensePanel.activeSelf, a.SucceedDefensePanel.activeSelf }; }

    [Fact]
    public void InvasionAlerts()
    {
        // UnderAttack 0 shows the under-attack panel and leaves the key in place.
        PlayerPrefs.SetInt("UnderAttack", 0);
        Assert.Equal(new[] { true, false, false }, Shown(Alert()));
        Assert.True(PlayerPrefs.HasKey("UnderAttack"));

        // 2 shows the failed panel with playerGoldPending as MoneyLost, and 3 shows the success
        // panel with playerGemPending as GemGained. Both results delete the flag and the pending
        // amount, so the fourth Alert has no key and shows no panel.
        PlayerPrefs.SetInt("UnderAttack", 2);
        PlayerPrefs.SetInt("playerGoldPending", 25);
        AttackAlert failed = Alert();
        Assert.Equal(new[] { false, true, false }, Shown(failed));
        Assert.Equal("25", failed.MoneyLost.text);
        Assert.False(PlayerPrefs.HasKey("UnderAttack") || PlayerPrefs.HasKey("playerGoldPending"));

        PlayerPrefs.SetInt("UnderAttack", 3);
        PlayerPrefs.SetInt("playerGemPending", 4);
        AttackAlert won = Alert();
        Assert.Equal(new[] { false, false, true }, Shown(won));
        Assert.Equal("4", won.GemGained.text);
        Assert.False(PlayerPrefs.HasKey("UnderAttack") || PlayerPrefs.HasKey("playerGemPending"));

        Assert.Equal(new[] { false, false, false }, Shown(Alert()));
    }

    [Fact]
    public void PauseStopsTimeAndResumes()
    {
        var pause = new GameObject("Pause").AddComponent<Pause>();
        pause.pausePanel = Node("PausePanel");
        pause.confirmExit = Node("ConfirmExit");
        EngineHost.Frame();
        // Pausing sets Time.timeScale to 0 with the panel open, and resuming sets it back to 1
        // with the panel closed.
        pause.PressPause();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.pausePanel.activeSelf);
        pause.PressResume();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.pausePanel.activeSelf);

        // Escape pauses on the frame it is held. It is released before resuming so the following
        // frames do not pause again.
        Input.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        Assert.Equal(0f, Time.timeScale);
        Input.SetKey(KeyCode.Escape, false);
        pause.PressResume();
        // OnApplicationPause(true) opens the pause panel; false leaves it closed.
        pause.SendMessage("OnApplicationPause", true);
        Assert.True(pause.pausePanel.activeSelf);
        pause.PressResume();
        pause.SendMessage("OnApplicationPause", false);
        Assert.False(pause.pausePanel.activeSelf);

        // returnToMain loads the build index it is given, 2 here.
        pause.returnToMain(2);
        EngineHost.Frame();
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

        // A pauseSS added at this point is destroyed within one frame.
        var removed = new GameObject("PauseSS").AddComponent<pauseSS>();
        EngineHost.Frame();
        Assert.False(removed);
    }

    [Fact]
    public void AimSettingAndModeElements()
    {
        var setting = new GameObject("Setting").AddComponent<SettingAim>();
        setting.aimText = Node<Text>("AimText");
        var autoOnly = new GameObject("AutoOnly").AddComponent<UIHide>();
        autoOnly.destroyOnManualAim = true;
        var manualOnly = new GameObject("ManualOnly").AddComponent<UIHide>();
        manualOnly.destroyOnAutoAim = true;
        // With no ManualAim key the text reads Auto Aim. The UIHide marked destroyOnAutoAim is
        // destroyed on its first frame, and the one marked destroyOnManualAim stays.
        EngineHost.Frame();
        Assert.Equal("Auto Aim", setting.aimText.text);
        Assert.True(autoOnly);
        Assert.False(manualOnly);

        // Toggling stores ManualAim 1. Components created afterwards read that mode, so the
        // destroyed UIHide swaps and a new SettingAim shows Manual Aim.
        setting.ToggleAimSetting();
        Assert.Equal("Manual Aim", setting.aimText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("ManualAim"));
        var manual = new GameObject("ManualOnly").AddComponent<UIHide>();
        manual.destroyOnAutoAim = true;
        var auto = new GameObject("AutoOnly").AddComponent<UIHide>();
        auto.destroyOnManualAim = true;
        var again = new GameObject("Setting").AddComponent<SettingAim>();
        again.aimText = Node<Text>("AimText");
        EngineHost.Frame();
        Assert.True(manual);
        Assert.False(auto);
        Assert.Equal("Manual Aim", again.aimText.text);

        // Toggling back deletes ManualAim rather than storing 0.
        setting.ToggleAimSetting();
        Assert.Equal("Auto Aim", setting.aimText.text);
        Assert.False(PlayerPrefs.HasKey("ManualAim"));
    }

    [Fact]
    public void RecordsShowTheCounters()
    {
        string[] keys = { "MaxLevel", "TotalKill", "ItemsBought", "TotalLevel", "TotalDeath", "ItemsSold", "ItemsFound" };
        // The seven record keys get 7 to 13 in order. maxLevel shows "Level 7", totalkills shows
        // "8 Monsters killed", and the rest show bare numbers. The Text fields are assigned by
        // name through reflection.
        for (int i = 0; i < keys.Length; i++) PlayerPrefs.SetInt("Record_" + keys[i], 7 + i);
        var board = new GameObject("Records").AddComponent<records>();
        Text[] texts = new[] { "maxLevel", "totalkills", "itemsbought", "totallevel", "totaldeaths", "itemssold", "itemsfound" }
            .Select(f => { Text t = Node<Text>(f); typeof(records).GetField(f).SetValue(board, t); return t; }).ToArray();
        GameObject grey = new GameObject("Grey");
        // greyRecord keeps its object active while Record_TotalDeath exists and deactivates it
        // once the key is deleted.
        grey.AddComponent<greyRecord>();
        EngineHost.Frame();
        Assert.Equal(new[] { "Level 7", "8 Monsters killed", "9", "10", "11", "12", "13" }, texts.Select(t => t.text));
        Assert.True(grey.activeSelf);

        PlayerPrefs.DeleteKey("Record_TotalDeath");
        GameObject hidden = new GameObject("Grey");
        hidden.AddComponent<greyRecord>();
        EngineHost.Frame();
        Assert.False(hidden.activeSelf);
    }

    /// <summary>
    /// WindowText is created as the window's first child, which is where the test later reads the
    /// store's answers.
    /// </summary>
    Purchaser Store()
    {
        var store = new GameObject("Store").AddComponent<Purchaser>();
        store.GreyPanel = Node("GreyPanel");
        store.pleaseWait = Node("PleaseWait");
        store.window = Node("Window");
        Node<Text>("WindowText", store.window);
        store.child = Node("Child", store.GreyPanel);
        store.upgrade1Button = Node("Upgrade1");
        store.upgrade2Button = Node("Upgrade2");
        return store;
    }

    [Fact]
    public void StoreAnswersUnpaidAndGrantsOnlyWhatIsPaid()
    {
        // A fresh start of the app: the billing connection is made again.
        typeof(Purchaser).GetField("m_StoreController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        // Upgrade2 is already owned, so its button is hidden and Upgrade1's stays visible.
        PlayerPrefs.SetInt("Upgrade2", 1);
        Purchaser store = Store();
        EngineHost.Frame();
        Assert.Contains("Billing: MixTier1, ChestTier1, GoldTier1, GemTier1, GemTier2, TokenTier1, Upgrade1, Upgrade2", EngineHost.log);
        Assert.True(store.upgrade1Button.activeSelf);
        Assert.False(store.upgrade2Button.activeSelf);
        Text answer = store.window.transform.GetChild(0).GetComponent<Text>();

        // BuyGold1 greys the screen and shows the wait panel at once. The host declines on the
        // next frame, which hides the wait panel and prints the failure reason.
        store.BuyGold1();
        Assert.True(store.GreyPanel.activeSelf && store.pleaseWait.activeSelf);
        EngineHost.Frame();
        Assert.False(store.pleaseWait.activeSelf);
        Assert.Equal("Purchase failed, PurchaseFailureReason:\nPaymentDeclined", answer.text);
        store.BuyUpgrade1();
        EngineHost.Frame();
        // A declined upgrade writes nothing, not even RemoveAds.
        Assert.False(PlayerPrefs.HasKey("playerGold") || PlayerPrefs.HasKey("Upgrade1") || PlayerPrefs.HasKey("RemoveAds"));

        // Each product id maps to key and amount pairs: the key is at an even index and the
        // expected PlayerPrefs value follows it. Each pair is checked right after that product's
        // ProcessPurchase.
        var rewards = new Dictionary<string, string>
        {
            { "MixTier1", "playerGold 5000 playerLoot 5" }, { "GoldTier1", "playerGold 10000 playerLoot 5" },
            { "ChestTier1", "playerGold 10000 playerLoot 10" }, { "GemTier1", "playerGem 150" }, { "GemTier2", "playerGem 650" },
            { "TokenTier1", "playerToken 50" }, { "Upgrade1", "Upgrade1 1" },
        };
        foreach (var reward in rewards)
        {
            store.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition(reward.Key, ProductType.Consumable))));
            Assert.Equal("Item Bought.", answer.text);
            string[] parts = reward.Value.Split(' ');
            for (int i = 0; i < parts.Length; i += 2) Assert.Equal(int.Parse(parts[i + 1]), PlayerPrefs.GetInt(parts[i]));
        }
        // Buying Upgrade1 also stores RemoveAds 1 and hides its button.
        Assert.False(store.upgrade1Button.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
        // An unknown id is reported by name in the answer window.
        store.ProcessPurchase(new PurchaseEventArgs(new Product(new ProductDefinition("Unknown", ProductType.Consumable))));
        Assert.Equal("ProcessPurchase: FAIL. Unrecognized product:\n'Unknown'", answer.text);

        // Restoring fails on this platform and the message names the current platform.
        store.RestorePurchases();
        Assert.Equal("RestorePurchases FAIL. Not supported on this platform. Current = LinuxPlayer", answer.text);

        // The store object survives the scene loads; its child is shown in scene 6 and hidden in
        // scene 2.
        SceneManager.LoadScene(6);
        EngineHost.Frame();
        Assert.True(store && store.child.activeSelf);
        SceneManager.LoadScene(2);
        EngineHost.Frame();
        Assert.False(store.child.activeSelf);

        // A second Purchaser is destroyed within a frame while the first remains.
        Purchaser second = Store();
        EngineHost.Frame();
        Assert.False(second);
        Assert.True(store);
    }

    [Fact]
    public void TextScalesToTheScreenAndKeysFireAnimations()
    {
        // UIScaler sets the font size from the screen width: 72 at a width of 720.
        Screen.width = 720;
        Text label = Node<Text>("Label");
        label.gameObject.AddComponent<UIScaler>();
        var press = new GameObject("Press").AddComponent<Press>();
        press.anim = press.gameObject.AddComponent<Animator>();
        EngineHost.Frame();
        Assert.Equal(72, label.fontSize);

        var keys = new Dictionary<KeyCode, string> { { KeyCode.A, "WALK" }, { KeyCode.S, "RUN" }, { KeyCode.D, "JUMP" }, { KeyCode.F, "ATTACK" },
            { KeyCode.G, "COMBO" }, { KeyCode.H, "DAMAGE" }, { KeyCode.J, "DIE" }, { KeyCode.V, "ATTACK2" }, { KeyCode.B, "ATTACK3" }, { KeyCode.N, "SPRINT" } };
        // Every bool starts false and its key is held for exactly one frame, so each true comes
        // from that key alone.
        foreach (var key in keys)
        {
            Assert.False(press.anim.GetBool(key.Value));
            Input.SetKey(key.Key, true);
            EngineHost.Frame();
            Input.SetKey(key.Key, false);
            Assert.True(press.anim.GetBool(key.Value));
        }
    }
}
