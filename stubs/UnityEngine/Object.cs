// Stand-in for the Unity engine's object model (Object, Component, Behaviour, MonoBehaviour): a destroyed
// object compares equal to null, and a MonoBehaviour's Awake, Start, Update and the rest are called by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object other)
        {
            return this == (other as Object);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            Engine.Destroy(obj);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            // This stub marks the root of a child object's hierarchy to be kept, unlike Unity,
            // which keeps only root objects and only warns when given a child.
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Instantiate(original);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation argument is ignored here, unlike Unity, which gives the copy that
            // rotation as well as the position.
            Object copy = Engine.Instantiate(original);
            GameObject go = copy as GameObject ?? ((Component)copy).gameObject;
            go.transform.position = position;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Instantiate(original);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Component c in Engine.SceneComponents())
            {
                if (c is T && c.gameObject.activeInHierarchy)
                {
                    return c as T;
                }
            }
            return null;
        }
    }

    public partial class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && awoken)
                {
                    Engine.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal bool awoken;
        internal bool started;
    }

    public partial class MonoBehaviour : Behaviour
    {
    }
}
