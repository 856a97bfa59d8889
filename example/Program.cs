/*
 * Registers and loads SampleScene, then steps it 60 times a simulated second until Engine.Quit is
 * set. A background console thread hands trimmed lines through a concurrent queue, and the loop
 * drains them into SampleScene.Type before each step.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// Runs SampleScene in real time until Application.Quit(), taking typed lines, printing each second.
Engine.Scenes["SampleScene"] = SampleScene.Build;
Engine.Load("SampleScene");
var typed = new ConcurrentQueue<string>();
new Thread(() => { for (string line; (line = Console.ReadLine()) != null;) typed.Enqueue(line.Trim()); }) { IsBackground = true }.Start();
var clock = Stopwatch.StartNew();
for (int frame = 1; !Engine.Quit; frame++)
{
    while (typed.TryDequeue(out var line)) SampleScene.Type(line);
    Engine.Step(1 / 60f);
    if (frame % 60 == 0) Console.WriteLine(Screen());
    // Sleeps until frame n is due at n*1000/60 ms, for example 1000 ms at frame 60. When the loop
    // runs behind, Math.Max makes the wait 0, so frames run back to back.
    Thread.Sleep((int)Math.Max(0, frame * 1000 / 60 - clock.ElapsedMilliseconds));
}

string Screen()
{
    var line = $"{Time.time:0}s";
    foreach (var o in Engine.Objects.Where(o => o.activeSelf))
    {
        if (o.GetComponent<Text>() is Text text) line += $" | {o.name}: {text.text}";
        if (o.GetComponent<Rocket>() != null) line += " | rocket " + At(o.transform);
    }
    var player = SampleScene.Player;
    return line + $" | player {At(player.transform)} angle {Math.IEEERemainder(player.transform.eulerAngles.z, 360):0}"
        + $" flip {player.spriteRenderer.flipX} dust {player.Dust.isPlaying} | camera {At(SampleScene.Camera)}"
        + $" | light {SampleScene.Light.eulerAngles.z:0}";
}

static string At(Transform t) => $"({t.position.x:0.00}, {t.position.y:0.00})";
