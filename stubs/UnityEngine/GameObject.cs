// Stand-in for the Unity engine's GameObject and Transform: a tree of named objects with an active flag, a tag
// and components. Awake runs when a component is added to an active object, or when its object first becomes active.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keepOnLoad;
        private bool active = true;
        private readonly Transform ownTransform;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            ownTransform = new Transform();
            ownTransform.owner = this;
            components.Add(ownTransform);
            if (!asset)
            {
                Engine.AddRoot(this);
            }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            active = value;
            if (!isAsset && wasActive != activeInHierarchy)
            {
                Engine.ActiveChanged(this, activeInHierarchy);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            components.Add(component);
            if (!isAsset && activeInHierarchy)
            {
                Engine.Awaken(component);
            }
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
            {
                T found = c as T;
                if (found != null && !c.destroyed)
                {
                    return found;
                }
            }
            return null;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c) && !c.destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T && !c.destroyed)
                {
                    list.Add(c as T);
                }
            }
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            List<T> list = new List<T>();
            CollectInChildren(this, list, includeInactive);
            return list.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, List<T> list, bool includeInactive) where T : class
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            list.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform)
            {
                CollectInChildren(child.gameObject, list, includeInactive);
            }
        }

        /// <summary>
        /// Finds an active object by name, or by a path such as "Gui/HeartGui/HeartTimerContainer" whose
        /// segments end the object's path; a leading '/' ties the path to a root object.
        /// </summary>
        public static GameObject Find(string name)
        {
            bool fromRoot = name.StartsWith("/");
            string[] segments = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && PathEndsWith(go, segments, fromRoot))
                {
                    return go;
                }
            }
            return null;
        }

        private static bool PathEndsWith(GameObject go, string[] segments, bool fromRoot)
        {
            Transform t = go.transform;
            for (int i = segments.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != segments[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return !fromRoot || t == null;
        }

        /// <summary>
        /// A tag that is not defined at all gives null in this stub, the same as a defined tag that
        /// no active object carries, unlike Unity, which throws for a tag missing from its tag
        /// list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public partial class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        /// <summary>
        /// World position: the parent's world position plus the local one (rotation and scale are left out).
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string segment in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.gameObject.name == segment)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == parentTransform)
            {
                return;
            }
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                Engine.RemoveRoot(gameObject);
            }
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (!gameObject.isAsset)
            {
                Engine.AddRoot(gameObject);
            }
            if (worldPositionStays)
            {
                position = world;
            }
            if (!gameObject.isAsset && wasActive != gameObject.activeInHierarchy)
            {
                Engine.ActiveChanged(gameObject, gameObject.activeInHierarchy);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }
    }
}
