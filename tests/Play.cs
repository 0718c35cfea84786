/*
 * Base for the test classes. It resets shared engine and static state, captures console output and
 * registers scenes. It then offers helpers that launch scenes, send steps and read back objects,
 * prefs and printed text.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game through the example's scenes and acts as the player would.
public abstract class Play
{
    protected StringWriter output = new StringWriter();

    protected Play()
    {
        // Static flags outlive each test, so they are cleared before any scene loads.
        Engine.Reset();
        Constant.Isnext = false;
        ConsoliGSSUtills.adsRemoved = false;
        Console.SetOut(output);
        Scenes.Register();
    }

    protected void Launch() { Engine.Load("Splash"); Do("wait 0.2"); }

    // Starts level n, as the level button does once the menu has run, and closes the objective.
    protected void Level(int n, int reached = 1)
    {
        Enter(n, reached);
        Do("wait 2.1", "HUD CloseObjectiveDialog");
    }

    protected void Enter(int n, int reached = 1)
    {
        // Each value goes both to PlayerPrefs and to its static, so gameplay sees the same level
        // whichever one it reads.
        PlayerPrefs.SetInt(Constant.level, reached);
        Constant.currentLevel = reached;
        PlayerPrefs.SetInt("SELECTED_LEVEL", n);
        Constant.Selected_Level = n;
        Engine.Load(Constant.GameplayScreen);
    }

    protected static void Do(params string[] lines) { foreach (string line in lines) Player.Act(line); }
    protected static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);
    /// <summary>
    /// Find yields null for an absent object, which Shown reports as false; Get on an absent object
    /// throws instead.
    /// </summary>
    protected static bool Shown(string name) => Find(name) != null;
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static HealthScript Car() => GameObject.FindGameObjectWithTag("Player").GetComponent<HealthScript>();
    protected bool Printed(string text) => output.ToString().Contains(text);
}
