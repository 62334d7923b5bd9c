// The example host: does Unity's part for the scripts in src/. It builds each scene and prefab as
// plain objects, loads the first scene and plays it from typed commands (see Host.cs).
using System;
using UnityEngine;

static class Program
{
    static void Main(string[] args)
    {
        Host.Start(args.Length > 0 ? args[0] : "Menu", "prefs.txt");
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null && Host.Execute(line)) { }
    }
}
