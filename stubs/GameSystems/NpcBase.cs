// Stand-in for the NPC (and player) object of the level: holds its status flags and prefab fields, runs its timers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Npc
{
    public class NpcBase : MonoBehaviour
    {
        public bool IsPlayer;
        public int PlayerNum;
        public NpcStatusData.PlayerTypeE PlayerType = NpcStatusData.PlayerTypeE.Common;

        /// <summary>
        /// The killer this NPC points its finger at (NpcController.PointFingerToKiller), or null.
        /// </summary>
        public NpcBase PointedKiller;

        private NpcStatusData _statusData;
        private NpcBaseAi _baseAiComp;
        private NpcInventory _inventory;
        private NpcCompsData _compsData;
        private List<NpcTimer> _timers;

        /// <summary>
        /// Made on first use from the prefab fields IsPlayer and PlayerType.
        /// </summary>
        public NpcStatusData StatusData
        {
            get
            {
                if (_statusData == null)
                {
                    _statusData = new NpcStatusData();
                    _statusData.IsPlayer = IsPlayer;
                    _statusData.PlayerType = PlayerType;
                }

                return _statusData;
            }
        }

        public NpcBaseAi BaseAiComp
        {
            get
            {
                if (_baseAiComp == null)
                {
                    _baseAiComp = new NpcBaseAi(this);
                }

                return _baseAiComp;
            }
        }

        public void Kill()
        {
            StatusData.IsDead = true;
        }

        /// <summary>
        /// The points shown above the NPC: nothing is drawn here.
        /// </summary>
        public void ShowPoints(int score, string text)
        {
        }

        public Vector3 GetReyCastPosition()
        {
            return transform.position;
        }

        public NpcInventory GetInventory()
        {
            if (_inventory == null)
            {
                _inventory = new NpcInventory();
            }

            return _inventory;
        }

        public NpcCompsData GetNpcCompsData()
        {
            if (_compsData == null)
            {
                _compsData = new NpcCompsData(gameObject);
            }

            return _compsData;
        }

        /// <summary>
        /// Runs action once after the given number of frames of this NPC. The stand-in runs every
        /// timer once, whatever the flag.
        /// </summary>
        public void AddTimer(int frames, Action action, bool once)
        {
            if (_timers == null)
            {
                _timers = new List<NpcTimer>();
            }

            _timers.Add(new NpcTimer(frames, action));
        }

        private void Update()
        {
            if (_timers == null || _timers.Count == 0)
            {
                return;
            }

            foreach (NpcTimer timer in _timers.ToArray())
            {
                timer.Frames--;
                if (timer.Frames <= 0)
                {
                    _timers.Remove(timer);
                    timer.Action();
                }
            }
        }

        private class NpcTimer
        {
            public int Frames;
            public readonly Action Action;

            public NpcTimer(int frames, Action action)
            {
                Frames = frames;
                Action = action;
            }
        }
    }

    /// <summary>
    /// The NPC's behaviour component: it only knows its NPC here.
    /// </summary>
    public class NpcBaseAi
    {
        public readonly NpcBase Npc;

        public NpcBaseAi(NpcBase npc)
        {
            Npc = npc;
        }
    }

    /// <summary>
    /// The NPC's inventory: it keeps no items here.
    /// </summary>
    public class NpcInventory
    {
        public void ClearInventory()
        {
        }
    }

    /// <summary>
    /// The NPC's parts: its view and its adrenaline explosion emitter.
    /// </summary>
    public class NpcCompsData
    {
        public readonly GameObject Clip;
        public readonly NpcEmitter AdrenalinExplosionEmmiter = new NpcEmitter();

        public NpcCompsData(GameObject clip)
        {
            Clip = clip;
        }
    }

    /// <summary>
    /// A particle emitter: nothing is drawn here.
    /// </summary>
    public class NpcEmitter
    {
        public void PlayEmitter()
        {
        }
    }
}
