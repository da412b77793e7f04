/*
 * Reads console commands in place of Unity's player: Main registers the scenes for the chosen
 * GameType, loads the start scene and runs one frame. It then passes each input line to Execute
 * until input ends or a quit is requested. Execute sends messages, calls methods by reflection,
 * runs frames or lists the active objects through Show and Describe, then runs one frame so the
 * scripts react.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays Unity's part: registers the scenes, loads "StartScene", then reads typed commands and runs
/// a frame after each. Add PhotonNet to the command line to play online.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // With no argument the game type is Local; otherwise the first argument must be a GameType
        // member name, such as PhotonNet.
        Scenes.Register(args.Length > 0 ? (GameType)Enum.Parse(typeof(GameType), args[0]) : GameType.Local);
        Application.LoadLevel("StartScene");
        // As in Unity, the first frame runs before the player can touch anything.
        Engine.RunFrame();

        string line;
        // ReadLine gives null at end of input, so piped commands end the run just as quit does.
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Execute(line));
        }
    }

    /// <summary>
    /// Runs one command: click NAME, press NAME true|false, call NAME METHOD [ARGS], frames N, show
    /// or quit. Returns what it shows.
    /// </summary>
    public static string Execute(string line)
    {
        // RemoveEmptyEntries folds repeated spaces; a blank line yields no words and falls through
        // to the help text.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string shown = string.Empty;
        try
        {
            switch (words.Length > 0 ? words[0] : string.Empty)
            {
                case "click":
                    Find(words[1]).SendMessage("OnClick");
                    break;
                case "press":
                    Find(words[1]).SendMessage("OnPress", bool.Parse(words[2]));
                    break;
                case "call":
                    // The words after the method name become the arguments; with none, only a
                    // method with no parameters matches.
                    Call(Find(words[1]), words[2], words[3..]);
                    break;
                case "frames":
                    // The loop starts at 1 because the frame run after the switch completes the
                    // count: "frames 3" runs two frames here and one after, and "frames 0" or
                    // "frames 1" still runs one.
                    for (int i = 1; i < int.Parse(words[1]); i++)
                    {
                        Engine.RunFrame();
                    }
                    break;
                case "show":
                    shown = Show();
                    break;
                case "quit":
                    Application.Quit();
                    return shown;
                default:
                    return "commands: click NAME, press NAME true|false, call NAME METHOD [ARGS], frames N, show, quit\n";
            }
        }
        catch (Exception e)
        {
            // Reflective calls wrap what the method threw, so the inner exception carries the
            // useful message; a failed command runs no frame.
            return (e.InnerException ?? e).Message + "\n";
        }
        // Every successful command ends with one frame, so Start, Update and coroutines see what
        // the command changed.
        Engine.RunFrame();
        return shown;
    }

    private static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            throw new ArgumentException("no active object " + name);
        }
        return go;
    }

    // The first component with a public method of that name and number of parameters answers.
    private static void Call(GameObject go, string methodName, string[] args)
    {
        foreach (Component component in go.GetComponents<Component>())
        {
            // GetMethods lists public methods only, inherited ones included. Parameter types are
            // not compared, so of two overloads with the same count, whichever is listed first is
            // called.
            MethodInfo method = Array.Find(component.GetType().GetMethods(), m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method != null)
            {
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[args.Length];
                for (int i = 0; i < args.Length; i++)
                {
                    values[i] = Convert(args[i], parameters[i].ParameterType);
                }
                method.Invoke(component, values);
                return;
            }
        }
        throw new ArgumentException(go.name + " has no method " + methodName);
    }

    private static object Convert(string text, Type type)
    {
        // Enum arguments are parsed by member name. GameObject and component arguments name an
        // active object, and a component argument takes that object's component of the parameter
        // type.
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        if (type == typeof(GameObject))
        {
            return Find(text);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            return Find(text).GetComponent(type);
        }
        // Everything else goes through ChangeType with the invariant culture, so "0.5" becomes the
        // float 0.5 whatever the machine's locale.
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private static string Show()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("level " + Application.loadedLevelName + ", timeScale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        foreach (GameObject go in Engine.Objects)
        {
            // Only objects active in the hierarchy are listed, one line each, with a " |
            // "-separated entry for each described component.
            if (go.activeInHierarchy)
            {
                text.Append(go.name);
                foreach (Component component in go.GetComponents<Component>())
                {
                    text.Append(Describe(component));
                }
                text.AppendLine();
            }
        }
        return text.ToString();
    }

    private static string Describe(Component component)
    {
        if (component is UILabel label)
        {
            return " | label \"" + label.text + "\" " + label.color;
        }
        if (component is UI2DSprite sprite)
        {
            return " | sprite " + (sprite.sprite2D ? sprite.sprite2D.name : "none") + " " + sprite.centerType;
        }
        if (component is UISlider slider)
        {
            return " | slider " + slider.value.ToString(CultureInfo.InvariantCulture);
        }
        if (component is AudioSource audio)
        {
            return " | audio " + (audio.clip ? audio.clip.name : "none") + (audio.isPlaying ? " playing" : " stopped")
                + ", volume " + audio.volume.ToString(CultureInfo.InvariantCulture) + (audio.mute ? ", muted" : string.Empty);
        }
        if (component is Collider collider)
        {
            return " | collider " + (collider.enabled ? "enabled" : "disabled");
        }
        if (component is Camera)
        {
            return " | camera at " + component.transform.position;
        }
        return string.Empty;
    }
}
