/*
 * Starts the host on the main menu, runs console lines as commands until end of input or "quit",
 * then saves PlayerPrefs.
 */
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene(0);
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Commands.Execute(line);
        }
        PlayerPrefs.Save();
    }
}
