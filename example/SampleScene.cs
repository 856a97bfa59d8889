/*
 * Creates every object of the scene in code and wires the fields the game's components read. The
 * objects the host and tests reach are kept in static fields. Engine.Load empties Engine.Objects
 * before calling Build, so each build starts from an empty scene. Type turns a typed line into a
 * button call or a key press.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Builds SampleScene from the game's classes as Unity loads it, keeping what the host and tests reach.
public static class SampleScene
{
    public static Player Player;
    public static Transform Camera, Light;
    public static GameObject BOOL, GTimer, FinalText, RespawnText, GameManager, Left, Right;

    /// <summary>
    /// Each GameObject adds itself to Engine.Objects when made, so every object made here is in the
    /// scene until it is destroyed.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    public static void Build()
    {
        var planet = Add<CircleCollider2D>("Planet");
        planet.radius = 45;
        // Layer 8 is the layer selected by the player's groundLayer mask, set below: 1 << 8 is
        // 256.
        planet.gameObject.layer = 8;

        // Resting on the planet just below its equator.
        Player = Add<Player>("Player");
        var body = Player.gameObject;
        // The distance from the centre is about 47.5, which is the planet's 45 plus the player's
        // 2.5, so the two circles just touch.
        body.transform.position = new(-47.4f, -3);
        body.AddComponent<CircleCollider2D>().radius = 2.5f;
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Animator>();
        Player.spriteRenderer = body.AddComponent<SpriteRenderer>();
        Player.Dust = Add<ParticleSystem>("Dust");
        Player.playerRotation = Add<PlayerRot>("PlayerRot");
        Player.playerRotation.target = Player.transform;
        // groundLayer is a private instance field, so it is set by reflection. If the field is
        // renamed in Player, GetField returns null and this line throws.
        typeof(Player).GetField("groundLayer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Player, (LayerMask)(1 << 8));
        Player.cameraShake = Add<CameraShake>("Main Camera");
        Camera = Player.cameraShake.transform;
        Camera.position = new(0, 0, -10);
        Light = Add<LightRot>("Light").transform;

        // The tag lets code find this object with FindGameObjectWithTag, which in this engine
        // finds it only while it is active.
        BOOL = new GameObject("BOOL") { tag = "BOOL" };
        GTimer = Add<Text>("GTimer").gameObject;
        FinalText = Add<Text>("FinalText").gameObject;
        FinalText.SetActive(false);
        var respawn = Add<STimer>("RespawnText");
        respawn.SSTimer = respawn.gameObject.AddComponent<Text>();
        // OB and RespawnText name the same object, which carries both the STimer and its Text.
        RespawnText = respawn.OB = respawn.gameObject;
        RespawnText.SetActive(false);
        Left = new GameObject("left");
        Right = new GameObject("right");

        var timer = Add<CountDownTimer>("Timer");
        timer.BOol = BOOL;
        timer.FinalText = FinalText;
        timer.finalText = FinalText.GetComponent<Text>();
        timer.GTimer = GTimer;
        timer.RespawnText = RespawnText;
        timer.left = Left;
        timer.right = Right;

        // The rocket prefab, out of the scene so that nothing of it runs.
        var rocket = Add<Rocket>("Rocket");
        rocket.rocket = rocket.transform;
        rocket.obje = rocket.gameObject;
        var collider = rocket.gameObject.AddComponent<CircleCollider2D>();
        collider.radius = 1;
        collider.isTrigger = true;
        // Destroy only drops the object from Engine.Objects, so it gets no messages or physics.
        // Its fields stay set, and it serves as the template handed to EnemyPref below.
        Object.Destroy(rocket.gameObject);

        var enemy = Add<Enemy>("GameManager");
        // One object serves as both the timer's GameManager and the static handle.
        GameManager = timer.GameManager = enemy.gameObject;
        enemy.EnemyPref = rocket.gameObject;
        enemy.cameraShake = Player.cameraShake;
        enemy.ScoreText = GTimer.GetComponent<Text>();
        enemy.TimerCount = timer;
    }

    // A typed line: left or right clicks that button while it shows; escape presses Escape.
    public static void Type(string line)
    {
        // A line naming a hidden button is ignored, just as a hidden button can't be clicked.
        if (line == "left" && Left.activeSelf) Player.LEFT();
        if (line == "right" && Right.activeSelf) Player.RIGHT();
        // Engine.Step clears Input.down after its Update pass, so the key counts as pressed for
        // just the next frame.
        if (line == "escape") Input.down = KeyCode.Escape;
    }
}
