using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine player's part: loads the splash scene, then runs typed commands, one a line, from
/// standard input until it ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.Splash);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Commands.Run(line);
        }
    }
}

/// <summary>
/// The typed commands: wait S, click NAME, touch X Y, move X Y, release X Y (screen pixels) and
/// show. Anything else prints the usage line and is skipped.
/// </summary>
public static class Commands
{
    public const string Usage = "usage: wait S | click NAME | touch X Y | move X Y | release X Y | show";

    static readonly Dictionary<string, TouchPhase> phases = new Dictionary<string, TouchPhase>
    {
        { "touch", TouchPhase.Began }, { "move", TouchPhase.Moved }, { "release", TouchPhase.Ended }
    };

    public static void Run(string line)
    {
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            if (words[0] == "wait" && words.Length == 2 && Number(words[1], out var seconds) && seconds >= 0)
            {
                Engine.Run(seconds);
            }
            else if (words[0] == "click" && words.Length >= 2)
            {
                Click(string.Join(" ", words.Skip(1)));
            }
            else if (phases.TryGetValue(words[0], out var phase) && words.Length == 3
                && Number(words[1], out var x) && Number(words[2], out var y))
            {
                Engine.Touch(phase, new Vector2(x, y));
            }
            else if (words[0] == "show" && words.Length == 1)
            {
                Show();
            }
            else
            {
                Print(Usage);
            }
        }
        catch (Exception e)
        {
            Print("Error: " + e.GetType().Name + ": " + e.Message);
        }
    }

    /// <summary>
    /// Clicks the button of the first active object of that name; a frame follows, as a click
    /// always lands between two frames of the running game.
    /// </summary>
    static void Click(string name)
    {
        var target = Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.GetComponent<Button>() != null);
        if (target == null)
        {
            Print("click: no active button named " + name);
            return;
        }
        if (!Engine.Click(target))
        {
            Print("click: " + name + " is not enabled or not interactable");
        }
        Engine.Step();
    }

    /// <summary>Every active Text of the scene, as "object name: text", on one line each; then
    /// every active creep, power-up and laser, as "name at X Y" (screen pixels), and the hearts
    /// left.</summary>
    static void Show()
    {
        var active = Engine.SceneObjects().Where(g => g.activeInHierarchy).ToList();
        foreach (var go in active)
        {
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                Print(go.name + ": " + (text.text ?? "").Replace("\r", "").Replace('\n', ' '));
            }
        }
        foreach (var go in active.Where(g => g.tag == "Creep" || g.tag == "PowerUp" || g.tag == "Lazer"))
        {
            var at = Camera.main.WorldToScreenPoint(go.transform.position);
            Print(go.name + " at " + Math.Round(at.x) + " " + Math.Round(at.y));
        }
        var player = active.Select(g => g.GetComponent<Player>()).FirstOrDefault(p => p != null);
        if (player != null)
        {
            Print("hearts: " + player.hearts.Count(h => h.gameObject.activeInHierarchy && h.sprite == player.fullHeart));
        }
    }

    static bool Number(string word, out float value) =>
        float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value) && float.IsFinite(value);

    static void Print(string message) => (Engine.Log ?? Console.WriteLine)(message);
}
