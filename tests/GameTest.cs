/*
 * Base fixture for the game tests. Each instance points PlayerPrefs at its own temporary file,
 * captures engine log lines and loads scene 0 before the test body runs. Tests drive the game with
 * script lines, which are passed one by one to Commands.Execute. They look objects up by hierarchy
 * path and end with NoErrors, which fails on any logged exception or error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly List<string> Log = new List<string>();
    readonly string prefs = Path.GetTempFileName();

    protected GameTest()
    {
        // Engine.Log is static and the environment variable is process-wide, which is why parallel
        // test runs are disabled for the assembly.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Engine.Log = Log.Add;
        Start();
    }

    protected void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Step();
    }

    protected void Restart()
    {
        PlayerPrefs.Save();
        Start();
        Play();
    }

    protected void Play()
    {
        Do("send Canvas/MainMenu/Play Click", "wait 4");
    }

    protected void PlayAfterTutorial(bool closeQuest = true)
    {
        UserPrefs.IsTutorialFinished = true;
        UserPrefs.Save();
        Play();
        if (closeQuest)
        {
            Do("send Canvas/Quest/Quit Click");
        }
    }

    protected void Walk(float yaw, float seconds)
    {
        // Holds the horizontal axis at the sign of yaw for |yaw|/70 seconds and then walks
        // forward. For example, yaw -90 steers at -1 for about 1.2857 s.
        Do("axis Horizontal " + Math.Sign(yaw), "wait " + (Math.Abs(yaw) / 70f).ToString(CultureInfo.InvariantCulture), "axis Horizontal 0",
            "axis Vertical 1", "wait " + seconds.ToString(CultureInfo.InvariantCulture), "axis Vertical 0");
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Commands.Execute(line);
        }
    }

    protected static GameObject Find(string path)
    {
        return GameObject.Find(path);
    }

    protected static T Get<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    protected void NoErrors()
    {
        Assert.DoesNotContain(Log, l => l.Contains("Exception") || l.StartsWith("Error"));
    }

    public void Dispose()
    {
        Engine.Log = Console.WriteLine;
        File.Delete(prefs);
    }
}
