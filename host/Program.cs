// The start: plays the game headless. Registers the scenes, loads the first, then runs one command per
// line of standard input until its end, `quit` or Application.Quit; then ends the objects as a player does.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Game.Register();
        Console.Write(Commands.Capture(Engine.LoadFirstScene));
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            Console.Write(Commands.Run(line));
        Console.Write(Commands.Capture(() =>
        {
            foreach (GameObject go in Engine.AllObjects.Where(g => g.transform.parent == null)) UnityEngine.Object.DestroyImmediate(go);
        }));
    }
}
