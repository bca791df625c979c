// The program's start: opens a scene (SelectMode unless one is named) and plays it from commands
// on standard input, one a line, printing what the engine stand-in logs as it happens.
using System;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        string scene = "SelectMode";
        string prefs = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game.prefs";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
            else scene = args[i];
        }
        Host.Setup(prefs);
        Engine.onLog += line => Console.WriteLine("· " + line);
        Host.Start(scene);
        string command;
        while ((command = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + command);
            Host.Execute(command.Trim(), Console.Out);
        }
    }
}
