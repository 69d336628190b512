// A person's input, one command a line: tap, type, key, mouse, wait, screen, quit (design.md, "The host").
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>Runs one input line and returns what it printed.</summary>
    public static string Run(string line)
    {
        // Everything Do and its helpers print goes into the returned string, including the "Can't
        // do" line for bad input. Other exceptions still pass through Capture, which puts the old
        // console writer back, and then reach the caller.
        return Capture(() =>
        {
            // Four pieces at most keep the rest of the line after the method as tap's one
            // argument, spaces included: "tap Shop Buy Big Box" gives p[3] "Big Box".
            string[] p = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
            // The three-piece split serves type, whose text may hold spaces: "type Name hello
            // there" gives p3[2] "hello there". A missing word raises IndexOutOfRangeException
            // when p or p3 is indexed, and the catch below reports it.
            try { Do(p, line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                // Only missing words, unparsable numbers and bad enum or argument values are
                // reported here, and the session goes on. Other exception types are not caught.
                Console.WriteLine("Can't do \"" + line.Trim() + "\": " + e.Message);
            }
        });
    }

    /// <summary>
    /// Console.Out is swapped for a StringWriter while act runs and put back in the finally, even
    /// if act throws. A nested Capture therefore restores the outer writer, not the real console.
    /// </summary>
    public static string Capture(Action act)
    {
        TextWriter old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        try { act(); }
        finally { Console.SetOut(old); }
        // This is read after the restore and holds everything act printed.
        return w.ToString();
    }

    static void Do(string[] p, string[] p3)
    {
        // A blank or all-space line splits into no words and does nothing.
        if (p.Length == 0) return;
        switch (p[0])
        {
            // Tap, key and mouse each advance the engine one step after acting, so the effect is
            // in place before the next command. Type does not step, and wait hands its seconds to
            // Engine.Wait.
            case "tap": Tap(p[1], p[2], p.Length > 3 ? p[3] : null); Engine.Step(); break;
            case "type": Type(p3[1], p3.Length > 2 ? p3[2] : ""); break;
            // Key names match KeyCode case-insensitively, so "key space" gives KeyCode.Space. An
            // unknown name throws ArgumentException, which Run reports.
            case "key": Engine.PressKey(Enum.Parse<KeyCode>(p[1], true)); Engine.Step(); break;
            case "mouse": Engine.Click(new Vector3(Number(p[1]), Number(p[2]), 0)); Engine.Step(); break;
            case "wait": Engine.Wait(Number(p[1])); break;
            case "screen": Screen(); break;
            case "quit": Application.Quit(); break;
            // Any unknown first word prints this list.
            default: Console.WriteLine("Commands: tap <object> <method> [arg], type <object> <text>, key <KeyCode>, mouse <x> <y>, wait <seconds>, screen, quit"); break;
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same way under any system locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>An active object by name (an instance keeps its "(Clone)"); SetActive reaches inactive ones.</summary>
    static GameObject Find(string name, bool inactiveToo)
    {
        // A name also matches its instantiated copy, so "Note" finds both "Note" and
        // "Note(Clone)". Matches keep AllObjects order.
        var named = Engine.AllObjects.Where(g => g.name == name || g.name == name + "(Clone)").ToList();
        // The first active match wins. An inactive one is used only when inactiveToo is set and no
        // match is active.
        GameObject go = named.FirstOrDefault(g => g.activeInHierarchy) ?? (inactiveToo ? named.FirstOrDefault() : null);
        if (go == null) Console.WriteLine("No object " + name + " on the screen");
        return go;
    }

    /// <summary>What a UI button does: calls the public method on the object's component or on the GameObject.</summary>
    static void Tap(string name, string method, string arg)
    {
        // Only a SetActive tap may find an inactive object, so "tap Panel SetActive true" can show
        // a hidden panel.
        GameObject go = Find(name, method == "SetActive");
        if (go == null) return;
        // The button objects that match are named like the command itself, for example "PayCoin
        // OnPayCoinClick", with " arg" added when an argument was given. Only active objects that
        // carry a Button count.
        var buttons = Engine.AllObjects.Where(g => g.name == name + " " + method + (arg == null ? "" : " " + arg) && g.activeInHierarchy && g.GetComponent<Button>() != null).ToList();
        // The tap is refused only when at least one such button exists and all of them have their
        // Button disabled. With no matching button object, the method is still called.
        if (buttons.Count > 0 && buttons.All(g => !g.GetComponent<Button>().enabled)) { Console.WriteLine("The button is disabled"); return; }
        // Components are tried in GetComponents order and the GameObject itself last, so a
        // component's method wins over a GameObject method of the same name.
        foreach (object target in go.GetComponents<Component>().Append<object>(go))
        {
            // Only the parameter count is checked: none without an argument, one with it. The
            // first public method with that name and count is the one used.
            MethodInfo m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            Type type = arg == null ? null : m.GetParameters()[0].ParameterType;
            // An enum parameter parses by name, ignoring case. Any other type converts with the
            // invariant culture, so "true" becomes a bool for SetActive.
            object[] args = arg == null ? null : new[] { type.IsEnum ? Enum.Parse(type, arg, true) : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture) };
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the called method is added to Engine.Errors and
                // logged with its stack trace. The command still ends normally.
                Engine.Errors.Add(e.InnerException);
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
            return;
        }
        // This is reached only when no component and not the GameObject has a fitting method.
        Console.WriteLine("No method " + method + " on " + name);
    }

    /// <summary>Typing: sets the object's InputField, Slider or Text.</summary>
    static void Type(string name, string text)
    {
        GameObject go = Find(name, false);
        if (go == null) return;
        // The first of InputField, Slider and Text found on the object takes the input. A Slider
        // needs a number, so "abc" throws FormatException, which Run reports.
        if (go.GetComponent<InputField>() != null) go.GetComponent<InputField>().text = text;
        else if (go.GetComponent<Slider>() != null) go.GetComponent<Slider>().value = Number(text);
        else if (go.GetComponent<Text>() != null) go.GetComponent<Text>().text = text;
        else Console.WriteLine("Nothing to type into on " + name);
    }

    /// <summary>What a person would see: texts, fields, buttons (as [object method arg], what tap takes),
    /// images and sprites, in creation order; a disabled button is neither shown nor tapped.</summary>
    static void Screen()
    {
        // Each object prints at most one line, in AllObjects order.
        foreach (GameObject go in Engine.AllObjects)
        {
            // Inactive objects are skipped, and so is anything under an object whose
            // ShownByAnimator bool does not match.
            if (!go.activeInHierarchy || Hidden(go.transform)) continue;
            var text = go.GetComponent<Text>();
            var image = go.GetComponent<Image>();
            var sprite = go.GetComponent<SpriteRenderer>();
            // The first match in this chain decides the line. A button made by B.Btn holds both an
            // Image and a Button, and the Button test comes first, so it prints as "[PayCoin
            // OnPayCoinClick]". An enabled Text with empty text prints nothing and also stops the
            // chain.
            if (go.GetComponent<InputField>() != null) Console.WriteLine(go.name + ": [" + go.GetComponent<InputField>().text + "]");
            else if (go.GetComponent<Slider>() != null) Console.WriteLine(go.name + ": " + Show(go.GetComponent<Slider>().value));
            else if (text != null && text.enabled) { if (text.text != "") Console.WriteLine(go.name + ": " + text.text); }
            else if (go.GetComponent<Button>() != null) { if (go.GetComponent<Button>().enabled) Console.WriteLine("[" + go.name + "]"); }
            else if (image != null && image.enabled) Console.WriteLine(go.name + Named(image.sprite));
            else if (sprite != null && sprite.enabled)
                Console.WriteLine(go.name + Named(sprite.sprite) + " at x " + Show(go.transform.position.x) + ", z " + Show(go.transform.position.z));
        }
    }

    /// <summary>
    /// This returns nothing for a missing sprite or a sprite with no name.
    /// </summary>
    static string Named(Sprite s) { return s != null && s.name != "" ? " (" + s.name + ")" : ""; }

    /// <summary>
    /// Up to two decimals are kept and trailing zeros are dropped: 3 gives "3", 2.5 gives "2.5" and
    /// 1.234 gives "1.23".
    /// </summary>
    static string Show(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

    /// <summary>
    /// The walk starts at the object and climbs through every parent. It returns true at the first
    /// ShownByAnimator whose Animator bool differs from Seen. Each ShownByAnimator needs an
    /// Animator on the same object.
    /// </summary>
    static bool Hidden(Transform t)
    {
        for (; t != null; t = t.parent)
            if (t.GetComponent<ShownByAnimator>() is ShownByAnimator s && t.GetComponent<Animator>().GetBool(s.Bool) != s.Seen) return true;
        return false;
    }
}
