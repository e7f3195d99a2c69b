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

    /// <summary>
    /// A full pull straight down, then a tap as soon as the bird is in front of a plank above the one it
    /// left. Returns whether it attached.
    /// </summary>
    public static bool Climb()
    {
        Woodpecker bird = Game.player;
        float start = bird.transform.position.y;
        Run("down 540 900", "move 540 450", "up", "wait 0");
        for (int frame = 0; frame < 600 && !bird.Attached; frame++)
        {
            Engine.Frame();
            RaycastHit hit;
            if (bird.transform.position.y > start + 4f && Game.listenForInput
                && Physics.Raycast(bird.transform.position + Vector3.back * 2f, Vector3.forward, out hit, 100f))
            {
                Run("down 540 900", "up");
            }
        }
        return bird.Attached;
    }
}
