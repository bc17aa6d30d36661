// Starts the game as README's start does (the same scene builder and typed commands), each test on an app
// launched anew: the engine and SDK stand-ins reset, the game's static fields back to their first values,
// and its own PlayerPrefs and remote config files.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Firebase.RemoteConfig;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static readonly (FieldInfo field, object value)[] FirstValues = typeof(GameController).Assembly.GetTypes()
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

    // World distance that the hole moves for one pixel of drag, across and up the screen.
    const float AcrossPerPixel = 0.0012954f, UpPerPixel = 0.0018864f;

    readonly string _folder = Directory.CreateTempSubdirectory("colorhole").FullName;
    readonly CultureInfo _culture = CultureInfo.CurrentCulture;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(_folder, "prefs.json"));
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", Path.Combine(_folder, "remote.json"));
        foreach (var setting in new[] { "MOPUB_NO_FILL", "MOPUB_CLICK", "MOPUB_GDPR", "UNITY_PLATFORM", "UNITY_OFFLINE" })
            Environment.SetEnvironmentVariable(setting, null);
        Host.Reset();
        foreach (var (field, value) in FirstValues)
            field.SetValue(null, value);
        GameScene.Register();
    }

    public void Dispose()
    {
        CultureInfo.CurrentCulture = _culture;
        Directory.Delete(_folder, true);
    }

    /// <summary>As on a device whose locale writes decimals with a comma and groups thousands with a dot.</summary>
    protected static void UseCommaDecimals()
    {
        var culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        culture.NumberFormat.NumberDecimalSeparator = ",";
        culture.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = culture;
    }

    protected static void WriteRemoteConfig(string values) =>
        File.WriteAllText(Environment.GetEnvironmentVariable("REMOTE_CONFIG_FILE"), values);

    /// <summary>Starts the game; remote config values, when given, are fetched at a first start and active at this one.</summary>
    protected static void Start(string remoteConfig = null, int level = 0)
    {
        PlayerPrefs.SetInt("level", level);
        if (remoteConfig != null)
        {
            WriteRemoteConfig(remoteConfig);
            Host.LoadScene("Game");
            FirebaseRemoteConfig.FinishFetches();
        }
        Host.LoadScene("Game");
        Play("run 3");
    }

    protected static void Play(params string[] lines)
    {
        foreach (var line in lines)
            Program.Execute(line);
    }

    protected static void Run(float seconds) => Play("run " + (int)(seconds * 60));

    protected static Level CurrentLevel => GameController.instance.levels[GameConfig.LevelIndex].GetComponent<Level>();
    protected static Vector3 Hole => PlayerController.Instance.hole.position;
    protected static bool Open(string popup) => Host.Live<Transform>().Any(t => t.name == popup);
    protected static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 0.01f, $"expected {expected}, got {actual}");
    protected static bool Logged(string text) => Host.Log.Any(l => l != null && l.Contains(text));

    /// <summary>Presses in the lower half of the screen, which starts the game.</summary>
    protected static void Press() => Play("down 540 400", "run 1");

    /// <summary>Drags the pressed finger until the hole stands over world point (x, z).</summary>
    protected static void DragTo(float x, float z)
    {
        var mouse = Input.mousePosition;
        Play($"move {mouse.x + (x - Hole.x) / AcrossPerPixel} {mouse.y + (z - Hole.z) / UpPerPixel}", "run 1");
    }

    /// <summary>Drags the hole under every kill brick of the sub-level, then lets them fall.</summary>
    protected static void ClearSubLevel()
    {
        foreach (var brick in CurrentLevel.killBricks.ToList())
        {
            DragTo(brick.transform.position.x, brick.transform.position.z);
            Run(0.3f);
        }
        Run(2);
    }
}
