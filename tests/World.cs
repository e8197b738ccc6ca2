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

    public void Dispose() => File.Delete(PlayerPrefs.FilePath);

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Program.FrameTime); i++)
            Engine.Frame(Program.FrameTime);
    }

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    protected static GameObject[] Obstacles() =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(go => go.name.StartsWith("Obstacle ")).ToArray();
}
