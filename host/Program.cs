// The start: the Unity player's part at launch, no more. Sets the data folder, builds the boot object,
// drives the frame loop (the log on standard output) and prints the scene it ended in.
// Usage: Host <frames> [--data <folder>] [--time-server <url>]
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : 100;
        string dataFolder = "data";
        TimeManager.timeServer = "http://127.0.0.1:8080";
        for (int i = 1; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data")
            {
                dataFolder = args[i + 1];
            }
            else if (args[i] == "--time-server")
            {
                TimeManager.timeServer = args[i + 1];
            }
        }
        Boot.Build(Path.GetFullPath(dataFolder));
        Engine.Run(frames, 1f / 30f);
        Engine.Quit();
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
    }
}
