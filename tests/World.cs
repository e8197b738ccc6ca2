/*
 * Gives each test a freshly reset engine, its own temporary PlayerPrefs file and a fixed random
 * seed, so every derived test class starts from the same state. Helpers step the engine in fixed
 * frames, find scene objects by tag or name, and capture console output.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is one world: tests run one at a time, each in a fresh one with its own PlayerPrefs file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable
{
    protected World()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = Path.GetTempFileName();
        UnityEngine.Random.InitState(7);
    }

    /// <summary>
    /// Removes the temporary file the constructor created with Path.GetTempFileName.
    /// </summary>
    public void Dispose() => File.Delete(PlayerPrefs.FilePath);

    protected static void Run(float seconds)
    {
        // The frame count is rounded, so a duration that is not a whole number of frames steps the
        // nearest count.
        for (int i = 0; i < Math.Round(seconds / Program.FrameTime); i++)
            Engine.Frame(Program.FrameTime);
    }

    protected static PlayerController Kart => GameObject.FindWithTag("Player").GetComponent<PlayerController>();
    protected static Transform Visual => GameObject.FindWithTag("CrayonVisual").transform;
    protected static SIREN_gameManager_V1 GameManager => GameObject.FindWithTag("Game Manager").GetComponent<SIREN_gameManager_V1>();
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    protected static string Label(string name) => Find<Text>(name).text;

    protected static void RunToDeath()
    {
        // The 2400-frame cap ends the loop if the kart never dies, and the assert then fails.
        for (int i = 0; Kart.alive && i < 2400; i++)
            Engine.Frame(Program.FrameTime);
        Assert.False(Kart.alive);
    }

    protected static string Printed(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        // The finally restores the previous writer even when the action throws.
        try { action(); } finally { Console.SetOut(console); }
        return output.ToString();
    }

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static GameObject[] Obstacles() =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(go => go.name.StartsWith("Obstacle ")).ToArray();
}
