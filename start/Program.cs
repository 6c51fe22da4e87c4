// The start: does the Unity player's part. It registers the scene and prefab builders, loads the first scene
// (StartGame), steps the player loop for the given seconds of game time, then prints the screen.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = 20f;
        string input = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seconds" && i + 1 < args.Length) seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
            else if (args[i] == "--input" && i + 1 < args.Length) input = args[++i];
            else if (args[i] == "--seed" && i + 1 < args.Length) UnityEngine.Random.seed = int.Parse(args[++i]);
            else { Console.Error.WriteLine("usage: Start [--seconds N] [--input FILE] [--seed N]"); return 2; }
        }
        Player.RealTime = true;
        Scenes.Register();
        if (input != null) Device.Load(input);
        Player.LoadScene("StartGame");
        Player.Run(seconds);
        Console.Write(Device.PrintScreen());
        return 0;
    }
}
