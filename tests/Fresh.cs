using System;
using System.Globalization;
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
        Environment.SetEnvironmentVariable("WEB_BASE_URL", Offline);
        Engine.Reset();
        Engine.ResourcesRoot = Path.Combine(Game.Root(), "src", "Resources");
    }

    /// <summary>A port where nothing listens: every web request fails at once, as offline.</summary>
    public const string Offline = "http://127.0.0.1:9";

    /// <summary>Runs the action as on a device whose locale writes decimals with a comma.</summary>
    protected static void OnACommaLocale(Action action)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try { action(); }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    /// <summary>A behaviour on a new active object, its Awake and OnEnable sent.</summary>
    protected static T Make<T>(string name = null) where T : Component { return new GameObject(name ?? typeof(T).Name).AddComponent<T>(); }

    /// <summary>The game-play scene's three note pools, each filled with count copies of a note prefab (an asset with
    /// its signals and halo), and its GameScene (not enabled: only its Awake runs) holding them.</summary>
    protected static GameScene NoteLanes(int count)
    {
        GameScene scene = null;
        Engine.Build(() =>
        {
            PointScript note = Make<PointScript>("Note");
            GameObject Part(string name) { var g = new GameObject(name); g.transform.SetParent(note.transform); return g; }
            note.Signal1 = Part("Signal1"); note.Signal2 = Part("Signal2"); note.Halo = Part("Halo");
            note.MySpriteRenderer = note.gameObject.AddComponent<SpriteRenderer>();
            note.MySprites = new Sprite[3];
            note._thisTransform = note.transform;
            note.transform.position = new Vector3(0, 0, 10);
            Engine.MarkAsset(note.gameObject);
            scene = Make<GameScene>();
            scene.enabled = false;
            scene.StartDetectLine = scene.EndDetectLine = scene.transform;
            scene.MyPointPool = new PointPool[3];
            for (int i = 0; i < 3; i++)
            {
                PointPool pool = scene.MyPointPool[i] = Make<PointPool>("Pool" + (i + 1));
                pool.prefab = note.gameObject; pool.count = count; pool.poolTransform = pool.transform;
            }
        });
        return scene;
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}
