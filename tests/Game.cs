using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.Audio;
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

    /// <summary>Swipes straight up under the target once it is in view (holding past the charge
    /// time if charged, while the vinyl must grow), then lets the vinyl fly.</summary>
    protected static void Throw(GameObject target, bool charged = false, float seconds = 0.8f)
    {
        Assert.True(Until(() => target.transform.position.y < 4.3f));
        var from = new Vector2(Pixel(target.transform.position).x, 300);
        Engine.Touch(TouchPhase.Began, from);
        if (charged)
        {
            Thread.Sleep(Manager.timeToChargeVinylInMilliSecond + 100);   // the charge runs on the wall clock
            Frames(5);
            Assert.True(Engine.SceneObjects().Last(g => g.name == "vinyl(Clone)").transform.localScale.x > 1);
        }
        Engine.Touch(TouchPhase.Moved, new Vector2(from.x, 1500));
        Engine.Touch(TouchPhase.Ended, new Vector2(from.x, 1500));
        Run(seconds);
    }

    protected static void Tap(GameObject target)
    {
        var at = Pixel(target.transform.position);
        Engine.Touch(TouchPhase.Began, at);
        Engine.Touch(TouchPhase.Ended, at);
    }

    /// <summary>The lasers in flight, lowest first.</summary>
    protected static List<GameObject> Lasers() => Engine.SceneObjects().Where(g => g.name == "Lazer(Clone)").OrderBy(g => g.transform.position.y).ToList();

    protected static GameObject Lowest() => Creeps().OrderBy(c => c.transform.position.y).First();

    /// <summary>A killed creep drops a power-up on a coin toss; here one of the kind drops where a
    /// creep would have died.</summary>
    protected static GameObject Drop(string kind)
    {
        var generator = Get<PowerUpGenerator>("Playground");
        generator.probabilityNuke = kind == "Bomb" ? 100 : 0;
        generator.probabilityFreeze = kind == "Freeze" ? 100 : 0;
        generator.probabilityLife = kind == "Life" ? 100 : 0;
        generator.CreatePowerUp(new Vector3(0, 1, 0));
        Frames(1);
        return Engine.SceneObjects().Last(g => g.name == kind);
    }

    /// <summary>Wave 1 holds one computer creep only (life 5, worth 3, slow): no USB creeps yet,
    /// computers from wave 1.</summary>
    protected static void LoneComputer()
    {
        Manager.nbOfUstAtLevelOne = -1;
        Manager.firstLevelPC = 1;
    }

    /// <summary>Every wave a boss wave, and no creeps in wave 1: the boss comes alone.</summary>
    protected static void BossAlone()
    {
        Manager.nbOfUstAtLevelOne = -1;
        Get<BossController>("Game Manager").waveBetweenBoss = 1;
    }

    /// <summary>Runs the frames, noting each pack as it drops: its creeps' name and count.</summary>
    protected static List<(string name, int size)> Packs(float seconds)
    {
        var seen = new HashSet<GameObject>();
        var packs = new List<(string, int)>();
        for (int i = 0; i < seconds * 60; i++)
        {
            Engine.Step();
            packs.AddRange(Creeps().Where(seen.Add).GroupBy(c => c.name).Select(g => (g.Key, g.Count())));
        }
        return packs;
    }

    /// <summary>F or E for each of the five hearts.</summary>
    protected static string Hearts() => string.Concat(Player.hearts.Select(h => h.sprite == Player.fullHeart ? 'F' : 'E'));

    protected static GameObject Item(int i) => Find("Challenges_Content").transform.GetChild(i).gameObject;
    static IEnumerable<GameObject> Items() => Enumerable.Range(0, Find("Challenges_Content").transform.childCount).Select(Item);
    protected static string[] Challenges() => Items().Select(i => i.transform.GetChild(1).GetComponent<Text>().text).ToArray();
    protected static string[] Progress() => Items().Select(i => i.transform.Find("ProgressBar").GetChild(1).GetComponent<Text>().text).ToArray();

    protected static float Volume()
    {
        Resources.Load<AudioMixer>("Audio/MainMixer").GetFloat("Volume", out float volume);
        return volume;
    }

    protected static string Html(Color c) => "#" + string.Concat(new[] { c.r, c.g, c.b }.Select(v => ((int)Mathf.Round(v * 255)).ToString("X2")));

    /// <summary>Quits and starts the game again on this device: same save, fresh engine.</summary>
    protected static void Restart()
    {
        Assert.Empty(Engine.Errors);
        Engine.Reset();
        Scenes.Register();
        Open();
    }
}
