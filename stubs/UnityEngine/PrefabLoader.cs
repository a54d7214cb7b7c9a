// Stand-in for the Unity engine's prefab assets: reads a view from plain text.
//
// Syntax: one object a line, two spaces of indent per level; the first word is the object's name. The other
// words, in any order:
//   @x,y,z                          the local position
//   #Tag                            the tag
//   -                               the object starts inactive
//   ClassName                       adds that component (found by its simple class name)
//   ClassName(field=value; ...)     and sets its public fields or properties: numbers, true/false, enum names,
//                                   "quoted text", or the path of another object of the same prefab from its root
//                                   (for a GameObject field, or a component field: that object's component)
// A line whose first non-blank characters are // is a comment.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Parse(string[] lines, string assetName)
        {
            List<GameObject> stack = new List<GameObject>();
            List<KeyValuePair<Action<GameObject>, int>> fieldSetters = new List<KeyValuePair<Action<GameObject>, int>>();
            GameObject root = null;
            foreach (string raw in lines)
            {
                string trimmed = raw.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("//"))
                {
                    continue;
                }
                int depth = (raw.Length - raw.TrimStart(' ').Length) / 2;
                List<string> words = Split(trimmed);
                GameObject go = new GameObject(words[0], true);
                if (depth == 0)
                {
                    if (root != null)
                    {
                        throw new FormatException(assetName + ": more than one root object");
                    }
                    root = go;
                }
                else
                {
                    go.transform.SetParent(stack[depth - 1].transform, false);
                }
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                for (int i = 1; i < words.Count; i++)
                {
                    ApplyWord(go, words[i], fieldSetters);
                }
            }
            foreach (KeyValuePair<Action<GameObject>, int> setter in fieldSetters)
            {
                setter.Key(root);
            }
            return root;
        }

        private static void ApplyWord(GameObject go, string word, List<KeyValuePair<Action<GameObject>, int>> fieldSetters)
        {
            if (word == "-")
            {
                go.SetActive(false);
                return;
            }
            if (word.StartsWith("#"))
            {
                go.tag = word.Substring(1);
                return;
            }
            if (word.StartsWith("@"))
            {
                string[] xyz = word.Substring(1).Split(',');
                go.transform.localPosition = new Vector3(ParseFloat(xyz[0]), xyz.Length > 1 ? ParseFloat(xyz[1]) : 0, xyz.Length > 2 ? ParseFloat(xyz[2]) : 0);
                return;
            }
            int open = word.IndexOf('(');
            string className = open < 0 ? word : word.Substring(0, open);
            Component component = go.AddComponent(FindType(className));
            if (open < 0)
            {
                return;
            }
            string body = word.Substring(open + 1, word.LastIndexOf(')') - open - 1);
            foreach (string assignment in SplitFields(body))
            {
                int eq = assignment.IndexOf('=');
                string field = assignment.Substring(0, eq).Trim();
                string value = assignment.Substring(eq + 1).Trim();
                Component target = component;
                fieldSetters.Add(new KeyValuePair<Action<GameObject>, int>(root => SetMember(target, field, value, root), 0));
            }
        }

        private static void SetMember(Component target, string member, string text, GameObject root)
        {
            Type type = target.GetType();
            FieldInfo field = type.GetField(member, BindingFlags.Instance | BindingFlags.Public);
            PropertyInfo property = field == null ? type.GetProperty(member, BindingFlags.Instance | BindingFlags.Public) : null;
            if (field == null && property == null)
            {
                throw new FormatException(type.Name + " has no public field " + member);
            }
            Type valueType = field != null ? field.FieldType : property.PropertyType;
            object value = Convert(valueType, text, root);
            if (field != null)
            {
                field.SetValue(target, value);
            }
            else
            {
                property.SetValue(target, value, null);
            }
        }

        private static object Convert(Type type, string text, GameObject root)
        {
            if (text.StartsWith("\""))
            {
                return text.Substring(1, text.Length - 2).Replace("\\\"", "\"").Replace("\\n", "\n");
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                Transform found = root.transform.Find(text);
                if (found == null)
                {
                    throw new FormatException("No object " + text + " in prefab " + root.name);
                }
                return type == typeof(GameObject) ? (object)found.gameObject : found.gameObject.GetComponent(type);
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static float ParseFloat(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private static Type FindType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type t in all)
                {
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t))
                    {
                        types[name] = t;
                        return t;
                    }
                }
            }
            throw new FormatException("No component class " + name);
        }

        /// <summary>
        /// Splits on spaces outside quotes and parentheses.
        /// </summary>
        private static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder word = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (c == '"' && (i == 0 || line[i - 1] != '\\'))
                {
                    quoted = !quoted;
                }
                else if (!quoted && c == '(')
                {
                    depth++;
                }
                else if (!quoted && c == ')')
                {
                    depth--;
                }
                if (c == ' ' && !quoted && depth == 0)
                {
                    if (word.Length > 0)
                    {
                        words.Add(word.ToString());
                        word.Length = 0;
                    }
                    continue;
                }
                word.Append(c);
            }
            if (word.Length > 0)
            {
                words.Add(word.ToString());
            }
            return words;
        }

        private static List<string> SplitFields(string body)
        {
            List<string> parts = new List<string>();
            StringBuilder part = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < body.Length; i++)
            {
                char c = body[i];
                if (c == '"' && (i == 0 || body[i - 1] != '\\'))
                {
                    quoted = !quoted;
                }
                if (c == ';' && !quoted)
                {
                    parts.Add(part.ToString());
                    part.Length = 0;
                    continue;
                }
                part.Append(c);
            }
            if (part.ToString().Trim().Length > 0)
            {
                parts.Add(part.ToString());
            }
            return parts;
        }
    }
}
