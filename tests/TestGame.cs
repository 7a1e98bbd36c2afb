using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays its own game through the host, on its own data folder.
/// </summary>
public static class TestGame
{
    public static string NewDataDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Starts the game on a new data folder whose saved prefs are set first by `save`.</summary>
    public static string Start(Action save = null)
    {
        string dir = NewDataDir();
        if (save != null)
        {
            Engine.Reset(dir);
            save();
            PlayerPrefs.Save();
        }
        GameHost.Start(dir);
        return dir;
    }

    public static string Run(params string[] commands)
    {
        string output = "";
        foreach (string command in commands)
        {
            output += GameHost.Execute(command) + "\n";
        }
        return output;
    }
}
