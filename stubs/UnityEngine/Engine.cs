// Stand-in for the Unity engine player loop: the scene's objects, the frame step that the host and the tests
// call (FixedUpdate at 50 per second of game time, then Update and LateUpdate), scene loading through the
// scenes the host registers, keys pressed for one frame, taps, and the list of texts on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Component> live = new List<Component>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static readonly List<Func<bool>> frameHooks = new List<Func<bool>>();
        private static float fixedTime;
        private static bool inStep;
        private static string pendingLevel;

        internal static readonly HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysNow = new HashSet<KeyCode>();
        internal static string textNext = string.Empty;
        internal static string textNow = string.Empty;

        public static readonly List<string> Log = new List<string>();
        public static Action<string> LogSink;
        public static bool QuitRequested;

        /// <summary>
        /// Destroys every object, clears input and the log, and points persistentDataPath (and PlayerPrefs) at dataPath.
        /// </summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject go in new List<GameObject>(roots))
            {
                Destroy(go);
            }
            roots.Clear();
            live.Clear();
            scenes.Clear();
            frameHooks.Clear();
            keysNext.Clear();
            keysNow.Clear();
            textNext = string.Empty;
            textNow = string.Empty;
            Log.Clear();
            QuitRequested = false;
            pendingLevel = null;
            fixedTime = 0;
            Time.frameCount = 0;
            Application.persistentDataPath = dataPath;
            PlayerPrefs.Reload();
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void PressKey(KeyCode key)
        {
            keysNext.Add(key);
        }

        public static void TypeText(string text)
        {
            textNext += text;
        }

        /// <summary>
        /// A tap on the active object at path, handed to the touch library as its simple tap.
        /// </summary>
        public static bool Click(string path)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                Debug.Log("Nothing to click at " + path);
                return false;
            }
            HedgehogTeam.EasyTouch.EasyTouch.Tap(go);
            return true;
        }

        /// <summary>
        /// What is drawn: the committed text of every active text mesh, in tree order; with colours, a text not
        /// drawn in white is followed by its colour as (rgb R G B).
        /// </summary>
        public static List<string> ScreenTexts(bool withColors = false)
        {
            List<string> texts = new List<string>();
            foreach (GameObject go in SceneObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (tk2dTextMesh mesh in go.GetComponents<tk2dTextMesh>())
                {
                    if (mesh.enabled && !string.IsNullOrEmpty(mesh.DrawnText))
                    {
                        Color c = mesh.color;
                        bool white = c.r == 1f && c.g == 1f && c.b == 1f;
                        texts.Add(mesh.DrawnText + (withColors && !white ? string.Format(CultureInfo.InvariantCulture, " (rgb {0:0.##} {1:0.##} {2:0.##})", c.r, c.g, c.b) : string.Empty));
                    }
                }
            }
            return texts;
        }

        /// <summary>
        /// Runs a function every frame after LateUpdate until it returns false (used by the tween stand-in).
        /// </summary>
        public static void AddFrameHook(Func<bool> hook)
        {
            frameHooks.Add(hook);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                StepOnce();
            }
        }

        private static void StepOnce()
        {
            inStep = true;
            keysNow.Clear();
            keysNow.UnionWith(keysNext);
            keysNext.Clear();
            textNow = textNext;
            textNext = string.Empty;
            Time.frameCount++;
            try
            {
                fixedTime += Time.deltaTime;
                while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
                {
                    fixedTime -= Time.fixedDeltaTime;
                    RunAll("FixedUpdate");
                }
                RunAll("Update");
                RunAll("LateUpdate");
                foreach (Func<bool> hook in frameHooks.ToArray())
                {
                    if (!hook())
                    {
                        frameHooks.Remove(hook);
                    }
                }
            }
            finally
            {
                inStep = false;
                keysNow.Clear();
                textNow = string.Empty;
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevel(level);
            }
        }

        private static void RunAll(string method)
        {
            foreach (Component c in live.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || b.destroyed || !b.enabled || !b.awoken || !b.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                    if (b.destroyed || !b.enabled || !b.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                }
                Call(b, method);
            }
        }

        internal static void LoadLevel(string name)
        {
            if (inStep)
            {
                pendingLevel = name;
                return;
            }
            foreach (GameObject go in new List<GameObject>(roots))
            {
                if (!go.keepOnLoad)
                {
                    Destroy(go);
                }
            }
            Action build;
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            build();
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go)
        {
            roots.Remove(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject root in roots.ToArray())
            {
                foreach (GameObject go in Walk(root))
                {
                    yield return go;
                }
            }
        }

        private static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (go.destroyed)
            {
                yield break;
            }
            yield return go;
            foreach (Transform child in go.transform)
            {
                foreach (GameObject inner in Walk(child.gameObject))
                {
                    yield return inner;
                }
            }
        }

        internal static IEnumerable<Component> SceneComponents()
        {
            return live.ToArray();
        }

        internal static void Awaken(Component c)
        {
            Behaviour b = c as Behaviour;
            if (!live.Contains(c))
            {
                live.Add(c);
            }
            if (b == null || b.awoken)
            {
                return;
            }
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                Call(b, "OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject inner in Walk(go))
            {
                if (!inner.activeSelf)
                {
                    continue;
                }
                foreach (Component c in inner.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    // A disabled behaviour is skipped, so it gets no Awake when its object first
                    // becomes active; Unity runs Awake on such a behaviour as soon as its object
                    // is active, even while the behaviour itself stays disabled.
                    if (b == null || !b.enabled)
                    {
                        continue;
                    }
                    if (nowActive && !b.awoken)
                    {
                        Awaken(b);
                    }
                    else if (b.awoken)
                    {
                        Call(b, nowActive ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is Transform)
                {
                    Destroy(c.gameObject);
                    return;
                }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
                return;
            }
            foreach (Transform child in go.transform)
            {
                Destroy(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                DestroyComponent(c);
            }
            go.destroyed = true;
            if (go.transform.parent != null)
            {
                go.transform.parent.children.Remove(go.transform);
            }
            roots.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.awoken)
            {
                if (b.enabled && c.gameObject.activeInHierarchy)
                {
                    Call(b, "OnDisable");
                }
                Call(b, "OnDestroy");
            }
            c.destroyed = true;
            live.Remove(c);
        }

        /// <summary>
        /// Calls a message method (public or not, declared on the class or a base) if the component has one.
        /// </summary>
        internal static void Call(Component c, string method)
        {
            string key = c.GetType().FullName + "::" + method;
            MethodInfo info;
            if (!methods.TryGetValue(key, out info))
            {
                for (Type t = c.GetType(); t != null && info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = info;
            }
            if (info != null)
            {
                // An iterator method, such as a Start that returns IEnumerator, only builds its
                // enumerator here and none of its body runs, whereas Unity runs such a Start as a
                // coroutine.
                info.Invoke(c, null);
            }
        }

        /// <summary>
        /// Copies an object's tree into the scene: public fields of every component are copied, and references to
        /// objects of the same tree point at their copies. Awake then runs on the copies that are active.
        /// </summary>
        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from == null || from is Transform)
                {
                    continue;
                }
                // Every public field is copied, serializable or not, and private fields marked
                // SerializeField are not copied; Unity's Instantiate copies the serialized fields,
                // private SerializeField ones included, and does not copy non-serialized public
                // fields.
                foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object value = field.GetValue(from);
                    Object asObject = value as Object;
                    Object mapped;
                    if (asObject != null && map.TryGetValue(asObject, out mapped))
                    {
                        value = mapped;
                    }
                    field.SetValue(pair.Value, value);
                }
            }
            if (copy.activeInHierarchy)
            {
                foreach (GameObject go in Walk(copy))
                {
                    if (!go.activeInHierarchy)
                    {
                        continue;
                    }
                    foreach (Component c in go.components.ToArray())
                    {
                        Awaken(c);
                    }
                }
            }
            return original is GameObject ? (Object)copy : map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, true);
            copy.isAsset = false;
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            else
            {
                AddRoot(copy);
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                cc.owner = copy;
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)cc).enabled = b.enabled;
                }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }
    }
}
