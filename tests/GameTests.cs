/*
 * xUnit tests that rebuild SampleScene for each test and drive Engine.Step at 60 frames a second,
 * reading results through the objects SampleScene exposes. Engine.Load does not reset the clock,
 * so Time.time runs on from earlier tests, and checks compare differences of time.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SampleScene;

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so each test starts from a freshly built scene. Load
    /// also clears coroutines and contacts, but not the clock or Engine.Quit.
    /// </summary>
    public GameTests()
    {
        Engine.Scenes["SampleScene"] = Build;
        Engine.Load("SampleScene");
    }

    static Player Player => SampleScene.Player;
    static Transform Body => Player.transform;
    static readonly Vector3 Rest = new(0, 0, -10);

    static void Run(float seconds) => Until(() => false, seconds);

    static bool Until(Func<bool> done, float seconds)
    {
        // Steps at most round(seconds × 60) frames, for example 12 for 0.2 s, checking done before
        // each step, and reports done after the last.
        for (int i = 0; i < Math.Round(seconds * 60) && !done(); i++) Engine.Step(1 / 60f);
        return done();
    }

    static string Text(GameObject o) => o.GetComponent<Text>().text;

    // The text half a second into each of the next seconds.
    static string Texts(GameObject o, int seconds) => string.Concat(Enumerable.Range(0, seconds).Select(i => { Run(i == 0 ? 0.5f : 1); return Text(o); }));

    /// <summary>
    /// The destroyed prefab is not in Engine.Objects, so only fired rockets are counted.
    /// </summary>
    static GameObject[] Rockets() => Engine.Objects.Where(o => o.GetComponent<Rocket>() != null).ToArray();

    static Transform NextRocket()
    {
        var before = Rockets();
        // Until fails the test if no new rocket appears within 9 s, and Single fails if two appear
        // in the same frame.
        Assert.True(Until(() => Rockets().Except(before).Any(), 9));
        return Rockets().Except(before).Single().transform;
    }

    // A rocket meets the player up the planet, then one meets it at x <= -47.5.
    static void HitPlayer()
    {
        Transform high = NextRocket(), low = NextRocket();
        Body.position = new(-39, 27);
        high.position = new(high.position.x, 27);
        low.position = new(low.position.x, -3);
        Until(() => high.position.x > -30, 10);
        Assert.True(BOOL.activeSelf);
        Body.position = new(-47.4f, -3);
        Assert.True(Until(() => !BOOL.activeSelf, 5));
    }

    [Fact]
    public void RoundStart()
    {
        Assert.Equal("54321Go", Texts(GTimer, 6));
        Assert.StartsWith("Score: 0.", Text(FinalText));
        Assert.Empty(Rockets());
        Assert.True(Until(() => Rockets().Any(), 3));
    }

    [Fact]
    public void Firing()
    {
        var rocket = NextRocket();
        float firedAt = Time.time;
        Assert.Equal(new Vector3(-112.5f, rocket.position.y), rocket.position);
        Assert.InRange(rocket.position.y, -30, 30);
        Assert.Equal(-90, rocket.eulerAngles.z);
        Assert.NotEqual(Rest, Camera.position);
        NextRocket();
        Assert.InRange(Time.time - firedAt, 2, 3.05f);
    }

    [Fact]
    public void RocketFlight()
    {
        var rocket = NextRocket();
        Run(0.2f);
        Assert.Equal(-112.5f, rocket.position.x);
        Run(1);
        Assert.InRange(rocket.position.x, -103.5f, -101.5f);
        float last = 0;
        // last is updated only while the rocket is still listed. After its removal, last holds the
        // x of its final frame, which must lie between -10 and -9.
        Assert.True(Until(() => !Engine.Objects.Contains(rocket.gameObject) || (last = rocket.position.x) > 0, 12));
        Assert.InRange(last, -10, -9);
    }

    [Fact]
    public void Hit()
    {
        var log = new StringWriter();
        // Debug.Log writes to Console, so redirecting Console captures what the game logged during
        // the hit.
        Console.SetOut(log);
        HitPlayer();
        Assert.Equal("wORKING", log.ToString().Trim());
        Assert.True(FinalText.activeSelf && RespawnText.activeSelf);
        Assert.False(GameManager.activeSelf || GTimer.activeSelf || Left.activeSelf || Right.activeSelf);
        var score = Text(FinalText);
        Run(4);
        Assert.Equal(score, Text(FinalText));
    }

    [Fact]
    public void Score()
    {
        // Parses "Score: N Seconds" with up to two decimals; a text that doesn't match makes
        // float.Parse throw.
        float Shown() => float.Parse(Regex.Match(Text(FinalText), @"^Score: (\d+(\.\d\d?)?) Seconds$").Groups[1].Value);
        Run(5.5f);
        float start = Shown();
        Run(5);
        Assert.InRange(Shown() - start, 4.98f, 5.02f);
    }

    [Fact]
    public void Restart()
    {
        HitPlayer();
        Assert.Equal("87654321", Texts(RespawnText, 8));
        Run(1);
        Assert.True(BOOL.activeSelf);
        Assert.Equal("5", Text(GTimer));
    }

    [Fact]
    public void Hop()
    {
        void Click(string button, float rise, bool flip)
        {
            Run(1.5f);
            var at = Body.position;
            Type(button);
            Assert.InRange(Body.position.y - at.y, rise - 0.2f, rise + 0.2f);
            Assert.Equal(flip, Player.spriteRenderer.flipX);
            Assert.True(Player.Dust.isPlaying);
            Assert.NotEqual(Rest, Camera.position);
        }
        Click("right", 4, true);
        Click("left", -4, false);
        Body.position = new(-30, -37);
        Click("right", 0, true);
    }

    [Fact]
    public void GravityAndLanding()
    {
        Body.position = new(-60, -3);
        Run(0.1f);
        // After 0.1 s, gravity must equal the vector from the player to the planet's centre at the
        // origin.
        Assert.Equal(new Vector2(-Body.position.x, -Body.position.y), Physics2D.gravity);
        Assert.False(Player.Dust.isPlaying);
        Assert.True(Until(() => Player.Dust.isPlaying, 2));
        // The planet's radius of 45 plus the player's 2.5 gives 47.5 from the centre when resting.
        Assert.InRange(Body.position.magnitude, 47.4f, 47.6f);
        Assert.NotEqual(Rest, Camera.position);
        Run(1.5f);
        Assert.False(Player.Dust.isPlaying);
    }

    [Fact]
    public void Facing()
    {
        double FacingAt(float y)
        {
            Body.position = new(-39, y);
            Run(0.2f);
            return Math.IEEERemainder(Body.eulerAngles.z, 360);
        }
        // atan(27/39) is about 34.7 degrees, which lies inside each range.
        Assert.InRange(FacingAt(27), -36, -34);
        Assert.InRange(FacingAt(-27), 34, 36);
    }

    [Fact]
    public void LightTurns()
    {
        float start = Light.eulerAngles.z;
        Run(2);
        // 30 degrees in 2 s is 15 degrees a second, with a tolerance of ±0.3.
        Assert.InRange(Light.eulerAngles.z - start, 29.7f, 30.3f);
    }

    [Fact]
    public void Shake()
    {
        Type("right");
        Run(0.1f);
        Type("left");
        // Until returning false means that in no frame of the 0.3 s did the camera move more than
        // 0.6 from rest on x or y, or leave z = -10.
        Assert.False(Until(() => Math.Abs(Camera.position.x) > 0.6f || Math.Abs(Camera.position.y) > 0.6f || Camera.position.z != -10, 0.3f));
        Run(2);
        Assert.Equal(Rest, Camera.position);
    }

    [Fact]
    public void Escape()
    {
        Assert.False(Engine.Quit);
        // The key counts as pressed only for the next step, after which Engine.Quit must be set.
        Type("escape");
        Run(1 / 60f);
        Assert.True(Engine.Quit);
    }
}
