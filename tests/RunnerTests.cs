/*
 * Plays the whole runner scene as a player would, and asserts on what the UI, the kart,
 * PlayerPrefs and the printed ad messages show. The constructor opens the scene and plays one
 * frame, so each test starts with the scene awake and waiting for the first tap. Program.Tap and
 * Program.Drag supply the finger input, Run advances time, and Printed captures console output,
 * which is how the ad calls are observed. Several tests depend on the order of deaths and reloads,
 * because the ads manager and the game manager outlive a scene load.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RunnerTests : World
{
    public RunnerTests()
    {
        RunnerScene.Open();
        // Without this frame the scene's scripts would not have run yet when a test makes its
        // first call.
        Engine.Frame(Program.FrameTime);
    }

    // Nothing moves or scores before the tap; the tap hides the prompt and tutorial and starts the kart.
    [Fact]
    public void TapStartsTheRun()
    {
        // A full second with no tap must leave the kart at z 0 and the score at "0".
        Run(1f);
        Assert.Equal(0f, Kart.transform.position.z);
        Assert.Equal("0", Label("scoreText"));

        Program.Tap();
        Assert.False(Shown("tapToPlay") || Shown("slidingFingerTut") || Shown("detectPreTap"));
        Assert.True(Shown("pauseButton"));
        // After the tap, startTap is false again.
        Assert.False(GameManager.startTap);
        float z = Kart.transform.position.z;
        Run(1f);
        // Speed is in units per second: after 1 s, z has grown by exactly Kart.speed.
        Assert.Equal(z + Kart.speed, Kart.transform.position.z, 3);
    }

    // A drag moves the visual by its share of the screen width times 15, leftward to negative x.
    [Fact]
    public void DragSteersTheVisual()
    {
        Program.Tap();
        // The finger moves from 540 to 486, which is -54 px. -54 / 1080 × 15 = -0.75.
        Program.Drag(540, 486);
        Assert.Equal(-0.75f, Visual.localPosition.x, 4);
        // +108 px adds 1.5 to the earlier -0.75, which gives 0.75. Drags add to the current
        // position instead of setting it.
        Program.Drag(540, 648);
        Assert.Equal(0.75f, Visual.localPosition.x, 4);
    }

    [Fact]
    public void SteeringIsClampedToTheRoadEdges()
    {
        Program.Tap();
        // -1000 / 1080 × 15 is about -13.9, which is clamped to -3.4. The next drag of +1080 px
        // (+15) is clamped to 3.4.
        Program.Drag(1000, 0);
        Assert.Equal(-3.4f, Visual.localPosition.x, 4);
        Program.Drag(0, 1080);
        Assert.Equal(3.4f, Visual.localPosition.x, 4);
        Program.Drag(540, 530);
        // A -10 px drag from the edge gives 3.4 - 0.139. The overshoot beyond the edge is not
        // stored, so steering back starts at once.
        Assert.Equal(3.4f - 10f / 1080 * 15, Visual.localPosition.x, 4);
    }

    // Ten points a second while playing; the best follows at once and outlives the program.
    [Fact]
    public void ScoreAndHighScoreFollowThePlay()
    {
        Program.Tap();
        Run(1f);
        int score = GameManager.score;
        // The range 9 to 11 allows one frame of rounding either way on ten points a second.
        Assert.InRange(score, 9, 11);
        Assert.Equal(score.ToString(), Label("scoreText"));
        Assert.Equal(score.ToString(), Label("highScoreText"));
        // The best score is saved the moment it changes, not only at the end of a run.
        Assert.Equal(score, PlayerPrefs.GetInt("HighScore"));

        // After the engine is reset and the scene reopened, only the saved best remains: the score
        // starts at "0", but the high-score label shows the earlier run.
        Engine.Reset();
        RunnerScene.Open();
        Run(0.1f);
        Assert.Equal("0", Label("scoreText"));
        Assert.Equal(score.ToString(), Label("highScoreText"));
    }

    [Fact]
    public void BonusShowsItsValueAndIsAddedEachTick()
    {
        var plusOne = Find<C1P10_plusOneScript>("plusOne");
        plusOne.AddScore(1);
        // A bonus of 1 shows a blank label. Larger bonuses show as "+n".
        Assert.Equal(" ", plusOne.scoreText.text);
        plusOne.AddScore(5);
        Assert.Equal("+5", plusOne.scoreText.text);
        Program.Tap();
        int before = GameManager.score;
        Run(0.5f);
        // With a bonus of 5, every gain is a multiple of 5. Half a second at about ten ticks a
        // second gives 25, and 20 to 30 allows one tick either way.
        Assert.Equal(0, (GameManager.score - before) % 5);
        Assert.InRange(GameManager.score - before, 20, 30);
    }

    // The buttons swap, and the kart, the score, the spin and the sweep hold while paused.
    [Fact]
    public void PauseHoldsEverythingUntilPlay()
    {
        Program.Tap();
        Run(0.5f);
        Kart.Pause();
        Assert.False(Shown("pauseButton"));
        Assert.True(Shown("playButton"));
        var spinner = Object.FindObjectOfType<Rotate>().transform;
        // No Move obstacle may have spawned yet, so the sweeper can be null. The tuple then
        // compares null with null.
        var sweeper = Object.FindObjectOfType<Move>()?.transform;
        var held = (Kart.transform.position, GameManager.score, spinner.localRotation, sweeper?.position);
        Run(1f);
        // After a second of pause, the position, score, spin and sweep must all be unchanged.
        Assert.Equal(held, (Kart.transform.position, GameManager.score, spinner.localRotation, sweeper?.position));

        Kart.Play();
        Assert.True(Shown("pauseButton"));
        Assert.False(Shown("playButton"));
        Run(0.5f);
        Assert.True(Kart.transform.position.z > held.Item1.z);
    }

    // The distance test hurts while overlapping and stops when clear; one left behind is removed and replaced.
    [Fact]
    public void DistanceHitSinksTheVisualAndRetiresObstaclesLeftBehind()
    {
        // Four seconds without a tap leave the kart waiting while the generator fills the road.
        Run(4f);
        var obstacle = Obstacles().First(o => o.GetComponent<ObstacleHit>() != null);
        var particles = Find<ParticleSystem>("ImpactEffect");
        obstacle.transform.position = Visual.position;
        Run(0.05f);
        // 0.05 s of overlap must sink the visual to -0.2 and start the impact particles.
        Assert.Equal(-0.2f, Visual.localPosition.y, 4);
        Assert.True(particles.isPlaying);

        // Moving the obstacle ahead ends the overlap. A quarter of the earlier wait is enough to
        // stop the particles.
        obstacle.transform.position = new Vector3(0, 0, 5);
        Run(0.025f);
        Assert.False(particles.isPlaying);

        // z -11 is behind the kart, so the obstacle must be destroyed. The live count stays 61
        // because spawn number 62 takes its place.
        obstacle.transform.position = new Vector3(0, 0, -11);
        Run(0.1f);
        Assert.True(obstacle == null);
        Assert.Equal(61, Obstacles().Length);
        Assert.Contains(Obstacles(), o => o.name.EndsWith("62"));
    }

    // A trigger hurts on every frame of its stay and stops on exit; AutoDestroy removes what is left behind.
    [Fact]
    public void TriggerHitsAndAutoDestroy()
    {
        Run(4f);
        var trigger = Obstacles().First(o => o.GetComponent<ObstaclePhysiqueCollision>() != null);
        trigger.transform.position = Visual.position;
        Run(0.1f);
        // 0.1 s inside the trigger sinks the visual to -0.3, since every frame of the stay hurts.
        Assert.Equal(-0.3f, Visual.localPosition.y, 4);
        Assert.True(Find<ParticleSystem>("ImpactEffect").isPlaying);
        trigger.transform.position = new Vector3(0, 0, 5);
        Run(0.025f);
        Assert.False(Find<ParticleSystem>("ImpactEffect").isPlaying);

        var moving = Obstacles().First(o => o.GetComponent<AutoDestroy>() != null);
        // An obstacle with AutoDestroy placed behind the kart must be gone within 0.025 s.
        moving.transform.position = new Vector3(0, 0, -11);
        Run(0.025f);
        Assert.True(moving == null);
    }

    // The first death stops the kart, shows the interstitial, preloads the video and brings the overlay back.
    [Fact]
    public void DeathShowsTheInterstitialAndTheOverlay()
    {
        Program.Tap();
        string printed = Printed(RunToDeath);
        // The dead visual sinks below -4.4.
        Assert.True(Visual.localPosition.y < -4.4f);
        Assert.Contains("[ad] interstitial shown", printed);
        Assert.True(AdsManager.GetInstance().IsVideoReady());
        Assert.False(Shown("pauseButton") || Shown("CrayonTrail") || Shown("revivePanel"));
        Assert.True(Shown("tapToContinue"));
        float z = Kart.transform.position.z;
        Run(0.5f);
        // After death the kart holds its z even as time runs.
        Assert.Equal(z, Kart.transform.position.z);
    }

    [Fact]
    public void OddDeathsShowTheInterstitialAndEvenDeathsTheReviveOffer()
    {
        // One frame lets the ads manager be created before Death is called directly.
        Run(0.05f);
        var ads = AdsManager.GetInstance();
        // Death alternates: the first call shows the interstitial, the second shows the revive
        // panel and prints no ad line, and the third shows the interstitial again.
        Assert.Contains("[ad] interstitial shown", Printed(ads.Death));
        Assert.False(Shown("revivePanel"));
        Assert.DoesNotContain("[ad]", Printed(ads.Death));
        Assert.True(Shown("revivePanel"));
        Assert.Contains("[ad] interstitial shown", Printed(ads.Death));
    }

    // The video revives the kart in place; the next tap goes on with the same run.
    [Fact]
    public void RewardedVideoRevivesAndTheTapContinues()
    {
        Program.Tap();
        RunToDeath();
        // This tap after the first death reloads the scene. Because the ads manager survives the
        // reload, the next death counts as the second, even-numbered one, and brings up the revive
        // offer.
        Program.Tap();
        Run(0.05f);
        Program.Tap();
        RunToDeath();
        Assert.True(Shown("revivePanel"));
        var (z, score) = (Kart.transform.position.z, GameManager.score);

        // ShowVideo with no callback revives at once: the panel hides, the visual returns to y 0,
        // and the tap detector comes back.
        AdsManager.GetInstance().ShowVideo();
        Assert.False(Shown("revivePanel"));
        Assert.Equal(0f, Visual.localPosition.y);
        Assert.True(Shown("detectPreTap"));
        Run(0.05f);
        // The detector's handler is called directly, not through Program.Tap.
        Find<SIREN_detectPreTap_V1>("detectPreTap").TapToPlayOrContinue();
        Assert.True(Kart.alive);
        Assert.True(Shown("CrayonTrail"));
        Assert.Equal(0.15f, Find<TrailRenderer>("CrayonTrail").widthMultiplier, 4);
        Run(0.5f);
        // z and score both go beyond their values at death, so the run goes on instead of
        // restarting.
        Assert.True(Kart.transform.position.z > z);
        Assert.True(GameManager.score > score);
    }

    // A tap after a death reloads the scene; the persistent manager keeps the best and rebinds to the new UI.
    [Fact]
    public void TapAfterDeathRestartsWithTheBestKept()
    {
        Program.Tap();
        RunToDeath();
        int best = PlayerPrefs.GetInt("HighScore");
        Program.Tap();
        Run(0.1f);
        // After the reload exactly one object carries the Game Manager tag, and it is the
        // persistent one named gameManagerDDOL.
        Assert.Single(GameObject.FindGameObjectsWithTag("Game Manager"));
        Assert.Equal("gameManagerDDOL", GameManager.name);
        Assert.Equal(0f, Kart.transform.position.z);
        Assert.Equal("0", Label("scoreText"));
        Assert.Equal(best.ToString(), Label("highScoreText"));
        Assert.True(Shown("tapToPlay"));

        // ActivateTapGameObject switches detectPreTap off and on, and with it back on the next tap
        // starts the new run.
        GameManager.ActivateTapGameObject(false);
        Assert.False(Shown("detectPreTap"));
        GameManager.ActivateTapGameObject(true);
        Program.Tap();
        Run(0.5f);
        Assert.True(Kart.transform.position.z > 0);
        Assert.Equal(GameManager.score.ToString(), Label("scoreText"));
    }

    // One AdsManager, under the persistent GameManagers object, kept across a reload.
    [Fact]
    public void AdsManagerIsMadeOnceFromItsPrefab()
    {
        // One frame lets the manager be made from its prefab before GetInstance is called.
        Run(0.05f);
        var ads = AdsManager.GetInstance();
        Assert.Same(ads, AdsManager.GetInstance());
        Assert.Equal("GameManagers", ads.transform.parent.name);
        Program.Tap();
        RunToDeath();
        Program.Tap();
        Run(0.1f);
        Assert.Same(ads, AdsManager.GetInstance());
        // After a death and a reload, the same instance is still the only AdsManager.
        Assert.Single(Object.FindObjectsOfType<AdsManager>());
    }

    [Fact]
    public void AdsManagerIsNullWithoutItsPrefab()
    {
        // After the engine reset the prefab cannot be loaded, so GetInstance returns null and
        // prints the not-found message.
        Engine.Reset();
        Assert.Contains("Prefab for game manager AdsManager is not found", Printed(() => Assert.True(AdsManager.GetInstance() == null)));
    }

    // The interstitial and the video each need a load before they show; ShowVideo(callback) gets the outcome.
    [Fact]
    public void AdsShowOnlyOnceLoaded()
    {
        // The banner is printed during the first frames.
        Assert.Contains("[ad] banner shown", Printed(() => Run(0.05f)));
        var ads = AdsManager.GetInstance();
        // The interstitial loaded at start shows once. Showing it uses it up, so the second call
        // prints not ready.
        Assert.Contains("[ad] interstitial shown", Printed(ads.ShowInterstitial));
        Assert.Contains("Interstitial is not ready yet", Printed(ads.ShowInterstitial));
        // A request followed by DestroyInterstitial leaves nothing loaded to show.
        ads.RequestInterstitial();
        ads.DestroyInterstitial();
        Assert.Contains("Interstitial is not ready yet", Printed(ads.ShowInterstitial));

        // The video starts unloaded. Only after RequestRewardBasedVideo is it ready, and showing
        // it passes true to the callback.
        Assert.False(ads.IsVideoReady());
        Assert.Contains("not ready yet", Printed(ads.ShowVideo));
        ads.RequestRewardBasedVideo();
        Assert.True(ads.IsVideoReady());
        bool? rewarded = null;
        ads.ShowVideo(outcome => rewarded = outcome);
        Assert.True(rewarded);
    }

    // The difficulty goes up every 50 spawns, spawn 50 raising it to 2, each sequence with its own weights.
    [Fact]
    public void DifficultySequencesShiftWeightToBigObstacles()
    {
        var generator = Find<ObstaclesGenerator>("ObstaclesGenerator");
        var kinds = new System.Collections.Generic.Dictionary<int, string>();
        while (kinds.Count < 400)
        {
            foreach (var o in Obstacles())
            {
                // The key is the spawn number taken from the name's digits. The value is the kind,
                // which is the second word with its digits trimmed, so "Obstacle Big37" becomes
                // "Big".
                kinds[int.Parse(new string(o.name.Where(char.IsDigit).ToArray()))] = o.name.Split(' ')[1].TrimEnd("0123456789".ToCharArray());
                // Each obstacle is moved 1000 units behind, and any Move inside it gets the same
                // start z. Every one is then left behind and replaced, so spawning never reaches
                // the cap of 61.
                o.transform.position = new Vector3(0, 0, -1000);
                o.GetComponentInChildren<Move>()?.SetStartZPosition(-1000);
            }
            // This is checked before the frame runs: 49 spawns give 49 / 50 + 1 = 1, and 50 spawns
            // give 2.
            if (kinds.Count == 49 || kinds.Count == 50)
                Assert.Equal(kinds.Count / 50 + 1, generator.GetGamePlaySequence());
            Engine.Frame(Program.FrameTime);
        }
        // After 400 spawns the sequence has stopped at 4.
        Assert.Equal(4, generator.GetGamePlaySequence());

        // Gives the share of spawns numbered from "from" up to but not including "to" that are of
        // the given kind. The ranges are wide to allow for random picks.
        double Share(int from, int to, string kind) => kinds.Where(k => k.Key >= from && k.Key < to).Count(k => k.Value == kind) / (double)(to - from);
        Assert.InRange(Share(1, 50, "Mini"), 0.55, 0.85);
        Assert.InRange(Share(50, 100, "Normal"), 0.25, 0.55);
        Assert.InRange(Share(100, 150, "Big"), 0.25, 0.55);
        Assert.InRange(Share(150, 400, "Big"), 0.4, 0.6);
        Assert.InRange(Share(150, 400, "Moving"), 0.12, 0.28);
    }
}
