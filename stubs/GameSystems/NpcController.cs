// Stand-in for the NPC world: finds the level's NPCs under GameController.Instance.NpcContainer and keeps the flags callers read back.
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts.Controllers.Npc
{
    public static class NpcController
    {
        private static readonly List<NpcBase> _specList = new List<NpcBase>();

        /// <summary>
        /// Set by StartBehaviorAllNpc, cleared by DestroyAllNpc.
        /// </summary>
        public static bool BehaviorStarted;

        /// <summary>
        /// The last value given to CanPlayerControll.
        /// </summary>
        public static bool PlayersCanControll = true;

        /// <summary>
        /// Every NPC under the level's NpcContainer, players included.
        /// </summary>
        public static List<NpcBase> GetNpcList()
        {
            List<NpcBase> list = new List<NpcBase>();
            GameObject container = GameController.Instance.NpcContainer;
            if (container == null)
            {
                return list;
            }

            foreach (NpcBase npc in container.GetComponentsInChildren<NpcBase>(false))
            {
                list.Add(npc);
            }

            return list;
        }

        public static List<NpcBase> GetAllPlayersList()
        {
            return GetNpcList().Where(e => e.StatusData.IsPlayer).ToList();
        }

        public static NpcBase GetPlayer(int playerNum)
        {
            return GetAllPlayersList().FirstOrDefault(e => e.PlayerNum == playerNum);
        }

        /// <summary>
        /// The specialists (cops, doctors) in the level: the list itself, which the systems that
        /// bring them in fill.
        /// </summary>
        public static List<NpcBase> GetSpecList()
        {
            return _specList;
        }

        public static void KillNpc(NpcBase npc)
        {
            npc.Kill();
        }

        /// <summary>
        /// The NPCs within radius of npc that have the status; npc itself is left out when
        /// excludeSelf is set.
        /// </summary>
        public static List<NpcBase> GetNearbyNpcList(NpcBase npc, float radius, NpcStatusDataController.StatusE status, bool excludeSelf)
        {
            Vector3 center = npc.GetReyCastPosition();
            return GetNpcList().Where(e =>
            {
                if (excludeSelf && e == npc)
                {
                    return false;
                }

                Vector3 pos = e.GetReyCastPosition();
                double dx = pos.x - center.x;
                double dy = pos.y - center.y;
                return Math.Sqrt(dx * dx + dy * dy) <= radius &&
                       NpcStatusDataController.CompareToStatus(e, status);
            }).ToList();
        }

        public static void PointFingerToKiller(NpcBase npc, NpcBase killer)
        {
            npc.PointedKiller = killer;
        }

        public static void DestroyAllNpc()
        {
            foreach (NpcBase npc in GetNpcList())
            {
                UnityEngine.Object.Destroy(npc.gameObject);
            }

            _specList.Clear();
            BehaviorStarted = false;
        }

        public static void StartBehaviorAllNpc()
        {
            BehaviorStarted = true;
        }

        /// <summary>
        /// True when no player is left alive.
        /// </summary>
        public static bool CheckIsPlayerLast()
        {
            return !GetAllPlayersList().Any(e =>
                NpcStatusDataController.CompareToStatus(e, NpcStatusDataController.StatusE.IsPlayerAndAlive));
        }

        public static int GetLiveKillableNpcCount()
        {
            return GetNpcList().Count(e => !e.StatusData.IsPlayer && !e.StatusData.IsDead && e.StatusData.IsKillable);
        }

        public static void CanPlayerControll(bool state)
        {
            PlayersCanControll = state;
        }
    }
}
