/*
 * Runs the title scene's startup on the engine host and checks where it leads. Each test builds
 * the httpGet component with its panel, message text and buttons, and serves the Android version,
 * link and message files. It then runs frames and checks the active scene and what the panel
 * shows. A matching version moves to build index 1, a higher served version stays on index 0 with
 * the download panel, and a missing link file shows retry. Later tests check the launch
 * bookkeeping kept in PlayerPrefs and the rating prompt that is read from console input.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests : HostTest
{
    /// <summary>
    /// BuildTitle sets title and init, and the assertions read them after frames have run, so each
    /// test calls BuildTitle before touching either.
    /// </summary>
    httpGet title;
    Init init;

    // The title scene as the editor holds it.
    void BuildTitle(int currentVersion)
    {
        // MenuSound is created alongside the title because the up-to-date test expects it to
        // outlive the move to scene 1, and the retry test expects it gone after the reload.
        new GameObject("MenuSound").AddComponent<MenuSound>();
        init = new GameObject("Init").AddComponent<Init>();
        title = new GameObject("httpGet").AddComponent<httpGet>();
        // CurrentVersion is compared with the served version-android.txt: 3 against "3" counts as
        // current, and 3 against "4" as outdated.
        title.CurrentVersion = currentVersion;
        title.init = init;
        title.httpPanel = Node("httpPanel");
        title.message = Node<Text>("Message", title.httpPanel);
        title.downloadButton = Node("DownloadButton", title.httpPanel);
        title.retryButton = Node("RetryButton", title.httpPanel);
    }

    /// <summary>
    /// Serves all three Android files; the retry test serves only the version file, so fetching the
    /// link fails.
    /// </summary>
    void ServeVersion(string version)
    {
        Serve("version-android.txt", version);
        Serve("url-android.txt", "https://downloads.example/game/new.apk");
        Serve("message-android.txt", "Version " + version + " is out.");
    }

    [Fact]
    public void UpToDateVersionStartsTheGame()
    {
        ServeVersion("3");
        BuildTitle(3);
        // Twenty frames give the served downloads time to finish before the scene index is read.
        EngineHost.Frames(20);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, PlayerPrefs.GetInt("NewGame"));
        // A destroyed UnityEngine.Object compares false, so this passes once the title object has
        // gone with the scene change.
        Assert.False(title);
        Assert.True(UnityEngine.Object.FindObjectOfType<MenuSound>());
    }

    [Fact]
    public void NewerVersionShowsTheDownloadPanel()
    {
        ServeVersion("4");
        BuildTitle(3);
        EngineHost.Frames(20);
        Assert.True(title.httpPanel.activeSelf);
        Assert.True(title.downloadButton.activeSelf);
        Assert.False(title.retryButton.activeSelf);
        Assert.Equal("Version 4 is out.", title.message.text);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        // gotoURL opens the address from url-android.txt, which the host records as an OpenURL
        // line in its log.
        title.gotoURL();
        Assert.Contains("OpenURL: https://downloads.example/game/new.apk", EngineHost.log);
    }

    [Fact]
    public void MissingFileShowsRetryAndRetryReloadsTheTitle()
    {
        Serve("version-android.txt", "3");
        BuildTitle(3);
        EngineHost.Frames(20);
        Assert.True(title.retryButton.activeSelf);
        Assert.False(title.downloadButton.activeSelf);
        Assert.Contains("Error downloading Link URL", EngineHost.log);

        // retryGame reloads scene 0, and after one frame the MenuSound built with the title no
        // longer exists.
        title.retryGame();
        EngineHost.Frame();
        Assert.False(UnityEngine.Object.FindObjectOfType<MenuSound>());
        Assert.Contains("Scene 0 loaded", EngineHost.log);
    }

    [Fact]
    public void LaunchSetsTimersStocksTheVendorAndSchedulesReminders()
    {
        BuildTitle(3);
        // A single frame suffices because the launch bookkeeping does not wait on any download.
        EngineHost.Frame();
        Assert.True(PlayerPrefs.HasKey("InvasionTime"));
        Assert.True(PlayerPrefs.HasKey("RefreshTime"));
        Assert.False(PlayerPrefs.HasKey("UnderAttack"));
        var stock = Inventory.loadVendorItems();
        Assert.Equal(5, stock.Count);
        // Three reminders are numbered 1, 2 and 3 by the second word of each entry; on a fresh
        // clock the first is due in 360 minutes.
        Assert.Equal(new[] { 1, 2, 3 }, NativeToolkit.notifications.Select(n => int.Parse(n.Split(' ')[1])));
        Assert.StartsWith("Notification 1 in 360 min", NativeToolkit.notifications[0]);

        // A later launch, 400 minutes after the invasion clock and 70 after the restock.
        EngineHost.Reset();
        PlayerPrefs.SetString("InvasionTime", Ago(400));
        PlayerPrefs.SetString("RefreshTime", Ago(70));
        Inventory.SaveVendorItems(stock);
        BuildTitle(3);
        EngineHost.Frame();
        // 400 minutes is past the invasion period, so UnderAttack is set to 0 and InvasionTime
        // restarts; 70 minutes is past the restock period, so RefreshTime restarts and the stock
        // changes.
        Assert.Equal(0, PlayerPrefs.GetInt("UnderAttack", -1));
        Assert.True((DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("InvasionTime")))).TotalMinutes < 1);
        Assert.True((DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("RefreshTime")))).TotalMinutes < 1);
        Assert.NotEqual(stock.Select(i => i.name + i.price), Inventory.loadVendorItems().Select(i => i.name + i.price));
        // The reminders are rebuilt from the restarted clock, so there are still three rather than
        // six, and the first is again 360 minutes out.
        Assert.Equal(3, NativeToolkit.notifications.Count);
        Assert.StartsWith("Notification 1 in 360 min", NativeToolkit.notifications[0]);
    }

    [Fact]
    public void TimersWithinTheirPeriodChangeNothing()
    {
        // 100 and 30 minutes are inside both periods: no invasion flag and the same stock. The
        // first reminder counts what is left, 360 − 100 = 260 minutes.
        PlayerPrefs.SetString("InvasionTime", Ago(100));
        PlayerPrefs.SetString("RefreshTime", Ago(30));
        Inventory.NewVendorList();
        var stock = Inventory.loadVendorItems().Select(i => i.name + i.price).ToList();
        BuildTitle(3);
        EngineHost.Frame();
        Assert.False(PlayerPrefs.HasKey("UnderAttack"));
        Assert.Equal(stock, Inventory.loadVendorItems().Select(i => i.name + i.price));
        Assert.StartsWith("Notification 1 in 260 min", NativeToolkit.notifications[0]);
    }

    /// <summary>
    /// NewGame 20 is the launch that prompts, and InitGame reads the answer from Console input.
    /// Answer 0 adds 5000 gold (100 → 5100) and advances the count to 21. Answer 1 keeps the gold
    /// and sets the count back to 1. Answer 2 does neither and advances to 21. Every answer ends in
    /// scene 1.
    /// </summary>
    [Theory]
    [InlineData("0", 5100, 21)]
    [InlineData("1", 100, 1)]
    [InlineData("2", 100, 21)]
    public void RatingPromptAtTwentiethLaunch(string answer, int gold, int newGame)
    {
        PlayerPrefs.SetInt("NewGame", 20);
        PlayerPrefs.SetInt("playerGold", 100);
        BuildTitle(3);
        Console.SetIn(new StringReader(answer + "\n"));
        init.InitGame();
        EngineHost.Frame();
        Assert.Equal(gold, PlayerPrefs.GetInt("playerGold"));
        Assert.Equal(newGame, PlayerPrefs.GetInt("NewGame"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }
}
