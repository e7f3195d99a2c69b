using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's player in a fresh data folder and drives it with the player's commands.
/// The game keeps static state, so tests run one at a time.
/// </summary>
public static class Play
{
    public static string DataPath;

    public static GameManager Game { get { return GameManager.Instance; } }

    /// <summary>A first launch: the policy shows.</summary>
    public static void Start(int seed = 1)
    {
        DataPath = Path.Combine(Path.GetTempPath(), "woodpecker-tests", Guid.NewGuid().ToString("N"));
        Relaunch(seed);
    }

    /// <summary>Starts the player again on the same data, as a second launch does.</summary>
    public static void Relaunch(int seed = 1)
    {
        Scenes.Start(DataPath, seed);
        Engine.Run(1f);
    }

    /// <summary>A first launch through consent to the main menu (the logo hold reloads Main after 4 s).</summary>
    public static void ToMenu(int seed = 1)
    {
        Start(seed);
        Run("click Agree", "wait 5");
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines) Commands.Run(line);
    }

    /// <summary>A full pull straight down from the plank, then a tap after the given seconds of flight.</summary>
    public static void Jump(float tapAfter)
    {
        Run("down 540 900", "move 540 450", "up", "wait " + tapAfter, "down 540 900", "up");
    }
}
