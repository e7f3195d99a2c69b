using System;
using System.IO;

/// <summary>
/// Starts the game as a player would: `dotnet run --project example [data folder]`, then commands
/// on standard input (see Commands). The save, consent and cloud copy live in the data folder.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "woodpecker");
        Scenes.Start(dataPath, Environment.TickCount);
        UnityEngine.Engine.Run(5f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Commands.Run(line)) return;
        }
        Commands.Run("quit");
    }
}
