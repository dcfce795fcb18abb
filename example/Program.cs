/*
 * Runs the game as a console process that stands in for the Unity player. It sets the save folder
 * and optional random seed from environment variables, registers the scene builders, loads Init
 * and lets 0.1 seconds pass. Then it reads one command per line from standard input. Run echoes
 * each line, turns it into host actions or prints game state, and then prints any engine errors
 * not shown yet. The loop stops at end of input, or after quit, which first pauses and unfocuses
 * the game.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Dordevel;
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

namespace Example
{
    /// <summary>
    /// Plays Unity's part: builds the scenes, loads Init, then reads commands from standard input and
    /// turns them into time, taps, drags, keys, focus and pause. It never calls the game's methods.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Counts how many entries of EngineHost.Errors have been printed. It only moves forward,
        /// so each error is reported once.
        /// </summary>
        private static int errorsShown;

        private static void Main()
        {
            // Without GAME_DATA_DIR, saves go to a save folder under the working directory.
            Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR")
                ?? Path.Combine(Environment.CurrentDirectory, "save");
            var seed = Environment.GetEnvironmentVariable("GAME_SEED");
            // A fixed seed gives the same Random sequence on every run, so a command script
            // replays the same way.
            if (seed != null) UnityEngine.Random.InitState(int.Parse(seed));
            Scenes.Register();
            EngineHost.LoadScene("Init");
            // Lets the Init scene run for a moment before the first command is read.
            EngineHost.Wait(0.1);
            Console.WriteLine("Game started. Commands: show [OBJECT], tap OBJECT, drag OBJECT OBJECT, wait SECONDS, back, pause, resume, focus off|on, test LABEL, buttons, events, notifications, sounds, quit");
            string line;
            // Run returns false only for quit; a null from ReadLine ends the loop at end of input
            // without that quit step.
            while ((line = Console.ReadLine()) != null && Run(line.Trim()))
            {
            }
        }

        /// <summary>
        /// Returns true to keep reading. Every handled command, known or unknown, ends with
        /// ReportErrors, so errors raised by that command print right after its echo.
        /// </summary>
        private static bool Run(string line)
        {
            // Blank lines and lines starting with # are skipped silently: no echo and no error
            // report.
            if (line.Length == 0 || line.StartsWith("#")) return true;
            Console.WriteLine("> " + line);
            // Splits off only the command word. For example, "drag Cell1 Cell2" gives the command
            // "drag" and the argument "Cell1 Cell2".
            var words = line.Split(' ', 2);
            var argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "show":
                    // Prints only the screen lines that contain the argument. With no argument,
                    // Contains("") is true, so the whole screen is printed.
                    Console.Write(string.Concat(EngineHost.TextScreen().Split('\n').Where(l => l.Contains(argument)).Select(l => l + "\n")));
                    break;
                case "tap":
                    var target = Find(argument);
                    if (target != null) EngineHost.Tap(target);
                    break;
                case "drag":
                    // The argument is split again into two object names. A missing second name
                    // becomes an empty name, and the drag only happens if both lookups find an
                    // object.
                    var ends = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var from = Find(ends.FirstOrDefault() ?? "");
                    var to = Find(ends.Skip(1).FirstOrDefault() ?? "");
                    if (from != null && to != null) EngineHost.Drag(from, to);
                    break;
                case "wait":
                    // Invariant culture makes "wait 1.5" mean one and a half seconds whatever the
                    // machine's locale.
                    EngineHost.Wait(double.Parse(argument, CultureInfo.InvariantCulture));
                    break;
                case "back":
                    EngineHost.PressKey(KeyCode.Escape);
                    break;
                case "pause":
                    EngineHost.Pause(true);
                    break;
                case "resume":
                    EngineHost.Pause(false);
                    break;
                case "focus":
                    // Any argument other than "off", including none, gives focus back.
                    EngineHost.Focus(argument != "off");
                    break;
                case "test":
                    if (!DordevelTestSuite.Instance.Press(argument)) Console.WriteLine($"No test button '{argument}'");
                    // One frame runs after the test press so its effects show before the next
                    // command.
                    EngineHost.Frame();
                    break;
                case "buttons":
                    // Labels are flattened to one line each so that every label takes exactly one
                    // output line.
                    Console.WriteLine(string.Join("\n", DordevelTestSuite.Instance.Labels.Select(l => l.Replace("\n", " "))));
                    break;
                case "events":
                    Console.WriteLine(string.Join("\n", Amplitude.Instance.Events));
                    break;
                case "notifications":
                    Console.WriteLine(string.Join("\n", LocalNotification.Scheduled));
                    break;
                case "sounds":
                    Console.WriteLine(string.Join("\n", SoundController.Played));
                    break;
                case "quit":
                    // Pauses and removes focus before stopping, as an app being closed would. Its
                    // errors are then reported here, because the return skips the report at the
                    // end of Run.
                    EngineHost.Pause(true);
                    EngineHost.Focus(false);
                    ReportErrors();
                    return false;
                default:
                    Console.WriteLine($"Unknown command '{words[0]}'");
                    break;
            }
            ReportErrors();
            return true;
        }

        /// <summary>
        /// Wraps EngineHost.Find and prints a message when no object matches. Callers simply skip
        /// the action on null.
        /// </summary>
        private static GameObject Find(string name)
        {
            var found = EngineHost.Find(name);
            if (found == null) Console.WriteLine($"No active object '{name}'");
            return found;
        }

        private static void ReportErrors()
        {
            for (; errorsShown < EngineHost.Errors.Count; errorsShown++)
            {
                // Only the first line of each error is printed.
                Console.WriteLine("ERROR " + EngineHost.Errors[errorsShown].Split('\n')[0]);
            }
        }
    }
}
