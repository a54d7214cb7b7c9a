// Stand-in for the Unity engine's player services: Debug (prints each line), Time (a fixed 1/60 frame),
// Input (keys the host presses for one frame), Application, Screen (display modes the host sets), Physics
// and Analytics (each event logged with its fields).
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            // Unity logs the message unchanged at error level; this stub marks it only with an
            // Error: prefix in the line.
            Write("Error: " + message);
        }

        private static void Write(string line)
        {
            Engine.Log.Add(line);
            if (Engine.LogSink != null)
            {
                Engine.LogSink(line);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime = 1f / 60f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public static partial class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysNow.Contains(key);
        }

        /// <summary>
        /// A key the host presses is held for that one frame only.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return Engine.keysNow.Contains(key);
        }

        public static bool anyKeyDown
        {
            get { return Engine.keysNow.Count > 0 || Engine.textNow.Length > 0; }
        }

        public static string inputString
        {
            get { return Engine.textNow; }
        }
    }

    public enum SystemLanguage
    {
        English, French, German, Japanese, Romanian, Russian, Spanish, Turkish, Ukrainian, Unknown
    }

    public static partial class Application
    {
        public static string persistentDataPath = ".";

        public static void LoadLevel(string name)
        {
            Engine.LoadLevel(name);
        }

        public static void OpenURL(string url)
        {
            // This stub only logs the URL, unlike Unity, which opens it.
            Debug.Log("Application.OpenURL " + url);
        }

        public static void Quit()
        {
            // Unity closes the player here; this stub only logs and sets a flag for the host.
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Follows the LANG environment variable ("ru_RU.UTF-8" gives Russian).
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).ToLowerInvariant();
                string[] codes = { "en", "ru", "de", "ro", "es", "fr", "uk", "ja", "tr" };
                SystemLanguage[] languages =
                {
                    SystemLanguage.English, SystemLanguage.Russian, SystemLanguage.German, SystemLanguage.Romanian,
                    SystemLanguage.Spanish, SystemLanguage.French, SystemLanguage.Ukrainian, SystemLanguage.Japanese,
                    SystemLanguage.Turkish
                };
                for (int i = 0; i < codes.Length; i++)
                {
                    if (lang.StartsWith(codes[i]))
                    {
                        return languages[i];
                    }
                }
                return lang.Length == 0 || lang == "c" || lang.StartsWith("c.") || lang == "posix" ? SystemLanguage.English : SystemLanguage.Unknown;
            }
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static partial class Screen
    {
        /// <summary>
        /// The display's modes; the host may replace them. The current resolution is the first mode.
        /// </summary>
        public static Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 }
        };

        public static int width = 1280;
        public static int height = 720;
        public static bool fullScreen;

        public static Resolution currentResolution
        {
            get { return resolutions[0]; }
        }

        public static void SetResolution(int w, int h, bool full)
        {
            // The new size applies at once here, unlike Unity, which switches after the current
            // frame ends.
            width = w;
            height = h;
            fullScreen = full;
            Debug.Log("Screen.SetResolution " + w + "x" + h + " fullscreen=" + (full ? "on" : "off"));
        }
    }

    public static class Physics
    {
        public static readonly List<KeyValuePair<int, int>> IgnoredLayers = new List<KeyValuePair<int, int>>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            KeyValuePair<int, int> pair = new KeyValuePair<int, int>(Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (!IgnoredLayers.Contains(pair))
            {
                IgnoredLayers.Add(pair);
            }
        }
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // Unity sends the event to its analytics service; this stub only logs it and returns
            // Ok for any data.
            StringBuilder line = new StringBuilder("Analytics.CustomEvent " + customEventName);
            if (eventData != null)
            {
                foreach (KeyValuePair<string, object> pair in eventData)
                {
                    line.Append(" " + pair.Key + "=" + pair.Value);
                }
            }
            Debug.Log(line.ToString());
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
}
