/*
 * Drives the example game from xunit tests: each Play resets the engine and the static game count,
 * points persistent data at its own temporary folder, optionally seeds a save, builds the scene
 * and runs one frame. Helpers then move time forward in steps of Scene.Frame and find panels and
 * texts by name. Capture and Captured swap the console so printed lines can be checked. Dispose
 * restores the console, clears the engine and deletes the folder, and parallel test runs are off
 * because all of this is shared static state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh scene of the example with its own save folder, and a player's clicks.
public sealed class Play : IDisposable
{
    public readonly Scene scene;
    public readonly string folder = Directory.CreateTempSubdirectory().FullName;
    readonly TextWriter console = Console.Out;
    StringWriter output;

    public Play(string save = null)
    {
        // gameCount is static, so without this reset it would carry over from an earlier Play.
        Engine.Clear();
        characterController.gameCount = 0;
        Application.persistentDataPath = folder;
        // Written before Scene.Build so the built scene already reads this save rather than the
        // bundled file.
        if (save != null)
            File.WriteAllText(SaveFile, save);
        scene = Scene.Build();
        Engine.RunFrame(Scene.Frame);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Clear();
        Directory.Delete(folder, true);
    }

    public string SaveFile
    {
        get { return Path.Combine(folder, "dataFile.txt"); }
    }

    public characterController Player
    {
        get { return scene.player; }
    }

    // The bundled level file with other values.
    public static string Save(string from, string to)
    {
        return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "dataFile.txt")).Replace(from, to);
    }

    public static GameObject Find(GameObject root, string name)
    {
        return root.transform.GetComponentsInChildren<Transform>().First(t => t.name == name).gameObject;
    }

    public GameObject Panel(string name)
    {
        return scene.panels.First(p => p.name == name);
    }

    public string Text(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().First(t => t.name == name).text;
    }

    public void Wait(float seconds)
    {
        scene.Wait(seconds);
    }

    // Also ends when time stands still.
    public bool WaitFor(Func<bool> done, float seconds)
    {
        // Stops at the first of three: done is true, the seconds are used up, or timeScale is 0. A
        // stop of time counts as success on return, so callers' asserts still pass after the round
        // ends.
        for (float t = 0; t < seconds && !done() && Time.timeScale > 0; t += Scene.Frame)
            Engine.RunFrame(Scene.Frame);
        return done() || Time.timeScale == 0;
    }

    public void Start(int level)
    {
        Assert.Null(scene.Click("loadLevel", level));
    }

    public void Capture()
    {
        // Captured reads this writer, so Capture must be called first.
        Console.SetOut(output = new StringWriter());
    }

    public string Captured()
    {
        Console.SetOut(console);
        return output.ToString();
    }

    public void WalkTo(int lane)
    {
        float x = Scene.LaneX(lane);
        bool left = Player.transform.position.x < x;
        if (left)
            Player.moveLeft();
        else
            Player.moveRight();
        // Arriving within 0.2 units of the lane's x counts as there; the walk is given up to 10 s.
        WaitFor(() => Math.Abs(Player.transform.position.x - x) < 0.2f, 10);
        if (left)
            Player.stopMoveLeft();
        else
            Player.stopMoveRight();
        // Runs one more frame after the stop call before the caller acts again.
        Wait(Scene.Frame);
    }

    // The lane whose first box waits at its end, nearest the player; 0 while none.
    public int WaitingLane()
    {
        // Lane k maps to queue.lanes[k - 1]; when no lane qualifies, FirstOrDefault yields 0.
        return Enumerable.Range(1, 8).Where(k => scene.queue.lanes[k - 1].Count > 0 && Waits(scene.queue.lanes[k - 1].Peek()))
            .OrderBy(k => Math.Abs(Scene.LaneX(k) - Player.transform.position.x)).FirstOrDefault();
    }

    static bool Waits(GameObject box)
    {
        // A box counts as waiting when its z is below 49.5 and its step is 0.
        return box.transform.position.z < 49.5f && box.GetComponent<boxMovement>().step == 0;
    }

    public int Pick()
    {
        Assert.True(WaitFor(() => WaitingLane() > 0, 60));
        int lane = WaitingLane();
        WalkTo(lane);
        Assert.True(WaitFor(() => Player.currentPallet && Player.currentPallet.name == "Pallet" + lane, 10));
        // Time stood still during the waits, so no pick is tried.
        if (Time.timeScale == 0)
            return 0;
        Player.pickBox();
        Wait(0.2f);
        // A held box whose name starts with "Bin" counts as lane 9; otherwise its name after the
        // first three characters is parsed, so "Box4" gives 4.
        return Player.holdedBox.name.StartsWith("Bin") ? 9 : int.Parse(Player.holdedBox.name.Substring(3));
    }

    // Picks the nearest waiting box and drops it on its pallet once that pallet takes it; 0 when
    // time stood still first.
    public int Deliver()
    {
        Assert.False(Panel("GameOverPanel").activeSelf);
        int lane = Pick();
        if (lane == 0)
            return 0;
        WalkTo(lane);
        Assert.True(WaitFor(() =>
        {
            // dropBox is tried again on each frame until the box leaves the player's hands, for up
            // to 20 s.
            Player.dropBox();
            return !Player.holdingBox;
        }, 20));
        return lane;
    }
}
