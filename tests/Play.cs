using System.Linq;
using UnityEngine;

/// <summary>The game as the host joins it: scenes registered, input given as the README's commands.</summary>
public abstract class Play : Fresh
{
    /// <summary>The state a subscriber with a stored number has (set by the tests' own code).</summary>
    protected static void Subscriber()
    {
        PlayerPrefs.SetString("AlrarenPhoneNumber", "09121234567");
        PlayerPrefs.SetInt("AlrarenRegisteredInServer", 1);
    }

    /// <summary>Starts the player at the splash and runs the given seconds.</summary>
    protected static string Launch(float seconds = 6)
    {
        Game.Register();
        return Commands.Capture(Engine.LoadFirstScene) + Commands.Run("wait " + seconds);
    }

    protected static string Run(params string[] lines) { return string.Concat(lines.Select(Commands.Run)); }

    protected static string Screen() { return Commands.Run("screen"); }

    /// <summary>Plays like a person: each note in the middle of the hit window gets its lane's arrow key.</summary>
    protected static void HitNotes(float seconds)
    {
        KeyCode[] keys = { KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.RightArrow };
        for (int n = (int)(seconds * 60); n > 0 && !Engine.QuitRequested; n--)
        {
            foreach (PointScript note in Engine.AllObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<PointScript>()).Where(p => p != null))
                if (Mathf.Abs(note.transform.position.z) < 0.1f) Engine.PressKey(keys[Mathf.RoundToInt(note.transform.position.x / 2) + 1]);
            Engine.Step();
        }
    }
}
