/*
 * Gives each test a fresh, isolated setup: a temporary folder, a PlayerPrefs file and a WWW origin
 * inside it, a reset engine and a fixed random seed. Shared helpers build UI nodes, items and past
 * timestamps. Tests run one at a time because the environment variables and engine state are
 * process-wide.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty scene and empty PlayerPrefs, with WWW pointed at a folder of its
// own where it writes the version-server files it needs.
public abstract class HostTest : IDisposable
{
    /// <summary>
    /// Each test instance gets its own temporary folder, and Dispose deletes it.
    /// </summary>
    protected readonly string folder = Directory.CreateTempSubdirectory("game-test").FullName;

    protected HostTest()
    {
        // These variables point at this test's folder. They are set before EngineHost.Reset so the
        // reset engine starts from this test's files.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(folder, "prefs.json"));
        Environment.SetEnvironmentVariable("WWW_ORIGIN", new Uri(folder).AbsoluteUri);
        EngineHost.Reset();
        // A fixed seed makes item generation and effect rolls repeat on every run.
        UnityEngine.Random.InitState(7);
    }

    public void Dispose() { Directory.Delete(folder, true); }

    protected void Serve(string file, string text)
    {
        Directory.CreateDirectory(Path.Combine(folder, "game"));
        // Files are served from a game subfolder of the WWW origin.
        File.WriteAllText(Path.Combine(folder, "game", file), text);
    }

    public static GameObject Node(string name, GameObject parent = null)
    {
        // Each node has a RectTransform so UI components can be added to it.
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent.transform);
        return go;
    }

    public static T Node<T>(string name, GameObject parent = null) where T : Component
    {
        return Node(name, parent).AddComponent<T>();
    }

    protected static item Item(string name, int category, int equipped = 0, int durability = 5)
    {
        // Split is set to 1 because that means a single shot. Item generation and descriptions
        // count only a split above 1 as a stat.
        return new item { name = name, category = category, equipped = equipped, durability = durability, projectileSplit = 1 };
    }

    /// <summary>
    /// This gives the time that many minutes before now, as DateTime.ToBinary text, the same format
    /// the inventory screen uses for RefreshTime.
    /// </summary>
    protected static string Ago(double minutes) { return DateTime.Now.AddMinutes(-minutes).ToBinary().ToString(); }
}
