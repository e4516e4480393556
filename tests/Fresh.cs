using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the stand-in's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty scene with no saved settings and no level requested.
/// </summary>
public abstract class Fresh
{
    protected Fresh()
    {
        Host.NewScene();
        PlayerPrefs.DeleteAll();
        Application.loadedLevel = -1;
    }

    protected static void Run(float seconds)
    {
        for (int frame = (int)Math.Round(seconds / 0.1f); frame > 0; frame--)
            Host.Frame(0.1f);
    }

    protected static string Logged(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }
}
