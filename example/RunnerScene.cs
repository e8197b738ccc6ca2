using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The runner's scene "Game" (build index 0), as the editor would have laid it out: every object and field
/// that the scripts look up or use. The art is left blank.
/// </summary>
public static class RunnerScene
{
    public const string Name = "Game";

    /// <summary>
    /// The scene's objects are made by Build when Program opens the scene under this name.
    /// </summary>
    public static void Open() => Program.OpenScene(Name, Build);

    static void Build()
    {
        // The GameManager is tagged "Game Manager" in the scene, so the tag is set here along with
        // the component.
        new GameObject("GameManager") { tag = "Game Manager" }.AddComponent<SIREN_gameManager_V1>();
        Label(null, "scoreText", "");
        Label(null, "highScoreText", "");

        var player = new GameObject("Player") { tag = "Player" };
        var kart = player.AddComponent<PlayerController>();
        kart.playerTransform = player.transform;
        // The visual is a child of the player, so it moves with the player's transform.
        var visual = Child(player, "CrayonVisual");
        visual.tag = "CrayonVisual";
        visual.AddComponent<Collider>().radius = 0.5f;
        kart.visualTransform = visual.transform;
        kart.ImpactEffect = Child(player, "ImpactEffect");
        kart.ImpactEffect.AddComponent<ParticleSystem>();
        kart.CrayonTrail = Child(player, "CrayonTrail");
        kart.CrayonTrail.AddComponent<TrailRenderer>().widthMultiplier = 0.15f;
        // The trail follows the visual; EffectsTests checks that its width tracks the visual's
        // height.
        kart.CrayonTrail.AddComponent<Trail>().target = visual.transform;
        // The pause and play buttons sit at the root and start inactive.
        kart.goPause = Child(null, "pauseButton", false);
        kart.goPlay = Child(null, "playButton", false);

        // The tap overlay: a full-screen button whose call is TapToPlayOrContinue.
        var overlay = new GameObject("detectPreTap");
        var preTap = overlay.AddComponent<SIREN_detectPreTap_V1>();
        kart.tapDetectorScript = preTap;
        var tapToPlay = Label(overlay, "tapToPlay", "tap to play");
        tapToPlay.gameObject.AddComponent<C1P10_flashingTapToPlayEffect>().thisText = tapToPlay;
        preTap.tapToPlay = tapToPlay.gameObject;
        preTap._tapToContinue = Label(overlay, "tapToContinue", "tap to continue").transform;
        // Only "tap to play" shows at the start; "tap to continue" starts hidden.
        preTap._tapToContinue.gameObject.SetActive(false);
        preTap.slidingFingerTut = Child(overlay, "slidingFingerTut");
        var finger = new GameObject("finger", typeof(RectTransform));
        finger.transform.parent = preTap.slidingFingerTut.transform;
        preTap.slidingFingerTut.AddComponent<C1P10_slidingFingerScript>()._finger = (RectTransform)finger.transform;

        var generator = new GameObject("ObstaclesGenerator") { tag = "Generator" };
        var obstacles = generator.AddComponent<ObstaclesGenerator>();
        obstacles.genTransform = generator.transform;
        // The sizes are mini 0.5 and big 2, which use the distance test, and normal, which uses
        // the trigger.
        obstacles.obstaclesPrefab = new[] { Obstacle("mini", 0.5f), Obstacle("normal", 0), Obstacle("big", 2f), MovingObstacle() };

        var plusOne = new GameObject("plusOne", typeof(RectTransform));
        var scoring = plusOne.AddComponent<C1P10_plusOneScript>();
        scoring._transform = (RectTransform)plusOne.transform;
        scoring.scoreText = plusOne.AddComponent<Text>();

        var ui = new GameObject("UI").AddComponent<UI>();
        ui.revivePanel = Child(ui.gameObject, "revivePanel", false);

        Engine.Prefab(new GameObject("AdsManager"), "AdsManager").AddComponent<AdsManager>();
    }

    // Radius 0 makes the trigger-based obstacle; the others use the distance test.
    static GameObject Obstacle(string name, float radius)
    {
        var obstacle = new GameObject(name);
        obstacle.AddComponent<Rotate>();
        // Any radius of zero or below gives the trigger form.
        if (radius > 0)
            obstacle.AddComponent<ObstacleHit>().collisionRadius = radius;
        else
        {
            obstacle.AddComponent<ObstaclePhysiqueCollision>();
            var trigger = obstacle.AddComponent<Collider>();
            trigger.radius = 1f;
            trigger.isTrigger = true;
        }
        return Engine.Prefab(obstacle);
    }

    // The moving obstacle: a centred root that AutoDestroy removes, and a child that Move sweeps sideways.
    static GameObject MovingObstacle()
    {
        var root = new GameObject("moving");
        root.AddComponent<AutoDestroy>();
        var bar = Child(root, "bar");
        bar.AddComponent<Move>();
        bar.AddComponent<ObstacleHit>();
        return Engine.Prefab(root);
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        // A null parent leaves the object at the root.
        go.transform.parent = parent?.transform;
        // Setting this after the parent means an inactive child is inactive from the start.
        go.SetActive(active);
        return go;
    }

    static Text Label(GameObject parent, string name, string text)
    {
        var label = Child(parent, name).AddComponent<Text>();
        label.text = text;
        return label;
    }
}
