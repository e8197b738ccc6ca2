using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start. With no argument, or a seed, it plays the runner: it does the engine's part (the scene, the
/// frames, the taps and drags) and prints what a player would see. With "scoreboard" it plays the planes
/// scoreboard.
/// </summary>
public static class Program
{
    public const float FrameTime = 0.025f;
    const int FramesPerSecond = 40;
    static int frames;

    public static int Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "scoreboard")
        {
            ScoreboardScene.Play();
            return 0;
        }
        if (args.Length > 0)
            UnityEngine.Random.InitState(int.Parse(args[0]));

        RunnerScene.Open();
        Step("the game opens; before the first tap nothing moves and nothing scores");
        Run(1);
        Step("tap to play");
        Tap();
        Run(1);
        Step("drag left");
        Drag(540, 340);
        Status();
        Step("drag right");
        Drag(340, 700);
        Status();
        Step("pause (the pause button)");
        Kart.Pause();
        Run(1);
        Step("play (the play button)");
        Kart.Play();
        RunToDeath("first death");
        Step("tap: restart");
        Tap();
        Run(1);
        Step("tap to play");
        Tap();
        RunToDeath("second death");
        Step("watch the video (the revive offer's button)");
        AdsManager.GetInstance().ShowVideo();
        Run(0.5f);
        Step("tap to continue");
        Tap();
        RunToDeath("third death");
        Step("end of the scripted play");
        return 0;
    }

    // Registers a scene and loads it, as the engine does at launch.
    public static void OpenScene(string name, Action build)
    {
        Engine.AddScene(name, build);
        SceneManager.LoadScene(name);
        Engine.Frame(0f);
    }

    static PlayerController Kart => GameObject.FindWithTag("Player").GetComponent<PlayerController>();

    static string Text(string name) => GameObject.Find(name)?.GetComponent<Text>().text;

    static bool Shown(string name) => GameObject.Find(name) != null;

    static void Step(string what)
    {
        Console.WriteLine($"== {what}");
        Status();
    }

    static void Status()
    {
        var visual = GameObject.FindWithTag("CrayonVisual").transform.localPosition;
        int obstacles = UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name.StartsWith("Obstacle "));
        var overlay = Shown("tapToPlay") ? "tap to play" : Shown("tapToContinue") ? "tap to continue" : "none";
        Console.WriteLine($"  t {Time.time,5:F1}s  score {Text("scoreText")}  best {Text("highScoreText")}  kart z {Kart.transform.position.z:F1}"
            + $" x {visual.x:F2} depth {visual.y:F2}  obstacles {obstacles}  overlay: {overlay}"
            + $"{(Shown("pauseButton") ? "  [pause]" : "")}{(Shown("playButton") ? "  [play]" : "")}{(Shown("revivePanel") ? "  [revive offer]" : "")}");
    }

    static void Frame()
    {
        Engine.Frame(FrameTime);
        if (++frames % FramesPerSecond == 0)
            Status();
    }

    static void Run(float seconds)
    {
        for (int i = 0; i < seconds * FramesPerSecond; i++)
            Frame();
    }

    // A tap on the overlay, a moment after it shows (it lets no tap through for its first 0.125 s): its
    // button calls TapToPlayOrContinue; the engine acts on it in the next frame.
    public static void Tap()
    {
        Run(0.15f);
        GameObject.Find("detectPreTap").GetComponent<SIREN_detectPreTap_V1>().TapToPlayOrContinue();
        Frame();
    }

    // A finger pressed at one x, slid to another over a quarter of a second, and lifted.
    public static void Drag(float fromX, float toX)
    {
        for (int i = 0; i <= 10; i++)
        {
            Input.SetMouse(true, new Vector3(fromX + (toX - fromX) * i / 10, 500, 0));
            Frame();
        }
        Input.SetMouse(false, new Vector3(toX, 500, 0));
        Frame();
    }

    static void RunToDeath(string death)
    {
        Step("run to the " + death);
        for (int i = 0; Kart.alive && i < 120 * FramesPerSecond; i++)
            Frame();
        Step(Kart.alive ? "still alive after two minutes" : death);
    }
}
