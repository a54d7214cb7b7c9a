// The console host: it plays the engine player's part. It builds the root of each scene the game loads,
// loads MainMenu, steps frames and reads commands from standard input, one a line. It holds no game logic.
using System;
using System.IO;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game.Twitch;
using Assets.Scripts.Cutscene;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// The optional first argument is the data folder; without it, a "data" folder beside the
    /// executable is used. Each registered scene name maps to a factory that adds that scene's
    /// entry script, so LoadLevel("MainMenu") followed by one Step runs the menu's entry script
    /// before any command is read.
    /// </summary>
    public static int Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
        Engine.LogSink = Console.WriteLine;
        Engine.Reset(dataPath);
        Engine.RegisterScene("MainMenu", () => new GameObject("AppLoaderMainMenu").AddComponent<AppLoaderMainMenu>());
        Engine.RegisterScene("cutscene", () => new GameObject("EnterPointCutscene").AddComponent<EnterPointCutscene>());
        Application.LoadLevel("MainMenu");
        Engine.Step();

        string line;
        // The loop ends on end of input or when the engine asks to quit, and either way returns 0,
        // as "quit" does.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            // Splits into at most two parts, the command word and the rest unchanged, so "type
            // hello world" gives "type" and "hello world".
            string[] parts = line.Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1] : string.Empty;
            KeyCode key;
            switch (parts[0])
            {
                case "quit":
                    return 0;
                case "wait":
                    // The rest is read as a frame count, so "wait 60" steps 60 frames.
                    Engine.Step(int.Parse(rest));
                    break;
                case "type":
                    Engine.TypeText(rest);
                    Engine.Step();
                    break;
                case "click":
                    Engine.Click(rest);
                    Engine.Step();
                    break;
                case "chat":
                    // The first word is the user and the rest the message: "chat bob hi there"
                    // sends "hi there" as bob, and "chat bob" sends an empty message.
                    string[] chat = rest.Split(new[] { ' ' }, 2);
                    TwitchIRC.ChatMessage(chat[0], chat.Length > 1 ? chat[1] : string.Empty);
                    Engine.Step();
                    break;
                case "screen":
                    // Prints without stepping a frame; each line of a multi-line text also gets
                    // the "| " prefix.
                    foreach (string text in Engine.ScreenTexts(true))
                    {
                        Console.WriteLine("| " + text.Replace("\n", "\n| "));
                    }
                    break;
                default:
                    // Any other word is tried as a KeyCode name such as "Escape" or "Return"; this
                    // overload of Enum.TryParse is case-sensitive, so "escape" is unknown.
                    if (Enum.TryParse(parts[0], out key))
                    {
                        Engine.PressKey(key);
                        Engine.Step();
                    }
                    else
                    {
                        Console.WriteLine("Unknown command: " + line);
                    }
                    break;
            }
        }
        return 0;
    }
}
