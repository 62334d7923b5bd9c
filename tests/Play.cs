// Drives the example host as a player would; each test starts the host afresh.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    // A fresh run at that scene: no objects, no stored preferences, the camera at its first size.
    public static void Start(string scene, string prefsFile = null)
    {
        MApplication.orthSize = 3.6f;
        Host.Start(scene, prefsFile);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Host.Execute(command);
    }

    // What the action printed (Debug.Log and the host's lines).
    public static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    public static GameObject Find(string name) { return GameObject.Find(name); }

    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
}
