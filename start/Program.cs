/*
 * The start: plays Unity's part for the game. Builds the scene, runs the engine's start, then
 * reads one command a line from standard input (see README.md) and steps the frame loop.
 */
using System;
using System.Globalization;
using FairyGUI;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // The pair --editor N picks the editor scene for level N. Any other argument list gives 0,
        // which is the game scene. A non-number after --editor makes int.Parse throw before
        // anything starts.
        int editorLevel = args.Length == 2 && args[0] == "--editor" ? int.Parse(args[1]) : 0;
        Scene.Start(editorLevel);
        string line;
        // The quit flag is checked before each read, so input stops when the engine asks to quit,
        // when the input stream ends, or when a quit command makes Run return false.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                // Empty entries are dropped, so extra spaces do no harm and a blank line gives no
                // words, which Run ignores.
                if (!Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                {
                    break;
                }
            }
            catch (Exception e)
            {
                // A failing command (a missing argument, a number that does not parse, an unknown
                // object name) prints its message, and the loop goes on to the next line.
                Console.WriteLine("! " + e.Message);
            }
        }
        return 0;
    }

    /// <summary>
    /// Runs one typed command; false ends the program.
    /// </summary>
    public static bool Run(string[] word)
    {
        if (word.Length == 0)
        {
            return true;
        }
        switch (word[0])
        {
            case "show":
                Console.Write(Show());
                break;
            case "click":
                UIHost.Click(word[1], word.Length > 2 ? word[2] : "");
                EngineHost.Step();
                break;
            case "tap":
                var point = new Vector3(Number(word[1]), Number(word[2]), 0);
                EngineHost.Tap(Camera.main.WorldToScreenPoint(point));
                EngineHost.Step();
                break;
            case "key":
                EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), word[1]));
                EngineHost.Step();
                break;
            case "wait":
                // Unlike the other commands, wait adds no Step of its own after its call.
                EngineHost.Wait(Number(word[1]));
                break;
            case "contact":
                EngineHost.Contact(Find(word[1]), Find(word[2]));
                EngineHost.Step();
                break;
            case "trigger":
                EngineHost.Trigger(Find(word[1]), Find(word[2]), true);
                EngineHost.Step();
                break;
            // The word save presses the editor's save button and any other word presses hint.
            // Editor is set only when an editor level was given, so otherwise this throws and Main
            // prints the message.
            case "press":
                (word[1] == "save" ? Scene.Editor.save : Scene.Editor.hint).onClick.Invoke();
                EngineHost.Step();
                break;
            case "pause":
            case "resume":
                EngineHost.Pause(word[0] == "pause");
                EngineHost.Step();
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("! unknown command: " + word[0]);
                break;
        }
        return true;
    }

    /// <summary>
    /// The screen as text: the open windows, then the level's objects.
    /// </summary>
    public static string Show()
    {
        var text = new System.Text.StringBuilder(UIHost.Dump());
        text.AppendLine("Level:");
        var parts = new System.Collections.Generic.List<Transform>();
        GameObject.Find("Level").GetComponentsInChildren(parts);
        // The list starts with Level's own Transform, which GetRange(1, ...) skips. Coordinates
        // print with at most two decimals, for example 1.2345 as 1.23 and 2 as 2.
        foreach (var part in parts.GetRange(1, parts.Count - 1))
        {
            var p = part.position;
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0} ({1:0.##}, {2:0.##})", part.name, p.x, p.y));
        }
        return text.ToString();
    }

    static float Number(string text)
    {
        // The invariant culture makes the dot the decimal separator on any machine.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static GameObject Find(string name)
    {
        // A name that is not found throws here instead of passing null on, so the command fails
        // with a readable message.
        return GameObject.Find(name) ?? throw new InvalidOperationException("no object " + name);
    }
}
