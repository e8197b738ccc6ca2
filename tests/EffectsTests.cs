/*
 * Checks the scripted visual effects frame by frame. Each test either opens the runner scene or
 * builds one effect with Make, then steps the engine and asserts on scale, alpha, position,
 * rotation or trail width. Sample advances one Program.FrameTime before each reading, so its lists
 * hold the value after every frame and never the starting value. Run, Find, Visual and RunnerScene
 * come from the World base class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : World
{
    // An effect that the runner's scene does not hold, made as a scene makes it: wired before it wakes.
    static T Make<T>(Action<T> wire) where T : MonoBehaviour, new()
    {
        T effect = null;
        // The component is caught in effect inside the callback, so the same instance that wire
        // received can be returned once Build is done.
        Engine.Build(() => wire(effect = new GameObject(typeof(T).Name).AddComponent<T>()));
        return effect;
    }

    /// <summary>
    /// Each reading follows one frame, so with 20 frames the list holds 20 values and the value
    /// before the first frame is left out.
    /// </summary>
    static List<float> Sample(int frames, Func<float> read)
    {
        var values = new List<float>();
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(Program.FrameTime);
            values.Add(read());
        }
        return values;
    }

    [Fact]
    public void CollisionRingPulsesOnceThenStops()
    {
        var ring = Make<C1P10_collisionRingFlashEffect>(r => r._transform = r.transform);
        ring.CollisionFlash();
        // This is checked right after CollisionFlash and before any frame, so the call itself sets
        // the scale to 0.09.
        Assert.Equal(0.09f, ring.transform.localScale.x);
        var scales = Sample(20, () => ring.transform.localScale.x);
        // Within 20 frames the scale must peak at 0.2 and come back to 0.09, which is one whole
        // pulse.
        Assert.Equal(0.2f, scales.Max(), 4);
        Assert.Equal(0.09f, scales.Last(), 4);

        // Once the pulse is over, a scale set from outside must stay as it is for 0.1 s, which
        // shows the ring no longer drives the scale.
        ring.transform.localScale = Vector3.one;
        Run(0.1f);
        Assert.Equal(1f, ring.transform.localScale.x);
    }

    [Fact]
    public void DeathRingGrowsAndFadesOutInHalfASecond()
    {
        var ring = Make<C1P10_deathRingEffect>(r => (r._transform, r.sprRend) = (r.transform, r.gameObject.AddComponent<SpriteRenderer>()));
        Run(0.25f);
        // At 0.25 s the alpha is 0.5 and at 0.5 s it is 0. That is a fade from 1 to 0 over half a
        // second, and the scale is still short of 2 at that point.
        Assert.Equal(0.5f, ring.sprRend.color.a, 3);
        Run(0.25f);
        Assert.Equal(0f, ring.sprRend.color.a);
        Assert.InRange(ring.transform.localScale.x, 1.5f, 1.9f);
        Run(0.5f);
        Assert.Equal(Vector3.one * 2, ring.transform.localScale);
    }

    [Fact]
    public void TapToPlayTextFlashesBetweenHalfAndFullAlpha()
    {
        RunnerScene.Open();
        // 200 frames are sampled, so a full flash cycle is expected to fit inside them.
        var alphas = Sample(200, () => Find<Text>("tapToPlay").color.a);
        Assert.Equal(0.5f, alphas.Min(), 2);
        // The expected peak of 1.2 is above full alpha, so the asserted range is 0.5 to 1.2.
        Assert.Equal(1.2f, alphas.Max(), 2);
    }

    [Fact]
    public void TutorialFingerSlidesAt256PerSecondBetweenRandomTargets()
    {
        RunnerScene.Open();
        var xs = Sample(800, () => GameObject.Find("finger").transform.localPosition.x);
        // The absolute change between each pair of neighbouring frames is the distance the finger
        // slid in one frame.
        var steps = xs.Zip(xs.Skip(1), (a, b) => Math.Abs(b - a)).ToList();
        // The largest step must equal 256 times the frame time, so the finger never moves faster
        // than 256 units a second.
        Assert.Equal(256 * Program.FrameTime, steps.Max(), 3);
        Assert.All(xs, x => Assert.InRange(x, -528, 528));
        // The finger must pass both -100 and 100 within 800 frames, which shows it picks targets
        // on both sides.
        Assert.True(xs.Min() < -100 && xs.Max() > 100);
    }

    [Fact]
    public void TextFlashGrowsFadesAndTurnsItselfOff()
    {
        var flash = Make<SIREN_textFlashAnimation_V1>(f => f.flashText = f.gameObject.AddComponent<Text>());
        var text = flash.flashText;
        Assert.Equal((0, 1f), (text.fontSize, text.color.a));
        // A font size is kept only while the alpha is below 1. Other frames record 999, so the
        // minimum only covers the fading frames, and a minimum above 192 means the fade starts
        // only after the text has grown past 192.
        var fadingSizes = Sample(200, () => text.color.a < 1 ? text.fontSize : 999);
        Assert.True(fadingSizes.Min() > 192);
        Assert.False(flash.gameObject.activeSelf);
        Assert.True(text.color.a <= 0.05f);

        // Turning the object back on must reset the size to 0 and the alpha to 1, ready for the
        // next flash.
        flash.gameObject.SetActive(true);
        Assert.Equal((0, 1f), (text.fontSize, text.color.a));
    }

    [Fact]
    public void RotateSpins200DegreesPerSecondAboutTheFirstChosenAxis()
    {
        RunnerScene.Open();
        var spinner = UnityEngine.Object.FindObjectOfType<Rotate>();
        spinner.isForwardRotate = true;
        // Running 0.1 s first lets the spinner pick its axis, and y is read only after that.
        Run(0.1f);
        float y = spinner.transform.localRotation.eulerAngles.y;
        Run(0.25f);
        // 200 degrees a second for 0.25 s gives 50 degrees. eulerAngles reports 0 to 360, hence
        // the % 360: y of 340 becomes 30.
        Assert.Equal((y + 50) % 360, spinner.transform.localRotation.eulerAngles.y, 2);
        Assert.Equal(0f, spinner.transform.localRotation.eulerAngles.z, 2);
    }

    [Fact]
    public void MoveSweepsAlongItsRightAxisAtTheSpawnersZ()
    {
        RunnerScene.Open();
        Run(1f);
        var bar = UnityEngine.Object.FindObjectOfType<Move>();
        // Positions are recorded after each of 80 frames, and the sweep must reach both ends in
        // that time.
        var positions = Enumerable.Range(0, 80).Select(_ => { Engine.Frame(Program.FrameTime); return bar.transform.position; }).ToList();
        Assert.Equal(-2.7f, positions.Min(p => p.x), 3);
        Assert.Equal(2.7f, positions.Max(p => p.x), 3);
        Assert.All(positions, p => Assert.Equal(bar.zPosition, p.z));
    }

    [Fact]
    public void TrailWidthFollowsTheKartsDepthAndHoldsAtItsWidest()
    {
        RunnerScene.Open();
        var trail = Find<TrailRenderer>("CrayonTrail");
        // The visual's depth is set, one frame runs, and then the width is read, so the trail
        // reacts within a single frame.
        float WidthAt(float y)
        {
            Visual.localPosition = new Vector3(0, y, 0);
            Engine.Frame(Program.FrameTime);
            return trail.widthMultiplier;
        }
        Assert.Equal(0.15f, WidthAt(0f), 4);
        Assert.Equal(0.35f, WidthAt(-0.35f), 4);
        // Depth 0 gives width 0.15, -0.35 gives 0.35, and -1 gives 0.55.
        Assert.Equal(0.55f, WidthAt(-1f), 4);
        // Going back to depth 0 keeps 0.55, so the width holds its widest value until InitParam
        // resets it.
        Assert.Equal(0.55f, WidthAt(0f), 4);
        trail.GetComponent<Trail>().InitParam();
        Assert.Equal(0.15f, WidthAt(0f), 4);
        Assert.Equal(0.1f, trail.transform.position.y, 4);
    }
}
