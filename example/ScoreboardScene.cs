using System;
using System.Linq;
using Planes.Game;
using Planes.Player;
using Planes.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The planes scoreboard's scene, as the editor would have laid it out, and a scripted play that moves the
/// players so that the ranks change. The slot backgrounds are blank sprites named by what they stand for.
/// </summary>
public static class ScoreboardScene
{
    public const string Name = "Scoreboard";
    /// <summary>
    /// Each bot stands 10 apart from 100 down, and "You" stand at 65: Ace 100, Baron 90, Comet 80,
    /// Dart 70, You 65, Eagle 60, Falcon 50. So you start fifth.
    /// </summary>
    static readonly string[] Bots = { "Ace", "Baron", "Comet", "Dart", "Eagle", "Falcon" };

    public static void Open() => Program.OpenScene(Name, Build);

    static void Build()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        var ranking = new GameObject("Ranking").AddComponent<RankingController>();
        var scoreboard = new GameObject("Scoreboard").AddComponent<ScoreboardController>();
        Engine.SetField(scoreboard, "scoreboardSlot", Slot());
        Engine.SetField(scoreboard, "scoreboardTransform", canvas.transform);
        Engine.SetField(scoreboard, "rankingController", ranking);
        Player("You", 65f).tag = "Player";
        for (int i = 0; i < Bots.Length; i++)
            Player(Bots[i], 100f - 10 * i);
    }

    static GameObject Slot()
    {
        var slot = new GameObject("ScoreboardSlot", typeof(RectTransform)) { tag = "ScoreboardSlot" };
        slot.AddComponent<Animation>();
        var controller = slot.AddComponent<ScoreboardSlotController>();
        Engine.SetField(controller, "background", slot.AddComponent<Image>());
        // Order matters: gold, silver, bronze, then plain.
        Engine.SetField(controller, "backgrounds", new[] { "gold", "silver", "bronze", "plain" }.Select(n => new Sprite { name = n }).ToArray());
        // Slots reads the rank from child 0 and the username from child 1, so these labels must be
        // made in this order.
        Engine.SetField(controller, "rankInfo", Label(slot, "rank"));
        Engine.SetField(controller, "usernameInfo", Label(slot, "username"));
        Engine.SetField(controller, "levelInfo", Label(slot, "level"));
        // The template is inactive, so only its copies show.
        slot.SetActive(false);
        return Engine.Prefab(slot);
    }

    static GameObject Player(string name, float z)
    {
        var player = new GameObject(name);
        player.transform.position = new Vector3(0, 0, z);
        var data = player.AddComponent<PlayerData>();
        data.Username = name;
        Engine.SetField(data, "usernameText", Label(player, "label"));
        return player;
    }

    static Text Label(GameObject parent, string name)
    {
        var label = new GameObject(name, typeof(RectTransform));
        label.transform.parent = parent.transform;
        return label.AddComponent<Text>();
    }

    // What the scoreboard shows, top to bottom: each slot's rank and username labels, height, background and clip.
    public static (string rank, string name, float y, string background, string clip)[] Slots() =>
        GameObject.FindGameObjectsWithTag("ScoreboardSlot")
            .Select(slot => (Label(slot, 0), Label(slot, 1), slot.transform.localPosition.y, slot.GetComponent<Image>().sprite.name, slot.GetComponent<Animation>().playing))
            .OrderByDescending(slot => slot.y).ToArray();

    static string Label(GameObject slot, int child) => slot.transform.GetChild(child).GetComponent<Text>().text;

    public static void Fly(string name, float z) => GameObject.Find(name).transform.position = new Vector3(0, 0, z);

    public static void Play()
    {
        Open();
        var scoreboard = UnityEngine.Object.FindObjectOfType<ScoreboardController>();
        scoreboard.EnableScoreboard();
        Step("the scoreboard is enabled", 0.1f);
        // Comet moves from 80 to 95, which puts it above Baron at 90.
        Fly("Comet", 95f);
        Step("Comet passes Baron", 1.5f);
        // At 10 you fall below Falcon at 50, so Eagle at 60 becomes fifth.
        Fly("You", 10f);
        Step("you drop out of the top five: your slot goes to the sixth place, Eagle's fades in", 1.5f);
        Fly("You", 120f);
        // The 0.1 s step catches the fade under way; the next step shows the slot gone.
        Step("you come back to the lead; Eagle drops out and its slot fades away", 0.1f);
        Step("Eagle's slot is removed", 1.5f);
        Fly("Ace", 0f);
        Step("Ace drops out", 1.5f);
        scoreboard.DisableScoreboard();
        Step("the scoreboard is disabled", 0.1f);
    }

    static void Step(string what, float seconds)
    {
        // This runs ceil(seconds / FrameTime) frames, so a step is never shorter than asked.
        for (int i = 0; i < seconds / Program.FrameTime; i++)
            Engine.Frame(Program.FrameTime);
        Console.WriteLine("== " + what);
        foreach (var slot in Slots())
            Console.WriteLine($"  rank {slot.rank,-2} {slot.name,-7} y {slot.y,7:F1}  background {slot.background,-6}  {slot.clip}");
    }
}
