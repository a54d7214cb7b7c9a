using System;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game.AchievementController.GOG;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.AchievementController
{
    /// <summary>
    /// The way game events reach the achievements: it creates the object that carries the Galaxy
    /// manager and GOGStatsAndAchievements, and hands each event on to it.
    /// </summary>
    public class AchievementController
    {
        private static AchievementController instance = new AchievementController();

        public GOGStatsAndAchievements gogStatsAndAchievements;

        /// <summary>
        /// Set once the stored achievements and stats have been read.
        /// </summary>
        public bool SetInitAchievements;

        private bool usedTrapInLevel;

        public static AchievementController Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Creates the achievements object once; it is kept across scene loads. The manager is
        /// added first, since GOGStatsAndAchievements' Awake takes it from the object, and the
        /// field is set last, since that Awake destroys any second copy.
        /// </summary>
        public void Init()
        {
            if (gogStatsAndAchievements != null)
            {
                return;
            }

            GameObject go = new GameObject("GOGStatsAndAchievements");
            UnityEngine.Object.DontDestroyOnLoad(go);
            go.AddComponent<GalaxyManager>();
            gogStatsAndAchievements = go.AddComponent<GOGStatsAndAchievements>();
        }

        public void ProcessAchievement(GOGStatsAndAchievements.EClientGameState state)
        {
            // A level starts with PlayGame; a trap used after it spoils the level's
            // PassLevelWithoutTraps.
            if (state == GOGStatsAndAchievements.EClientGameState.PlayGame)
            {
                usedTrapInLevel = false;
            }
            else if (state == GOGStatsAndAchievements.EClientGameState.UseTrap)
            {
                usedTrapInLevel = true;
            }

            gogStatsAndAchievements.OnGameStateChange(state);
        }

        /// <summary>
        /// The Steam build's path. In this GOG build the GOG event of the same name is counted.
        /// </summary>
        public void ProcessAchievement(SteamStatsAndAchievements.EClientGameState state)
        {
            if (!GameOptionsController.Instance.IsGOG)
            {
                return;
            }

            ProcessAchievement((GOGStatsAndAchievements.EClientGameState) Enum.Parse(typeof(GOGStatsAndAchievements.EClientGameState), state.ToString()));
        }

        /// <summary>
        /// Sends the level-end events that the events of the level tell: a level passed without
        /// any trap used since it started.
        /// </summary>
        public void ProcessAchievementFinishLevel()
        {
            if (!usedTrapInLevel)
            {
                ProcessAchievement(GOGStatsAndAchievements.EClientGameState.PassLevelWithoutTraps);
            }
        }
    }
}
