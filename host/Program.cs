// The host: plays the part of the engine's player. It starts the game in the Welcome scene, then
// reads commands, one a line, and runs one frame after each (see README.md).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Facebook.Unity;
using GameSparks.Core;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// One frame is 1/60 s. Every command runs at least one frame of this length, and wait turns
    /// seconds into frames with it.
    /// </summary>
    const float Step = 1f / 60f;

    public static void Main()
    {
        Start();
        string line;
        // Input ends on the game quitting, on the end of input, or on a line that is "quit".
        while (!Engine.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Methods run by click are called by reflection, which wraps their exceptions, so
                // the inner message is printed. The loop then goes on to the next line.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    /// <summary>A fresh game: nothing kept from an earlier one in this process but the files.</summary>
    public static void Start()
    {
        // Fixed culture so that numbers and colors print the same on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        GS.Disconnect();
        FB.Reset();
        Engine.Build = Scenes.Build;
        Engine.Load("Welcome");
        // Reconnect comes after the first frame, so that a GameSparksAuthenticated handler set
        // during that frame is called when a kept session is restored.
        Engine.Frame(Step);
        GS.Reconnect();
    }

    /// <summary>Carries out one command, then runs its frames.</summary>
    public static void Run(string line)
    {
        // At most three parts: the command, its target, and the rest kept whole with its spaces.
        // For example, "type LoginPanel.Name a b" gives the text "a b".
        string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        int frames = 1;
        // A target is written as TypeName.member and split at the dot.
        string[] member = words.Length > 1 ? words[1].Split('.') : new string[0];
        switch (words[0])
        {
            case "load":
                // Reconnect returns at once while already connected, so this only matters after a
                // disconnect.
                GS.Reconnect();
                Engine.Load(words[1]);
                break;
            // Sets the text of a public InputField field on the first active component of that
            // type; with no third part it sets an empty text.
            case "type":
                ((InputField)Field(Find(member[0], 1), member[1])).text = words.Length > 2 ? words[2] : "";
                break;
            case "click":
                // The optional third word picks the n-th such component, counted from 1. The named
                // public method is called with no arguments.
                object target = Find(member[0], words.Length > 2 ? int.Parse(words[2]) : 1);
                target.GetType().GetMethod(member[1]).Invoke(target, null);
                break;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "wait":
                // Seconds become frames: "wait 0.5" gives 0.5 / (1/60) = 30 frames, and anything
                // that rounds below 1 still runs 1.
                frames = Math.Max(1, (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Step));
                break;
            case "background":
                Engine.Send("OnApplicationPause", true);
                break;
            case "show":
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                // An unknown command runs no frame.
                return;
        }
        for (int i = 0; i < frames && !Engine.Quit; i++)
            Engine.Frame(Step);
        // Printing comes after the frame, so show reports the state that frame left.
        if (words[0] == "show")
            Show();
    }

    /// <summary>The n-th active component of the scene with that type name.</summary>
    static Component Find(string typeName, int n)
    {
        // Counts matching components across all scene objects in order, skipping disabled
        // Behaviours. An n of 0 or less acts as 1, because Skip ignores negative counts.
        Component found = Engine.Objects.SelectMany(x => x.GetComponents<Component>())
            .Where(x => x.GetType().Name == typeName && !(x is Behaviour b && !b.enabled)).Skip(n - 1).FirstOrDefault();
        if (found is null)
            throw new ArgumentException("no active " + typeName + " #" + n);
        return found;
    }

    /// <summary>
    /// Only public instance fields are found; an unknown name throws, and Main prints the error.
    /// </summary>
    static object Field(object target, string name)
    {
        return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public).GetValue(target);
    }

    /// <summary>A line for each active object that shows something, by its path of names.</summary>
    public static void Show()
    {
        Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        foreach (GameObject go in Engine.Objects)
        {
            string shown = string.Join("; ", go.GetComponents<Component>().Select(Describe).Where(x => x != null));
            if (shown.Length > 0)
                Console.WriteLine(Path(go.transform) + ": " + shown);
        }
    }

    /// <summary>
    /// Builds the path from the root down, e.g. "MenuController/FacebookButton/Text".
    /// </summary>
    static string Path(Transform t) { return t.parent is null ? t.name : Path(t.parent) + "/" + t.name; }

    /// <summary>
    /// Null means the component shows nothing, and Show drops it; an object with no such component
    /// prints no line.
    /// </summary>
    static string Describe(Component c)
    {
        switch (c)
        {
            case Text text: return "\"" + text.text + "\" " + text.color;
            case InputField input: return "input \"" + input.text + "\"";
            case Slider slider: return string.Format("slider {0} of {1}..{2}", slider.value, slider.minValue, slider.maxValue);
            case Button button: return "button " + (button.interactable ? "on" : "off");
            case Image image: return "image " + (image.sprite is null ? "none" : image.sprite.name) + " " + image.color + (image.enabled ? "" : " hidden");
            case Animator animator:
                return "animator " + (animator.enabled ? "on" : "off") + string.Concat(animator.parameters.Select(x => " " + x.Key + "=" + x.Value));
            default: return null;
        }
    }
}
