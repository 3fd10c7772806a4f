// The start: does the host's part for the title scene (MenuSound, Init, httpGet with its panels,
// buttons and message Text wired as the editor would), runs frames on the stand-in engine until a
// scene loads, and prints what came of it.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        if (Environment.GetEnvironmentVariable("WWW_ORIGIN") == null)
        {
            string folder = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(folder, "stubs", "server"))) folder = Path.GetDirectoryName(folder);
            Environment.SetEnvironmentVariable("WWW_ORIGIN", new Uri(Path.Combine(folder, "stubs", "server")).AbsoluteUri);
        }
        if (Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") == null)
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(AppContext.BaseDirectory, "playerprefs.json"));

        new GameObject("MenuSound").AddComponent<MenuSound>();
        var init = new GameObject("Init").AddComponent<Init>();
        var title = new GameObject("httpGet").AddComponent<httpGet>();
        title.CurrentVersion = 1;
        title.init = init;
        title.httpPanel = new GameObject("httpPanel", typeof(RectTransform));
        title.message = new GameObject("Message").AddComponent<Text>();
        title.message.transform.SetParent(title.httpPanel.transform);
        title.downloadButton = new GameObject("DownloadButton", typeof(RectTransform));
        title.downloadButton.transform.SetParent(title.httpPanel.transform);
        title.retryButton = new GameObject("RetryButton", typeof(RectTransform));
        title.retryButton.transform.SetParent(title.httpPanel.transform);

        bool loaded = false;
        SceneManager.sceneLoaded += scene => loaded = true;
        // Frames at the engine's step in real time, so that downloads can arrive (20 s at most).
        for (int frame = 0; frame < 1000; frame++)
        {
            EngineHost.Frame();
            if (loaded || title.httpPanel.activeSelf) break;
            System.Threading.Thread.Sleep((int)(EngineHost.step * 1000));
        }

        Console.WriteLine();
        if (loaded) Console.WriteLine("Update check: up to date, the game started.");
        else if (title.downloadButton.activeInHierarchy)
        {
            Console.WriteLine("Update check: a newer version. " + title.message.text);
            title.gotoURL();
        }
        else if (title.retryButton.activeInHierarchy) Console.WriteLine("Update check: no connection, the retry button shows.");
        Console.WriteLine("Vendor stock:");
        foreach (item stock in Inventory.loadVendorItems()) Console.WriteLine("  " + stock.name + ", " + stock.price + " gold");
        Console.WriteLine("Launch counter (NewGame): " + PlayerPrefs.GetInt("NewGame"));
        Console.WriteLine("Active scene: " + SceneManager.GetActiveScene().buildIndex);
    }
}
