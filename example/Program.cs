// Example host: loads the first scene and plays frames of 1/60 s from typed commands, one a line.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public static class Commands
{
    public static Action<string> print = Console.WriteLine;

    /// <summary>
    /// Index of the next Host.openedUrls entry to print; Frame advances it so each opened URL is
    /// printed once, in the order opened.
    /// </summary>
    static int reportedUrls;

    /// <summary>
    /// Set on the first frame that sees Host.quit, so "quit" is printed once even though the flag
    /// stays set.
    /// </summary>
    static bool reportedQuit;

    public static void Main()
    {
        // Scenes must be registered before LoadLevel looks "mainmenu" up by name; Register returns
        // at once on a second call.
        Scenes.Register();
        Application.LoadLevel("mainmenu");
        string line;
        // Runs one command per line until standard input ends, when ReadLine gives null.
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Run(string line)
    {
        // Splitting into at most two parts keeps the rest of the line whole as the argument: "tap
        // PlayButton" gives command "tap" and argument "PlayButton", and a blank line gives the
        // empty command, which does nothing.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap": Tap(argument); break;
            case "swipe": Swipe(argument); break;
            case "key":
                // The key name is matched case-insensitively ("escape" gives KeyCode.Escape), and
                // an unknown name makes Enum.Parse throw; the key is held for exactly one frame
                // and released after it.
                Host.keys.Add((KeyCode) Enum.Parse(typeof(KeyCode), argument, true));
                Frame();
                Host.keys.Clear();
                break;
            case "wait":
                // Plays N frames with no input; zero or a negative count plays none, and a
                // non-number makes int.Parse throw.
                for (int i = int.Parse(argument); i > 0; i--)
                {
                    Frame();
                }
                break;
            case "show": Show(argument); break;
            case "": break;
            default: print("commands: tap NAME, swipe up|down|left|right, key NAME, wait N, show NAME"); break;
        }
    }

    public static void Frame(params Touch[] touches)
    {
        // Touches last exactly one step: they are set before it and cleared after it, so any frame
        // not given touches reads a touch count of zero.
        Host.touches.Clear();
        Host.touches.AddRange(touches);
        Host.step();
        Host.touches.Clear();
        // Prints only the URLs opened since the last report, continuing from reportedUrls.
        for (; reportedUrls < Host.openedUrls.Count; reportedUrls++)
        {
            print("opened " + Host.openedUrls[reportedUrls]);
        }
        if (Host.quit && !reportedQuit)
        {
            reportedQuit = true;
            print("quit");
        }
    }

    static Touch Touch(Vector2 position, Vector2 delta, TouchPhase phase)
    {
        return new Touch { position = position, deltaPosition = delta, phase = phase };
    }

    // The one on screen where several objects share the name.
    public static GameObject OnScreen(string name)
    {
        foreach (GameObject go in Host.objects)
        {
            Vector3 point = Camera.main.WorldToScreenPoint(go.transform.position);
            // Returns the first match in Host.objects order that is active and whose screen point
            // lies inside 0…Screen.width by 0…Screen.height, edges included. With the camera at
            // the origin and size 5.12, one unit is 100 pixels, so world (0, 1) maps to screen
            // (300, 612), while a popup parked at y -10 maps to y -488 and is skipped.
            if (go.name == name && go.activeInHierarchy && point.x >= 0 && point.x <= Screen.width && point.y >= 0 && point.y <= Screen.height)
            {
                return go;
            }
        }
        return null;
    }

    static void Tap(string name)
    {
        GameObject target = OnScreen(name);
        if (target == null)
        {
            print("no " + name + " on screen");
            return;
        }
        Vector2 point = Camera.main.WorldToScreenPoint(target.transform.position);
        // A tap is three frames at one point with no movement: Began, Stationary, Ended.
        Frame(Touch(point, Vector2.zero, TouchPhase.Began));
        Frame(Touch(point, Vector2.zero, TouchPhase.Stationary));
        Frame(Touch(point, Vector2.zero, TouchPhase.Ended));
    }

    static void Swipe(string direction)
    {
        // Any direction other than up, down or left falls through to a right swipe of 40 pixels a
        // step.
        Vector2 step = direction == "up" ? new Vector2(0, 40) : direction == "down" ? new Vector2(0, -40)
            : direction == "left" ? new Vector2(-40, 0) : new Vector2(40, 0);
        // Integer halves of the screen, which are (300, 512) on a 600×1024 screen.
        Vector2 point = new Vector2(Screen.width / 2, Screen.height / 2);
        Frame(Touch(point, Vector2.zero, TouchPhase.Began));
        // Five Moved frames drag 200 pixels in all; gameInput's default swipeLength of 50 is
        // crossed on the second frame, at 80 pixels.
        for (int i = 0; i < 5; i++)
        {
            point += step;
            Frame(Touch(point, step, TouchPhase.Moved));
        }
        // The Ended frame stays at the last moved point, with zero delta.
        Frame(Touch(point, Vector2.zero, TouchPhase.Ended));
    }

    static void Show(string name)
    {
        // Prefers the object on screen, then GameObject.Find, then the first object of that name
        // in Host.objects, which also catches inactive ones.
        GameObject go = OnScreen(name) ?? GameObject.Find(name);
        foreach (GameObject each in Host.objects)
        {
            if (go == null && each.name == name)
            {
                go = each;
            }
        }
        if (go == null)
        {
            print("no " + name);
            return;
        }
        print(name + ": active " + go.activeInHierarchy + ", position " + go.transform.position + ", scale " + go.transform.localScale);
        foreach (Component component in Host.componentsOf(go))
        {
            print("  " + component.GetType().Name);
            if (component is Animator animator)
            {
                print("    parameters = " + Text(Host.parameters(animator)));
            }
            // Walks from the component's type up its base types, stopping at Component, Behaviour
            // or MonoBehaviour, and lists only the members each type declares itself, so nothing
            // is printed twice.
            for (Type type = component.GetType(); type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
                foreach (FieldInfo field in type.GetFields(flags))
                {
                    // Static fields are read with a null target.
                    print("    " + field.Name + " = " + Text(field.GetValue(field.IsStatic ? null : component)));
                }
                foreach (PropertyInfo property in type.GetProperties(flags))
                {
                    // Indexers are skipped because GetValue without index arguments can't read
                    // them.
                    if (property.CanRead && property.GetIndexParameters().Length == 0)
                    {
                        string value;
                        try
                        {
                            value = Text(property.GetValue(component));
                        }
                        catch (TargetInvocationException e)
                        {
                            value = "(" + e.InnerException.Message + ")";
                        }
                        print("    " + property.Name + " = " + value);
                    }
                }
            }
        }
    }

    static string Text(object value)
    {
        // Dictionaries such as animator parameters print as {a: True, b: 2}, with entries in the
        // dictionary's enumeration order; anything else uses ToString, and null prints as "null".
        if (value is IDictionary dictionary)
        {
            string text = "";
            foreach (DictionaryEntry entry in dictionary)
            {
                text += (text == "" ? "" : ", ") + entry.Key + ": " + entry.Value;
            }
            return "{" + text + "}";
        }
        return value == null ? "null" : value.ToString();
    }
}
