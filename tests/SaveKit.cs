using System;
using System.IO;
using System.Text;
using GooglePlayGames;
using JsonCore;
using UnityEngine;

// Builders for the SaveJobs tests: a data folder, the start as the host does it, save texts made by the game's own code.
public static class SaveKit
{
    public const float dt = 1f / 30f;

    public static string NewDataFolder()
    {
        return Path.Combine(Path.GetTempPath(), "savejobs-" + Guid.NewGuid().ToString("N"));
    }

    // The boot object in the given folder, then a few frames; the time server is down (nothing listens on port 1).
    public static void Start(string folder)
    {
        TimeManager.timeServer = "http://127.0.0.1:1/";
        Boot.Build(folder);
        Engine.Run(3, dt);
    }

    // The save text the game would store for the booted player with these coins at this date.
    public static string SaveText(int coins, DateTime date)
    {
        Core.pis.coins = new SafeInt(coins);
        GameState state = new GameState();
        state.date = date.ToString();
        JsonController json = PlayerInformationStatic.GetJsonController();
        json.Save(state);
        return json.GetPlayerPrefs();
    }

    // A fresh folder holding what a device holds before a start: a local save, the cloud copy, a second cloud copy (a conflict).
    public static string Device(string local, string cloud, string conflict = null)
    {
        string folder = NewDataFolder();
        Engine.Reset();
        Engine.DataFolder = folder;
        if (local != null)
        {
            PlayerPrefs.SetString(PlayerInformationStatic.key, local);
            PlayerPrefs.Save();
        }
        if (cloud != null)
        {
            Directory.CreateDirectory(Path.Combine(folder, "cloud"));
            File.WriteAllBytes(CloudPath(folder), Encoding.ASCII.GetBytes(cloud));
        }
        if (conflict != null)
        {
            PlayGamesPlatform.WriteConflictingCopy(PlayerInformationStatic.key, Encoding.ASCII.GetBytes(conflict));
        }
        return folder;
    }

    static string CloudPath(string folder)
    {
        return Path.Combine(folder, "cloud", PlayerInformationStatic.key + ".bin");
    }

    public static GameState CloudCopy(string folder)
    {
        byte[] data = File.ReadAllBytes(CloudPath(folder));
        return PlayerInformationStatic.GetJsonController().DataToGameState(data);
    }
}
