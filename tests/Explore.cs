using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Explore : Game
{
    readonly ITestOutputHelper o;
    public Explore(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Round()
    {
        var sw = System.Diagnostics.Stopwatch.StartNew();
        Play();
        o.WriteLine("wave txt " + Shown("Wave_Txt") + " " + Text("Wave_Txt") + " tut " + Shown("Tutorial(Clone)"));
        for (int i = 0; i < 30; i++)
        {
            Run(0.5f);
            o.WriteLine($"{Time.time:F1} creeps {Creeps().Count} health {Player.myHealth} 2nd {Shown("SecondChance_Menu")} end {Shown("End_Menu")} ts {Time.timeScale} objs {Engine.SceneObjects().Count()}");
        }
        o.WriteLine("ms " + sw.ElapsedMilliseconds);
        foreach (var l in log) o.WriteLine(l);
        foreach (var l in Engine.Errors) o.WriteLine("ERR " + l);
        Engine.Errors.Clear();
    }
}
