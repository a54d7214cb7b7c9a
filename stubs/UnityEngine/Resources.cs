// Stand-in for the Unity engine's Resources and TextAsset: "path.prefab" under the Resources folder beside the
// game's dll becomes a GameObject (a template outside the scene, as a prefab asset is), "path.txt" a TextAsset;
// a missing resource gives null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }

        public override string ToString()
        {
            return content;
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static string folder;

        /// <summary>
        /// The Resources folder copied beside the program (or the game's dll), else src/Assets/Resources above it.
        /// </summary>
        public static string Folder
        {
            get
            {
                if (folder == null)
                {
                    string dir = AppDomain.CurrentDomain.BaseDirectory;
                    folder = Path.Combine(dir, "Resources");
                    for (string up = dir; !Directory.Exists(folder) && up != null; up = Path.GetDirectoryName(up))
                    {
                        folder = Path.Combine(up, Path.Combine("src", Path.Combine("Assets", "Resources")));
                    }
                }
                return folder;
            }
        }

        public static Object Load(string path)
        {
            Object asset;
            if (loaded.TryGetValue(path, out asset))
            {
                return asset;
            }
            string file = Path.Combine(Folder, path);
            if (File.Exists(file + ".prefab"))
            {
                asset = PrefabLoader.Parse(File.ReadAllLines(file + ".prefab"), Path.GetFileName(path));
            }
            else if (File.Exists(file + ".txt"))
            {
                asset = new TextAsset(File.ReadAllText(file + ".txt"));
                asset.name = Path.GetFileName(path);
            }
            else
            {
                return null;
            }
            loaded[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
