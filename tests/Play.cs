/*
 * Builds a stage the same way for every test and wraps the engine's input, time and lookups in
 * short helpers. Stage resets the engine and seeds the random generator with 7 so that spawns and
 * drops repeat from run to run. It also points PlayerPrefs at a fresh temporary file holding the
 * given key=value lines, captures console output in Log, builds the chosen stage and runs one
 * frame. Parallel runs are turned off because every test shares the engine, the environment
 * variables and Console.Out.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds a stage as the example does, with its own saved settings and a fixed seed.</summary>
static class Play
{
    public static StringWriter Log;

    public static void Stage(bool zombies, string prefs = "")
    {
        Engine.Reset();
        UnityEngine.Random.InitState(7);
        var file = Path.GetTempFileName();
        File.WriteAllText(file, prefs);
        Environment.SetEnvironmentVariable("PLAYERPREFS", file);
        Console.SetOut(Log = new StringWriter());
        if (zombies) Stages.Zombies(); else Stages.Cementerio();
        Engine.Frame();
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static GameObject Shown(string name) => Stages.Shown.Single(g => g.name == name);
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
    public static GameObject[] Enemies() => GameObject.FindGameObjectsWithTag("Enemigo");
    public static int Count(string name) => Engine.Live.Count(g => g.name == name);
    /// <summary>
    /// Reads the file that PlayerPrefs.Save wrote. Single throws when the key is absent or appears
    /// twice, so an unsaved key fails the test.
    /// </summary>
    public static int Saved(string key) => File.ReadAllLines(Environment.GetEnvironmentVariable("PLAYERPREFS"))
        .Select(l => l.Split('=')).Where(p => p[0] == key).Select(p => int.Parse(p[1])).Single();

    public static IAZombie ZombiePrefab => Get<IASpawnerzomb>("IASpawnerzomb").Zombies[0].GetComponent<IAZombie>();

    public static GameObject Zombie(float x, float z) =>
        (GameObject)UnityEngine.Object.Instantiate(ZombiePrefab.gameObject, new Vector3(x, 0.9f, z), Quaternion.identity);

    public static Vector3 Screen(Vector3 p) => Camera.main.WorldToScreenPoint(p);

    public static void Tap(Vector3 screen)
    {
        Engine.Press(screen.x, screen.y);
        Engine.Release(screen.x, screen.y);
    }

    public static void Tap(float x, float y) => Tap(new Vector3(x, y, 0));

    /// <summary>Runs frames until the condition holds, at most the given seconds.</summary>
    public static bool Until(Func<bool> condition, float seconds)
    {
        // Runs at most seconds divided by the step frames, checks the condition before each one
        // and returns as soon as it holds. A final check reports the result.
        for (int i = (int)(seconds / Engine.Step); i > 0 && !condition(); i--) Engine.Frame();
        return condition();
    }
}
