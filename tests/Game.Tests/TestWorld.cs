using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test on a fresh engine and data folder; boots the game as host/ does.</summary>
public static class TestWorld
{
    public static string Fresh()
    {
        Engine.Reset();
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Engine.SetDataPath(dir);
        return dir;
    }

    public static void Boot()
    {
        Application.LoadLevel("ApplicationManager");
        Engine.Run(1f);
    }
}
