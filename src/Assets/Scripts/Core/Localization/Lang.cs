/*
 * Translates English keys through a per-language table. Transl compares the current language
 * option with the code of the loaded table and reloads the table only when they differ. Otherwise
 * it is a single dictionary lookup that returns the key itself when there is no entry.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Engine;
using UnityEngine;

namespace Assets.Scripts.Core.Localization
{
    /// <summary>
    /// Translations. Keys are the English texts; every other language has a table in Resources
    /// "lang/&lt;code&gt;.txt" with lines key=value. A key the table lacks stays as it is.
    /// </summary>
    public static class Lang
    {
        private static string _tableCode;
        private static Dictionary<string, string> _table = new Dictionary<string, string>();

        public static string Transl(string key)
        {
            string code = GameOptionsController.Instance.Language;
            if (code != _tableCode)
            {
                LoadTable(code);
            }

            string value;
            if (_table.TryGetValue(key, out value))
            {
                return value;
            }

            return key;
        }

        private static void LoadTable(string code)
        {
            // The code is stored before the asset is loaded. A language without a file therefore
            // keeps an empty table and is not loaded again on every call.
            _tableCode = code;
            _table = new Dictionary<string, string>();

            TextAsset asset = Resources.Load("lang/" + code) as TextAsset;
            if (asset == null)
            {
                return;
            }

            string[] lines = asset.text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                // Files with Windows line endings split on '\n' and keep a '\r', which this
                // strips.
                string line = lines[i].TrimEnd('\r');
                int separator = line.IndexOf('=');
                // This skips lines with no '=' and lines whose key would be empty (where '=' is
                // the first character).
                if (separator <= 0)
                {
                    continue;
                }

                // Only the first '=' separates key from value, so "a=b=c" maps "a" to "b=c". A
                // repeated key keeps its last value.
                _table[line.Substring(0, separator)] = line.Substring(separator + 1);
            }
        }
    }
}
