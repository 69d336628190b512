using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test begins as a newly started player: a fresh engine and empty PlayerPrefs.</summary>
public abstract class Fresh : IDisposable
{
    protected readonly string Data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected Fresh()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Data);
        Engine.Reset();
        Engine.ResourcesRoot = Path.Combine(Root, "src", "Resources");
    }

    public static string Root
    {
        get
        {
            string d = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(d, "Game.sln"))) d = Path.GetDirectoryName(d);
            return d;
        }
    }

    /// <summary>A behaviour on a new active object, its Awake and OnEnable sent.</summary>
    protected static T Make<T>(string name = null) where T : Component { return new GameObject(name ?? typeof(T).Name).AddComponent<T>(); }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}
