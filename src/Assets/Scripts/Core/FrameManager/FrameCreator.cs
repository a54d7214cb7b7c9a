using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Assets.Scripts.Core.FrameManager
{
    /// <summary>
    /// Runs plain callbacks every frame (Update), every physics step (FixedUpdate) and after
    /// the frame (LateUpdate), from one object kept across scene loads. Callers remove a
    /// callback before adding it, so none is added twice.
    /// </summary>
    public class FrameCreator : MonoBehaviour
    {
        private static FrameCreator _instance;

        private readonly List<Action> _normal = new List<Action>();
        private readonly List<Action> _fixed = new List<Action>();
        private readonly List<Action> _late = new List<Action>();

        private static FrameCreator Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject("FrameCreator");
                    Object.DontDestroyOnLoad(go);
                    _instance = go.AddComponent<FrameCreator>();
                }

                return _instance;
            }
        }

        public static void AddNormal(Action action)
        {
            Instance._normal.Add(action);
        }

        public static void RemoveNormal(Action action)
        {
            if (_instance != null)
            {
                _instance._normal.Remove(action);
            }
        }

        public static void AddFixed(Action action)
        {
            Instance._fixed.Add(action);
        }

        public static void RemoveFixed(Action action)
        {
            if (_instance != null)
            {
                _instance._fixed.Remove(action);
            }
        }

        public static void AddLateUpdate(Action action)
        {
            Instance._late.Add(action);
        }

        public static void RemoveLateUpdate(Action action)
        {
            if (_instance != null)
            {
                _instance._late.Remove(action);
            }
        }

        private void Update()
        {
            Run(_normal);
        }

        private void FixedUpdate()
        {
            Run(_fixed);
        }

        private void LateUpdate()
        {
            Run(_late);
        }

        /// <summary>
        /// Runs the callbacks present at the start of the pass; one removed by an earlier
        /// callback of the same pass is skipped.
        /// </summary>
        private static void Run(List<Action> callbacks)
        {
            Action[] current = callbacks.ToArray();
            for (int i = 0; i < current.Length; i++)
            {
                if (callbacks.Contains(current[i]))
                {
                    current[i]();
                }
            }
        }
    }
}
