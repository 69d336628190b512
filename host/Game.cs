// The start's scenes: registers the six scenes in build order with the engine stand-in and builds the
// prefab assets they use. Each scene builder (one file each) makes the objects a scene holds and wires
// the scripts' inspector fields, as Unity does when it reads a scene; B holds the shared makers.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    public static GameObject ManagersPrefab, OtherGamesPrefab;

    /// <summary>A fresh engine with the scenes registered; Engine.LoadFirstScene starts the game.</summary>
    public static void Register()
    {
        Engine.Reset();
        Engine.ResourcesRoot = Path.Combine(Root(), "src", "Resources");
        Engine.Build(() =>
        {
            OtherGamesPrefab = Managers.OtherGames();
            ManagersPrefab = Managers.Build(OtherGamesPrefab);
        });
        Engine.RegisterScene("Splash", StartScenes.Splash);
        Engine.RegisterScene("Loader", StartScenes.Loader);
        Engine.RegisterScene("Menu", MenuBuilder.Build);
        Engine.RegisterScene("GamePlay", GamePlayBuilder.Build);
        Engine.RegisterScene("Store", StoreBuilder.Build);
        Engine.RegisterScene("Intro", StartScenes.Intro);
    }

    /// <summary>The checkout: the folder holding Game.sln above the program or the working directory.</summary>
    public static string Root()
    {
        foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (File.Exists(Path.Combine(d.FullName, "Game.sln"))) return d.FullName;
        return Directory.GetCurrentDirectory();
    }
}

/// <summary>Makers for scene objects; buttons are named "object method [arg]", what `tap` takes.</summary>
public static class B
{
    public static GameObject Obj(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Make<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Obj(name, parent, active).AddComponent<T>();
    }

    public static RectTransform RT(GameObject go) { return (RectTransform)go.transform; }

    public static Text Txt(string name, Transform parent, string text = "", bool active = true)
    {
        var t = Make<Text>(name, parent, active);
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent, bool active = true) { return Make<Image>(name, parent, active); }

    public static GameObject Btn(Transform parent, string tap, bool active = true)
    {
        GameObject go = Obj(tap, parent, active);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        return go;
    }

    public static Animator Anim(GameObject go) { return go.AddComponent<Animator>(); }

    public static AudioSource Audio(string name, Transform parent, float seconds = 1)
    {
        var a = Make<AudioSource>(name, parent);
        a.clip = Clip(name, seconds);
        return a;
    }

    public static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }

    public static Sprite Sprite(string name)
    {
        Sprite s = UnityEngine.Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
        s.name = name;
        return s;
    }

    public static T[] Many<T>(int n, Func<int, T> make) { return Enumerable.Range(0, n).Select(make).ToArray(); }

    /// <summary>A prefab asset: built as a scene object is, then kept outside every scene.</summary>
    public static GameObject Asset(GameObject root)
    {
        Engine.MarkAsset(root);
        return root;
    }
}

/// <summary>Stands in for a show/hide clip: the object and its children are seen only while its Animator's
/// "Show" bool is true (the header, its button and the black loading fade), or Bool is Seen (a gang's
/// instrument, seen while "Finish" is false).</summary>
public class ShownByAnimator : MonoBehaviour
{
    public string Bool = "Show";
    public bool Seen = true;
}

/// <summary>Stands in for a santoor hand's stroke clip: its Animator's "Play" trigger shows its image a moment.</summary>
public class ShownOnPlay : MonoBehaviour
{
    float left;

    void Update()
    {
        if (GetComponent<Animator>().GetBool("Play")) { GetComponent<Animator>().SetBool("Play", false); left = 0.25f; }
        GetComponent<Image>().enabled = (left -= Time.deltaTime) > 0;
    }
}

/// <summary>Stands in for a clip that ends with its object gone (Engine.AddClipEvent sends Hide): a level's lock opening.</summary>
public class HiddenByClip : MonoBehaviour
{
    void Hide() { gameObject.SetActive(false); }
}

/// <summary>Stands in for a clip that ends by hiding its object: a miss mark, a gift, a header change.</summary>
public class HideAfter : MonoBehaviour
{
    public float Seconds = 1;
    float left;

    void OnEnable() { left = Seconds; }
    void Update() { if ((left -= Time.deltaTime) <= 0) gameObject.SetActive(false); }
}
