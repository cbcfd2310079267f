using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine, save folder and device id, the main scene loaded and
/// started; at the end no script callback may have thrown.
/// </summary>
public abstract class Game : IDisposable
{
    protected readonly List<string> log = new List<string>();
    readonly string folder = Path.Combine(Path.GetTempPath(), "vinyl-tests", Guid.NewGuid().ToString("N"));

    protected Game()
    {
        Engine.Reset();
        Application.persistentDataPath = folder;
        SystemInfo.deviceUniqueIdentifier = Guid.NewGuid().ToString("N");
        Engine.Log = log.Add;
        Scenes.Register();
        Open();
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Loads a scene (again), after setup if any, and runs its first two frames.</summary>
    protected static void Open(string scene = Scenes.Main, Action setup = null)
    {
        setup?.Invoke();
        Engine.LoadScene(scene);
        Frames(2);
    }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Step();
    }

    protected static void Run(float seconds) => Engine.Run(seconds);

    /// <summary>Runs frames until the condition holds; false if it never did within the time.</summary>
    protected static bool Until(Func<bool> condition, float seconds = 20)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition()) return true;
            Engine.Step();
        }
        return condition();
    }

    protected static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<Text>(name).text;
    protected static bool Shown(string name) => Find(name)?.activeInHierarchy == true;
    protected static int Saved(string key) => PlayerPrefsElite.GetInt(key);

    /// <summary>Clicks an active button and runs a frame; false if it was off.</summary>
    protected static bool Click(string name)
    {
        var target = Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        bool clicked = Engine.Click(target);
        Engine.Step();
        return clicked;
    }

    protected static GameManager Manager => Get<GameManager>("Game Manager");
    protected static Player Player => Get<Player>("Score_Panel");
    protected static WaveManager Waves => Engine.SceneObjects().Select(g => g.GetComponent<WaveManager>()).LastOrDefault(w => w != null);

    /// <summary>Clicks Play; the setup runs on the new round before its first frame.</summary>
    protected static void Play(Action<WaveManager> setup = null)
    {
        Assert.True(Engine.Click(Find("Play_Btn")));
        setup?.Invoke(Waves);
        Engine.Step();
    }

    protected static List<GameObject> Creeps(string name = null) => Engine.SceneObjects()
        .Where(g => g.activeInHierarchy && g.tag == "Creep" && g.GetComponent<Collider2D>().enabled && (name == null || g.name == name))
        .ToList();

    /// <summary>The pixel under a world point: 1080x1920, camera at 0, orthographic size 5.</summary>
    protected static Vector2 Pixel(Vector3 world) => new Vector2(540 + world.x * 192, 960 + world.y * 192);

    protected static void Swipe(float x0, float y0, float x1, float y1)
    {
        Engine.Touch(TouchPhase.Began, new Vector2(x0, y0));
        Engine.Touch(TouchPhase.Moved, new Vector2(x1, y1));
        Engine.Touch(TouchPhase.Ended, new Vector2(x1, y1));
    }

    /// <summary>Swipes straight up under the target once it is in view, then lets the vinyl fly.</summary>
    protected static void Throw(GameObject target, float seconds = 0.8f)
    {
        Assert.True(Until(() => target.transform.position.y < 4.3f));
        float x = Pixel(target.transform.position).x;
        Swipe(x, 300, x, 1500);
        Run(seconds);
    }
}
