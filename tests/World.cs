/*
 * Runs the game in a simulated engine for the tests. It resets every static of the game's
 * assembly, gives the engine a data folder and registers the two scenes the tests load by name.
 * Start is the entry point for every engine test. It resets statics first, so nothing from the
 * last test leaks through, and then loads the main menu unless asked not to. Restart reruns Start
 * on the same folder, so what the last run wrote there is read again. Press and Step move the
 * engine on a frame at a time. Screen and Logged read back what was drawn or logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Cutscene;
using UnityEngine;
using Xunit;

/// <summary>
/// All test classes that join the "Engine" collection share the engine and the game's statics, so
/// they must run one at a time.
/// </summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

/// <summary>
/// Starts the game as the host does, in a fresh data folder, with every static of the game's assembly set back
/// to its initial value so that each test starts from a new process's state.
/// </summary>
public static class World
{
    public static string DataPath;

    /// <summary>
    /// A null dataPath gets a new folder named with a GUID. Passing loadMainMenu false lets a test
    /// change engine state, such as display modes, before the first scene is loaded.
    /// </summary>
    public static void Start(string dataPath = null, bool loadMainMenu = true)
    {
        ResetStatics();
        DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(DataPath);
        Engine.Reset(DataPath);
        Engine.RegisterScene("MainMenu", () => new GameObject("AppLoaderMainMenu").AddComponent<AppLoaderMainMenu>());
        Engine.RegisterScene("cutscene", () => new GameObject("EnterPointCutscene").AddComponent<EnterPointCutscene>());
        if (loadMainMenu)
        {
            Application.LoadLevel("MainMenu");
            // Three frames let the main menu loader run its first frames before the test looks at
            // the screen.
            Engine.Step(3);
        }
    }

    /// <summary>
    /// A second start of the program on the same data folder.
    /// </summary>
    public static void Restart()
    {
        Start(DataPath);
    }

    public static void Step(int frames = 1)
    {
        Engine.Step(frames);
    }

    public static void Press(KeyCode key)
    {
        // One frame after the key lets the game read it, so the next check sees its effect.
        Engine.PressKey(key);
        Engine.Step();
    }

    public static List<string> Screen()
    {
        return Engine.ScreenTexts();
    }

    public static bool Logged(string text)
    {
        // This matches a substring anywhere in any line logged since the last Engine.Reset.
        return Engine.Log.Exists(line => line.Contains(text));
    }

    private static void ResetStatics()
    {
        Assembly game = typeof(Engine).Assembly;
        foreach (Type type in game.GetTypes())
        {
            // Fields of an open generic type cannot be read or set without type arguments, so such
            // types are skipped.
            if (type.IsGenericTypeDefinition)
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Const fields have no storage to set. Every other static goes back to its type's
                // default: zero for value types, null otherwise.
                if (!field.IsLiteral)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
            }
        }
        // After the fields are cleared, static constructors are run again so that initialised
        // statics get their start values back.
        List<Type> pending = new List<Type>(Array.FindAll(game.GetTypes(), t => t.TypeInitializer != null && !t.IsGenericTypeDefinition));
        // A constructor that throws, for example because it reads another type's static that is
        // still null, stays in the list for the next pass. Up to three passes are made, and any
        // that still fail are left at their default values.
        for (int pass = 0; pass < 3 && pending.Count > 0; pass++)
        {
            foreach (Type type in pending.ToArray())
            {
                try
                {
                    type.TypeInitializer.Invoke(null, null);
                    pending.Remove(type);
                }
                catch (TargetInvocationException)
                {
                }
            }
        }
    }
}
