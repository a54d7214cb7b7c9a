/*
 * Tracks gameplay event counters, unlocks achievements when the counters reach their thresholds,
 * and keeps counters and unlocks in step with GOGUserStats and, once the player is signed in, with
 * _GalaxyManager. Awake loads the stored achievements and counters, then enables the Galaxy
 * manager and registers its per-frame update. Game code reports events through OnGameStateChange,
 * which only raises a counter and marks the stats dirty. Each Update checks every uncompleted
 * achievement against its R_ threshold and unlocks it. Unlocks and counter changes share the
 * m_bStoreStats flag, so the next Update writes every counter and retries the store until it
 * succeeds.
 */
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core;
using Assets.Scripts.Npc;
using System.Linq;
using UnityEngine;
using FrameManager = Assets.Scripts.Core.FrameManager;

namespace Assets.Scripts.Controllers.Game.AchievementController.GOG
{
    /// <summary>
    /// Meant to exist once: Awake destroys any extra copy when AchievementController already holds
    /// one. It needs a GalaxyManager component on the same GameObject, which Awake fetches and
    /// enables.
    /// </summary>
    public class GOGStatsAndAchievements : MonoBehaviour
    {
        /// <summary>
        /// Achievement ids. Their ToString names are the keys passed to GOGUserStats,
        /// _GalaxyManager and the analytics event, so renaming a member changes the key sent to
        /// each service. The numbers only label the members; the code here reaches entries through
        /// the switch in Update and through ToString, never by index.
        /// </summary>
        public enum AchievementGOG
        {
            ACH_START_PARTY_HARD = 0,
            ACH_PLAY_100_TIMES = 1,
            ACH_KILL_1K_PEOPLE = 2,
            ACH_USE_TRAPS_50_TIMES = 3,
            ACH_HIDE_30_BODIES = 4,
            ACH_PASS_LEVEL_WITHOUT_TRAPS = 5,
            ACH_KILL_5_PEOPLE_IN_ROW = 6,
            ACH_KILL_10_PEOPLE_IN_ROW = 7,
            ACH_KILL_15_PEOPLE_IN_ROW = 8,
            ACH_ESCAPE_FROM_COP = 9,
            ACH_DIE_100_TIMES = 10,
            ACH_KILL_CALLING_COP = 11,
            ACH_KILL_VEGAS_THIEVES = 12,
            ACH_COMPLETE_GAME = 13,
            ACH_LOSE_LEVEL_1_ALIVE = 14,
            ACH_COMPLETE_ALL_ACHIEVEMENTS = 15,
            ACH_GET_ASS_KICKING_FOR_DANCE = 16,
            ACH_KILL_30_STUNNED = 17,
            ACH_KILL_50_WITH_HORSE = 18,
            ACH_COMPLETE_LEVEL_IN_3_MIN = 19,
            ACH_KILL_10_PEOPLE_WITH_CAR = 20,
            ACH_POISON_100_PEOPLE = 21,
            ACH_COMPLETE_LEVEL_WITH_FBI = 22,
            ACH_KILL_20_PEOPLE_WITHOUT_ALARM = 23,
            ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY = 24,
            ACH_ESCAPE_COP_5_TIMES = 25
        }
        private GalaxyManager _GalaxyManager;
        #region Instances
        /// <summary>
        /// Number of achievements that OnUserStatsReceived found already unlocked in storage. It is
        /// read once there, to raise totalCompleteAllAchievements to at least this count.
        /// </summary>
        private int totalAchevements = 0;
        //the stats and achievements that we are manipulating are stored in RAM rather than writing each change to disk one at a time
        //when the time is right(ie - the level completes, the player closes the game, etc), 
        //you can write everything that is in RAM to the disk by calling StoreStats
        //calling it too often can cause the GOG overlay notifications not to pop up
        private bool m_bStoreStats = false;
		/// <summary>
		/// One entry for every achievement, with fallback name and description strings that
		/// OnUserStatsReceived replaces with the service's display attributes whenever its lookup
		/// succeeds. The table reads the static R_ fields declared below, which works because
		/// static fields are initialized before any instance field initializer runs. The entries
		/// are objects, so Update, UnlockAchievement and OnUserStatsReceived change completed in
		/// place on this shared array.
		/// </summary>
		public GOGAchievement_t[] gog_Achievements = new GOGAchievement_t[] {
			new GOGAchievement_t(AchievementGOG.ACH_START_PARTY_HARD, "Start Party Hard", "Start Party Hard", R_ACH_START_PARTY_HARD),
            new GOGAchievement_t(AchievementGOG.ACH_PLAY_100_TIMES, "Clubber", "Play Party Hard 100 times", R_ACH_PLAY_100_TIMES),
            new GOGAchievement_t(AchievementGOG.ACH_KILL_1K_PEOPLE, "Butcher", "Kill 1000 people", R_ACH_KILL_1K_PEOPLE),
            new GOGAchievement_t(AchievementGOG.ACH_USE_TRAPS_50_TIMES, "Wait, It Will Be Fun", "Use traps 50 times", R_ACH_USE_TRAPS_50_TIMES),
            new GOGAchievement_t(AchievementGOG.ACH_HIDE_30_BODIES, "Garbage Collector", "Hide body 30 times", R_ACH_HIDE_BODY_30_TIMES),
            new GOGAchievement_t(AchievementGOG.ACH_PASS_LEVEL_WITHOUT_TRAPS, "Blind", "Pass level without traps 3 times", R_ACH_PASS_LEVEL_WITHOUT_TRAPS),
            new GOGAchievement_t(AchievementGOG.ACH_KILL_5_PEOPLE_IN_ROW, "Murderer", "Kill 10 people in a row", R_ACH_KILL_5_PEOPLE_IN_ROW),
            new GOGAchievement_t(AchievementGOG.ACH_KILL_10_PEOPLE_IN_ROW, "Slayer", "Kill 15 people in a row", R_ACH_KILL_10_PEOPLE_IN_ROW),
            new GOGAchievement_t(AchievementGOG.ACH_KILL_15_PEOPLE_IN_ROW, "Hellhound", "Kill 20 people in a row", R_ACH_KILL_15_PEOPLE_IN_ROW),
            new GOGAchievement_t(AchievementGOG.ACH_ESCAPE_FROM_COP, "Catch me if you can", "Escape from cop", R_ACH_ESCAPE_FROM_COP),
            new GOGAchievement_t(AchievementGOG.ACH_DIE_100_TIMES, "Unbowed", "Die 100 times", R_ACH_DIE_100_TIMES),
            new GOGAchievement_t(AchievementGOG.ACH_KILL_CALLING_COP, "Hey, Stop!", "Kill person who runs to call police 15 times", R_ACH_KILL_CALLING_COP),
            new GOGAchievement_t(AchievementGOG.ACH_KILL_VEGAS_THIEVES, "Retribution", "Kill all robers in Casino level", R_ACH_KILL_VEGAS_THIEVES),
			new GOGAchievement_t(AchievementGOG.ACH_COMPLETE_GAME, "Mmmaniac!", "Complete the game", R_ACH_COMPLETE_GAME),
			new GOGAchievement_t(AchievementGOG.ACH_LOSE_LEVEL_1_ALIVE, "Loser", "Lose level with 1 alive person", R_ACH_LOSE_LEVEL_1_ALIVE),
			new GOGAchievement_t(AchievementGOG.ACH_COMPLETE_ALL_ACHIEVEMENTS, "Lol, Really?", "Complete all achievements", R_ACH_COMPLETE_ALL_ACHIEVEMENTS),
			new GOGAchievement_t(AchievementGOG.ACH_GET_ASS_KICKING_FOR_DANCE, "I'm sexy and i know it!", "Get your ass kicked for dance", R_ACH_GET_ASS_KICKING_FOR_DANCE),
			new GOGAchievement_t(AchievementGOG.ACH_KILL_30_STUNNED, "Sweet dreams", "Kill 50 stunned persons", R_ACH_KILL_30_STUNNED),
			new GOGAchievement_t(AchievementGOG.ACH_KILL_50_WITH_HORSE, "Jokey", "Kill 50 persons with horse", R_ACH_KILL_50_WITH_HORSE),
			new GOGAchievement_t(AchievementGOG.ACH_COMPLETE_LEVEL_IN_3_MIN, "Runner", "Complete level in 3 minutes", R_ACH_COMPLETE_LEVEL_IN_3_MIN),
			new GOGAchievement_t(AchievementGOG.ACH_KILL_10_PEOPLE_WITH_CAR, "Rider on the storm", "Kill 15 persons with one car", R_ACH_KILL_10_PEOPLE_WITH_CAR),
			new GOGAchievement_t(AchievementGOG.ACH_POISON_100_PEOPLE, "Venomous rush", "Poison 100 people", R_ACH_POISON_100_PEOPLE),
			new GOGAchievement_t(AchievementGOG.ACH_COMPLETE_LEVEL_WITH_FBI, "Cunning", "Complete level with FBI", R_ACH_COMPLETE_LEVEL_WITH_FBI),
			new GOGAchievement_t(AchievementGOG.ACH_KILL_20_PEOPLE_WITHOUT_ALARM, "Shadow master", "Kill 30 people without alarm in one level", R_ACH_KILL_20_PEOPLE_WITHOUT_ALARM),
			new GOGAchievement_t(AchievementGOG.ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY, "Ninja", "Complete level without found boody", R_ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY),
			new GOGAchievement_t(AchievementGOG.ACH_ESCAPE_COP_5_TIMES, "Chase breakers", "Escape cop 5 times", R_ACH_ESCAPE_COP_5_TIMES)
		};
        /// <summary>
        /// Unlock thresholds, compared with &gt;= in Update and also stored as each entry's
        /// maxCount. A threshold of 1 means a single reported event unlocks the achievement. For
        /// example, one CompleteGame event makes totalCompleteGame 1, which meets
        /// R_ACH_COMPLETE_GAME.
        /// </summary>
        private static int R_ACH_START_PARTY_HARD              = 1;
        private static int R_ACH_PLAY_100_TIMES                = 100;
        private static int R_ACH_KILL_1K_PEOPLE                = 1000;
        private static int R_ACH_USE_TRAPS_50_TIMES            = 50;
        private static int R_ACH_HIDE_BODY_30_TIMES            = 30;
        private static int R_ACH_PASS_LEVEL_WITHOUT_TRAPS      = 3;
        private static int R_ACH_KILL_10_PEOPLE                = 10;
        private static int R_ACH_KILL_15_PEOPLE                = 15;
        /// <summary>
        /// The three streak achievements compare counts of reported streak events, so one report is
        /// enough. This class never sees a streak length, only the event that OnGameStateChange
        /// receives.
        /// </summary>
        private static int R_ACH_KILL_5_PEOPLE_IN_ROW = 1;
        private static int R_ACH_KILL_10_PEOPLE_IN_ROW = 1;
        private static int R_ACH_KILL_15_PEOPLE_IN_ROW = 1;
        private static int R_ACH_ESCAPE_FROM_COP = 1;
        private static int R_ACH_DIE_100_TIMES = 100;
        private static int R_ACH_KILL_CALLING_COP = 15;
        private static int R_ACH_KILL_VEGAS_THIEVES = 1;
        private static int R_ACH_COMPLETE_GAME = 1;
        private static int R_ACH_LOSE_LEVEL_1_ALIVE = 1;
        /// <summary>
        /// Compared against totalCompleteAllAchievements, which UnlockAchievement raises by one per
        /// unlock and OnUserStatsReceived lifts to the stored unlock count. Of the 26 entries, the
        /// 25 others must count toward it.
        /// </summary>
        private static int R_ACH_COMPLETE_ALL_ACHIEVEMENTS = 25;
        private static int R_ACH_GET_ASS_KICKING_FOR_DANCE = 1;
        /// <summary>
        /// Update unlocks ACH_KILL_30_STUNNED once totalKillStuned reaches 50, that is, on the pass
        /// after the 50th KillStuned event.
        /// </summary>
        private static int R_ACH_KILL_30_STUNNED = 50;
        private static int R_ACH_KILL_50_WITH_HORSE = 50;
        private static int R_ACH_COMPLETE_LEVEL_IN_3_MIN = 1;
        /// <summary>
        /// Compared against totalKill10PeopleWithOneCar, which each Kill10PeopleWithCar event
        /// raises by one. The first such event therefore already meets this threshold.
        /// </summary>
        private static int R_ACH_KILL_10_PEOPLE_WITH_CAR = 1;
        private static int R_ACH_POISON_100_PEOPLE = 100;
        private static int R_ACH_COMPLETE_LEVEL_WITH_FBI = 1;
        /// <summary>
        /// Compared against totalKillWithoutAlarm, so the first KillWithoutAlarm event unlocks
        /// ACH_KILL_20_PEOPLE_WITHOUT_ALARM.
        /// </summary>
        private static int R_ACH_KILL_20_PEOPLE_WITHOUT_ALARM = 1;
        private static int R_ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY = 1;
        /// <summary>
        /// Belongs to ACH_ESCAPE_COP_5_TIMES and is checked against totalEscapeFromCop5Times. That
        /// counter is raised only by EscapeCop5Times events and is separate from
        /// totalEscapeFromCop, the counter behind ACH_ESCAPE_FROM_COP.
        /// </summary>
        private static int R_ACH_ESCAPE_COP_5_TIMES = 1;
	    #endregion


        /// <summary>
        /// In-memory counters, one per tracked event. OnGameStateChange raises them and
        /// OnUserStatsReceived overwrites them from storage. The store block in Update and
        /// InitAchievementsGalaxy write them back under the same key strings used for reading, so a
        /// key must change in all three places together.
        /// </summary>
        private int totalGames = 0;
        private int totalUseTraps = 0;
        private int totalKills = 0;
        private int totalHideBodies = 0;
        private int totalPassedLevelWithoutTraps = 0;
        private int totalKill5InRow = 0;
        private int totalKill10InRow = 0;
        private int totalKill15InRow = 0;
        private int totalEscapeFromCop = 0;
        private int totalDie = 0;
        private int totalKillCollingCop = 0;
        private int totalKillVegasThieves = 0;
        private int totalCompleteGame = 0;
        private int totalLoseLevel1Alive = 0;
        /// <summary>
        /// Counts unlocks rather than a game event. UnlockAchievement raises it once for every
        /// unlock, and OnUserStatsReceived lifts it to at least the number of stored unlocks.
        /// </summary>
        private int totalCompleteAllAchievements = 0;
        private int totalAssKickingForDance = 0;
        private int totalKillStuned = 0;
        private int totalKillWithHorse = 0;
        private int totalCompleteLevelIn3Min = 0;
        private int totalKill10PeopleWithOneCar = 0;
        private int totalPoison = 0;
        private int totalCompleteLevelWithFBI = 0;
        private int totalKillWithoutAlarm = 0;
        private int totalEscapeFromCop5Times = 0;
        /// <summary>
        /// Backs ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY: Update checks it for that achievement and
        /// it is stored under that achievement's key. The event that raises it is
        /// CompleteLevelWithoutAlarm.
        /// </summary>
        private int totalCompleteLevelWithoutAlarm = 0;
        /// <summary>
        /// Read and written under ACH_COMPLETE_VAN_KILLER_LEVEL. No entry in gog_Achievements is
        /// checked against it.
        /// </summary>
        private int totalCompleteLevelVanKiller = 0;

        #region ActionMethods
        /// <summary>
        /// Events accepted by OnGameStateChange. The first three members have explicit values 0 to
        /// 2 and the rest continue from 3, so PlayGame is 3. k_EClientGameActive,
        /// k_EClientGameWinner, k_EClientGameLoser and CompleteAchievement have no case in
        /// OnGameStateChange. They change no counter there, but they still mark the stats for
        /// storing.
        /// </summary>
        public enum EClientGameState
        {
            k_EClientGameActive = 0,
            k_EClientGameWinner = 1,
            k_EClientGameLoser = 2,
            PlayGame,
            UseTrap, 
            Kill,
            HideBody,
            PassLevelWithoutTraps,
            Kill5PeopleInRow, 
            Kill10PeopleInRow, 
            Kill15PeopleInRow, 
            EscapeFromCop, 
            Die, 
            KillCallingCop, 
            KillVegasThieves,
            CompleteGame, 
            LoseLevelWith1Alive,
            CompleteAllAchievements, 
            GetAssKickingForDance,
            KillStuned, 
            KillWithHorse, 
            CompleteLevelIn3Min, 
            Kill10PeopleWithCar,
            Poison, 
            CompleteLevelWithFBI,
            KillWithoutAlarm,
            EscapeCop5Times,
            CompleteLevelWithoutAlarm,
            CompleteAchievement,
            CompleteLevelVanKiller
        };
        #endregion

        #region Initialize
        /// <summary>
        /// Set by InitAchievementsGalaxy, so Update pushes local progress to Galaxy only once, on
        /// the first frame in which the player is signed in.
        /// </summary>
        bool galaxyStored = false;
        /// <summary>
        /// Set only after Awake finishes the full setup. OnDisable relies on it to skip
        /// unregistering when setup never ran.
        /// </summary>
        bool initialized = false;
        /// <summary>
        /// The order matters. Stats are loaded from GOGUserStats before the Galaxy manager is
        /// enabled, so the first Galaxy sync in Update sends counters that already include stored
        /// progress. If GOGManager is not initialized when Awake runs, setup is skipped for this
        /// object and initialized stays false.
        /// </summary>
        private void Awake()
        {
            // A copy already registered with AchievementController takes precedence. This object
            // is destroyed and runs no setup.
            if (AchievementController.Instance.gogStatsAndAchievements != null)
            {
                Destroy(gameObject);
                return;
            }
            if (initialized)
                return;

            if (!GOGManager.Initialized)
            {
                return;
            }
            // Init has to come before OnUserStatsReceived, which reads achievements and stats
            // through GOGUserStats.
            GOGUserStats.Init();
            OnUserStatsReceived(); 

            _GalaxyManager = GetComponent<GalaxyManager>();
            _GalaxyManager.Enable();
            // Registers the Galaxy manager's per-frame update with FrameManager. OnDisable removes
            // the same delegate and disables the manager.
            FrameManager.FrameCreator.AddNormal(_GalaxyManager.UpdateStates);
            initialized = true;

        }

        #endregion


        #region Update
        /// <summary>
        /// Runs three steps every frame: a one-time Galaxy sync after sign-in, the unlock checks,
        /// and a store whenever m_bStoreStats is set. An unlock during the checks sets the flag, so
        /// it is stored in the same frame. Counters raised between frames are checked and stored on
        /// the next frame.
        /// </summary>
        void Update()
        {
            if (!GOGManager.Initialized)
            {
                return;
            }
            if (_GalaxyManager.IsSignedIn && !galaxyStored)
            {
                InitAchievementsGalaxy();
            }

            // Completed entries are skipped, and UnlockAchievement sets completed, so each
            // achievement unlocks at most once for the loaded state. For example, with totalGames
            // at 100 and neither entry completed, one pass unlocks both ACH_START_PARTY_HARD and
            // ACH_PLAY_100_TIMES.
            foreach (GOGAchievement_t achievement in gog_Achievements)
            {
                if (achievement.completed == true)
                {
                    continue;
                }
                // Each case compares one counter with one threshold. Ids without a case, such as
                // none listed here, would simply never unlock.
                switch(achievement.id)
                {
                    case AchievementGOG.ACH_START_PARTY_HARD:
                    {
                        // Any nonzero game count unlocks this entry; its R_ threshold is not
                        // consulted.
                        if (totalGames != 0)
                        {
                            UnlockAchievement(achievement); 
                        }
                        break;
                    }
                    case AchievementGOG.ACH_PLAY_100_TIMES:
                    {
                        if (totalGames >= R_ACH_PLAY_100_TIMES)
                        {
                            UnlockAchievement(achievement);
                        } 
                        break;
                    }
                    case AchievementGOG.ACH_KILL_1K_PEOPLE:
                    {
                        if (totalKills >= R_ACH_KILL_1K_PEOPLE)
                        { 
                            UnlockAchievement(achievement); 
                        }
                        break;
                    }
                    case AchievementGOG.ACH_USE_TRAPS_50_TIMES:
                    {
                        if (totalUseTraps >= R_ACH_USE_TRAPS_50_TIMES)
                        { 
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_HIDE_30_BODIES:
                    {
                        if (totalHideBodies >= R_ACH_HIDE_BODY_30_TIMES)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_PASS_LEVEL_WITHOUT_TRAPS:
                    {
                        if (totalPassedLevelWithoutTraps >= R_ACH_PASS_LEVEL_WITHOUT_TRAPS)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_KILL_5_PEOPLE_IN_ROW:
                    {
                        if (totalKill5InRow >= R_ACH_KILL_5_PEOPLE_IN_ROW)
                        { 
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_KILL_10_PEOPLE_IN_ROW:
                    {
                        if (totalKill10InRow >= R_ACH_KILL_10_PEOPLE_IN_ROW)
                        {
                            UnlockAchievement(achievement); 
                        }
                        break;
                    }
                    case AchievementGOG.ACH_KILL_15_PEOPLE_IN_ROW:
                    {
                        if (totalKill15InRow >= R_ACH_KILL_15_PEOPLE_IN_ROW)
                        {
                            UnlockAchievement(achievement);
                            // Unlocking this achievement also opens the Woodman character in the
                            // save data. CheckOpenCharacterAndCompleteAchievement does the same
                            // for unlocks loaded from storage.
                            SaveGame.SaveGameController.Instance.GetSaveGameData().OpenCharacter(NpcStatusData.PlayerTypeE.Woodman); 
                        }
                        break;
                    }
                    case AchievementGOG.ACH_ESCAPE_FROM_COP:
                    {
                        if (totalEscapeFromCop >= R_ACH_ESCAPE_FROM_COP)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_ESCAPE_COP_5_TIMES:
                    {
                        if (totalEscapeFromCop5Times >= R_ACH_ESCAPE_COP_5_TIMES)
                        {
                            UnlockAchievement(achievement);
                            // Also opens the Girl character, mirroring the load-time handling in
                            // CheckOpenCharacterAndCompleteAchievement.
                            SaveGame.SaveGameController.Instance.GetSaveGameData().OpenCharacter(NpcStatusData.PlayerTypeE.Girl); 
                        }
                        break;
                    }
                    case AchievementGOG.ACH_DIE_100_TIMES:
                    {
                        if (totalDie >= R_ACH_DIE_100_TIMES)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_KILL_CALLING_COP:
                    {
                        if (totalKillCollingCop >= R_ACH_KILL_CALLING_COP)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_KILL_VEGAS_THIEVES:
                    {
                        if (totalKillVegasThieves >= R_ACH_KILL_VEGAS_THIEVES)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_COMPLETE_GAME:
                    {
                        if (totalCompleteGame >= R_ACH_COMPLETE_GAME)
                        {
                            UnlockAchievement(achievement);
                            // Also opens the Policeman character, mirroring the load-time handling
                            // in CheckOpenCharacterAndCompleteAchievement.
                            SaveGame.SaveGameController.Instance.GetSaveGameData().OpenCharacter(NpcStatusData.PlayerTypeE.Policeman); 
                        }
                        break;
                    }
                    case AchievementGOG.ACH_LOSE_LEVEL_1_ALIVE:
                    {
                        if (totalLoseLevel1Alive >= R_ACH_LOSE_LEVEL_1_ALIVE)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_COMPLETE_ALL_ACHIEVEMENTS:
                    {
                        // totalCompleteAllAchievements grows with every unlock, including unlocks
                        // made earlier in this same pass. An entry that meets the threshold after
                        // this case has been passed is unlocked on the next frame.
                        if (totalCompleteAllAchievements >= R_ACH_COMPLETE_ALL_ACHIEVEMENTS)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_GET_ASS_KICKING_FOR_DANCE:
                    {
                        if (totalAssKickingForDance >= R_ACH_GET_ASS_KICKING_FOR_DANCE)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_KILL_30_STUNNED:
                    {
                        if (totalKillStuned >= R_ACH_KILL_30_STUNNED)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_KILL_50_WITH_HORSE:
                    {
                        if (totalKillWithHorse >= R_ACH_KILL_50_WITH_HORSE)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_COMPLETE_LEVEL_IN_3_MIN:
                    {
                        if (totalCompleteLevelIn3Min >= R_ACH_COMPLETE_LEVEL_IN_3_MIN)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_KILL_10_PEOPLE_WITH_CAR:
                    {
                        if (totalKill10PeopleWithOneCar >= R_ACH_KILL_10_PEOPLE_WITH_CAR)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_POISON_100_PEOPLE:
                    {
                        if (totalPoison >= R_ACH_POISON_100_PEOPLE)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_COMPLETE_LEVEL_WITH_FBI:
                    {
                        if (totalCompleteLevelWithFBI >= R_ACH_COMPLETE_LEVEL_WITH_FBI)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_KILL_20_PEOPLE_WITHOUT_ALARM:
                    {
                        if (totalKillWithoutAlarm >= R_ACH_KILL_20_PEOPLE_WITHOUT_ALARM)
                        {
                            UnlockAchievement(achievement);
                        }
                        break;
                    }
                    case AchievementGOG.ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY:
                    {
                        // Checks totalCompleteLevelWithoutAlarm, the counter raised by
                        // CompleteLevelWithoutAlarm events.
                        if (totalCompleteLevelWithoutAlarm >= R_ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY)
                        {
                            UnlockAchievement(achievement);
                             // Also opens the Ninja character, mirroring the load-time handling in
                             // CheckOpenCharacterAndCompleteAchievement.
                             SaveGame.SaveGameController.Instance.GetSaveGameData().OpenCharacter(NpcStatusData.PlayerTypeE.Ninja); 
                        }
                        break;
                    }
                }
            }

            //store stats if have some changes
            if (m_bStoreStats)
            {
                // Every counter is written on each store, not only the one that changed, under the
                // same keys OnUserStatsReceived reads.
                GOGUserStats.SetStat("ACH_PLAY_100_TIMES", totalGames);
                GOGUserStats.SetStat("ACH_KILL_1K_PEOPLE", totalKills);
                GOGUserStats.SetStat("ACH_USE_TRAPS_50_TIMES", totalUseTraps);
                GOGUserStats.SetStat("ACH_HIDE_30_BODIES", totalHideBodies);
                GOGUserStats.SetStat("ACH_PASS_LEVEL_WITHOUT_TRAPS", totalPassedLevelWithoutTraps);
                GOGUserStats.SetStat("ACH_KILL_5_PEOPLE_IN_ROW", totalKill5InRow);
                GOGUserStats.SetStat("ACH_KILL_10_PEOPLE_IN_ROW", totalKill10InRow);
                GOGUserStats.SetStat("ACH_KILL_15_PEOPLE_IN_ROW", totalKill15InRow);
                GOGUserStats.SetStat("ACH_ESCAPE_FROM_COP", totalEscapeFromCop);
                GOGUserStats.SetStat("ACH_DIE_100_TIMES", totalDie);
                GOGUserStats.SetStat("ACH_KILL_CALLING_COP", totalKillCollingCop);
                GOGUserStats.SetStat("ACH_KILL_VEGAS_THIEVES", totalKillVegasThieves);
                GOGUserStats.SetStat("ACH_COMPLETE_GAME", totalCompleteGame);
                GOGUserStats.SetStat("ACH_LOSE_LEVEL_1_ALIVE", totalLoseLevel1Alive);
                GOGUserStats.SetStat("ACH_COMPLETE_ALL_ACHIEVEMENTS", totalCompleteAllAchievements);
                GOGUserStats.SetStat("ACH_GET_ASS_KICKING_FOR_DANCE", totalAssKickingForDance);
                GOGUserStats.SetStat("ACH_KILL_30_STUNNED", totalKillStuned);
                GOGUserStats.SetStat("ACH_KILL_50_WITH_HORSE", totalKillWithHorse);
                GOGUserStats.SetStat("ACH_COMPLETE_LEVEL_IN_3_MIN", totalCompleteLevelIn3Min);
                GOGUserStats.SetStat("ACH_KILL_10_PEOPLE_WITH_CAR", totalKill10PeopleWithOneCar);
                GOGUserStats.SetStat("ACH_POISON_100_PEOPLE", totalPoison);
                GOGUserStats.SetStat("ACH_COMPLETE_LEVEL_WITH_FBI", totalCompleteLevelWithFBI);
                GOGUserStats.SetStat("ACH_KILL_20_PEOPLE_WITHOUT_ALARM", totalKillWithoutAlarm);
                GOGUserStats.SetStat("ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY", totalCompleteLevelWithoutAlarm);
                GOGUserStats.SetStat("ACH_ESCAPE_COP_5_TIMES", totalEscapeFromCop5Times);
                GOGUserStats.SetStat("ACH_COMPLETE_VAN_KILLER_LEVEL", totalCompleteLevelVanKiller);
                // Galaxy receives the same values only while the player is signed in. In this
                // block ACH_COMPLETE_VAN_KILLER_LEVEL is written only to GOGUserStats.
                if (_GalaxyManager.IsSignedIn)
                {
                    _GalaxyManager.SetStatInt(totalGames, "ACH_PLAY_100_TIMES");
                    _GalaxyManager.SetStatInt(totalKills, "ACH_KILL_1K_PEOPLE");
                    _GalaxyManager.SetStatInt(totalUseTraps, "ACH_USE_TRAPS_50_TIMES");
                    _GalaxyManager.SetStatInt(totalHideBodies, "ACH_HIDE_30_BODIES");
                    _GalaxyManager.SetStatInt(totalPassedLevelWithoutTraps, "ACH_PASS_LEVEL_WITHOUT_TRAPS");
                    _GalaxyManager.SetStatInt(totalKill5InRow, "ACH_KILL_5_PEOPLE_IN_ROW");
                    _GalaxyManager.SetStatInt(totalKill10InRow, "ACH_KILL_10_PEOPLE_IN_ROW");
                    _GalaxyManager.SetStatInt(totalKill15InRow, "ACH_KILL_15_PEOPLE_IN_ROW");
                    _GalaxyManager.SetStatInt(totalEscapeFromCop, "ACH_ESCAPE_FROM_COP");
                    _GalaxyManager.SetStatInt(totalDie, "ACH_DIE_100_TIMES");
                    _GalaxyManager.SetStatInt(totalKillCollingCop, "ACH_KILL_CALLING_COP");
                    _GalaxyManager.SetStatInt(totalKillVegasThieves, "ACH_KILL_VEGAS_THIEVES");
                    _GalaxyManager.SetStatInt(totalCompleteGame, "ACH_COMPLETE_GAME");
                    _GalaxyManager.SetStatInt(totalLoseLevel1Alive, "ACH_LOSE_LEVEL_1_ALIVE");
                    _GalaxyManager.SetStatInt(totalCompleteAllAchievements, "ACH_COMPLETE_ALL_ACHIEVEMENTS");
                    _GalaxyManager.SetStatInt(totalAssKickingForDance, "ACH_GET_ASS_KICKING_FOR_DANCE");
                    _GalaxyManager.SetStatInt(totalKillStuned, "ACH_KILL_30_STUNNED");
                    _GalaxyManager.SetStatInt(totalKillWithHorse, "ACH_KILL_50_WITH_HORSE");
                    _GalaxyManager.SetStatInt(totalCompleteLevelIn3Min, "ACH_COMPLETE_LEVEL_IN_3_MIN");
                    _GalaxyManager.SetStatInt(totalKill10PeopleWithOneCar, "ACH_KILL_10_PEOPLE_WITH_CAR");
                    _GalaxyManager.SetStatInt(totalPoison, "ACH_POISON_100_PEOPLE");
                    _GalaxyManager.SetStatInt(totalCompleteLevelWithFBI, "ACH_COMPLETE_LEVEL_WITH_FBI");
                    _GalaxyManager.SetStatInt(totalKillWithoutAlarm, "ACH_KILL_20_PEOPLE_WITHOUT_ALARM");
                    _GalaxyManager.SetStatInt(totalCompleteLevelWithoutAlarm, "ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY");
                    _GalaxyManager.SetStatInt(totalEscapeFromCop5Times, "ACH_ESCAPE_COP_5_TIMES"); 
                }
                    // Commits the values set above to GOGUserStats.
                    bool bSuccess = GOGUserStats.StoreStats();

                    // A failed store leaves m_bStoreStats set, so the whole block, including every
                    // SetStat, runs again on the next frame until a store succeeds.
                    m_bStoreStats = !bSuccess;
                    if (!m_bStoreStats)
                    {
                        // Runs only after the GOGUserStats store succeeded, and passes the Galaxy
                        // manager to StoreStats.
                        GOGUserStats.StoreStats(_GalaxyManager); 
                    }
            }
        }
        /// <summary>
        /// Delegates to the static GalaxyManager check, so it does not depend on Awake having set
        /// up this object.
        /// </summary>
        public bool HasDLC2()
        {
            return GalaxyManager.HasDLC2();
        }
        ///-----------------------------------------------------------------------------
		//  Purpose : show achievement in UI
		///-----------------------------------------------------------------------------
		private void UnlockAchievement(GOGAchievement_t achievement)
		{  
			// Marked first, so later passes of the Update loop skip this entry even while the
			// calls below are still running.
			achievement.completed = true;
            // The enum name of the id is the achievement key on both services. Galaxy is told only
            // while the player is signed in; otherwise InitAchievementsGalaxy sends the unlock
            // after sign-in.
            GOGUserStats.SetAchievement(achievement.id.ToString());
            if(_GalaxyManager.IsSignedIn)
            {
                _GalaxyManager.SetAchievement(achievement.id.ToString()); 
            }
           
            // Every unlock feeds the all-achievements counter. Example: with 24 unlocks counted,
            // the last of the 25 others gives 25, which meets R_ACH_COMPLETE_ALL_ACHIEVEMENTS and
            // unlocks that entry on the next pass.
            OnGameStateChange(EClientGameState.CompleteAllAchievements);
            // Reports the unlock to analytics under the id's enum name.
            GameAnalyticsController.CompleteAchievementEvent(achievement.id.ToString());

            // Store stats on the next update.
            m_bStoreStats = true;
            App.View.Gui.AchievementPopUp.ShowAchievement(achievement);
		}

        //-----------------------------------------------------------------------------
        // Purpose: Count game events for the stats & achievements.
        //-----------------------------------------------------------------------------
        public void OnGameStateChange(EClientGameState eNewState)
        {
            switch (eNewState)
            {
                case EClientGameState.PlayGame:
                {
                    totalGames++;
                    break;
                }
                case EClientGameState.Kill:
                {
                    totalKills++;
                    break;
                }
                case EClientGameState.UseTrap:
                {
                    totalUseTraps++;
                    break;
                }
                case EClientGameState.HideBody:
                {
                    totalHideBodies++;
                    break;
                }
                case EClientGameState.PassLevelWithoutTraps:
                {
                    totalPassedLevelWithoutTraps++;
                    break;
                }
                case EClientGameState.Kill5PeopleInRow:
                {
                    totalKill5InRow++;
                    break;
                }
                case EClientGameState.Kill10PeopleInRow:
                {
                    totalKill10InRow++;
                    break;
                }
                case EClientGameState.Kill15PeopleInRow:
                {
                    totalKill15InRow++;
                    break;
                }
                case EClientGameState.EscapeFromCop:
                {
                    totalEscapeFromCop++;
                    break;
                }
                case EClientGameState.Die:
                {
                    totalDie++;
                    break;
                }
                case EClientGameState.KillCallingCop:
                {
                    totalKillCollingCop++;
                    break;
                }
                case EClientGameState.KillVegasThieves:
                {
                    totalKillVegasThieves++;
                    break;
                }
                case EClientGameState.CompleteGame:
                {
                    totalCompleteGame++;
                    break;
                }
                case EClientGameState.LoseLevelWith1Alive:
                {
                    totalLoseLevel1Alive++;
                    break;
                }
                case EClientGameState.CompleteAllAchievements:
                {
                    // Also reached from UnlockAchievement, once per unlock.
                    totalCompleteAllAchievements++;
                    break;
                }
                case EClientGameState.GetAssKickingForDance:
                {
                    totalAssKickingForDance++;
                    break;
                }
                case EClientGameState.KillStuned:
                {
                    totalKillStuned++;
                    break;
                }
                case EClientGameState.KillWithHorse:
                {
                    totalKillWithHorse++;
                    break;
                }
                case EClientGameState.CompleteLevelIn3Min:
                {
                    totalCompleteLevelIn3Min++;
                    break;
                }
                case EClientGameState.Kill10PeopleWithCar:
                {
                    totalKill10PeopleWithOneCar++;
                    break;
                }
                case EClientGameState.Poison:
                {
                    totalPoison++;
                    break;
                }
                case EClientGameState.CompleteLevelWithFBI:
                {
                    totalCompleteLevelWithFBI++;
                    break;
                }
                case EClientGameState.KillWithoutAlarm:
                {
                    totalKillWithoutAlarm++;
                    break;
                }
                case EClientGameState.CompleteLevelWithoutAlarm:
                {
                    // This counter backs ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY in Update and in
                    // storage.
                    totalCompleteLevelWithoutAlarm++;
                    break;
                }
                case EClientGameState.EscapeCop5Times:
                {
                    totalEscapeFromCop5Times++;
                    break;
                }
                case EClientGameState.CompleteLevelVanKiller:
                {
                    // Stored under ACH_COMPLETE_VAN_KILLER_LEVEL. No unlock check reads it.
                    totalCompleteLevelVanKiller++; 
                    break;
                }
            }

            // Set on every call, including states that have no case, so the next Update writes all
            // counters.
            m_bStoreStats = true;
        }

        //-----------------------------------------------------------------------------
        // Purpose: Get the latest stats and achievements from the server.
        //-----------------------------------------------------------------------------
        private void OnUserStatsReceived()
        {
            // Without GOGManager nothing is loaded, and AchievementController's
            // SetInitAchievements is not set either.
            if (!GOGManager.Initialized)
            {
                return;
            }
            // Load achievements
            foreach (GOGAchievement_t achievement in gog_Achievements)
            {
                // The out argument writes directly into the entry's completed field, so the array
                // element itself changes. C# requires the call to assign that field whether or not
                // it succeeds. Only on success are the display strings, the unlock count and the
                // character check applied.
                bool bSuccess = GOGUserStats.GetAchievement(achievement.id.ToString(), out achievement.completed);
                if (bSuccess)
                {
                    // Display strings from the service replace the fallback texts in
                    // gog_Achievements. These are the texts the entry carries when it is later
                    // shown.
                    achievement.name = GOGUserStats.GetAchievementDisplayAttribute(achievement.id.ToString(), "name");
                    achievement.description = GOGUserStats.GetAchievementDisplayAttribute(achievement.id.ToString(), "desc");
                    if (achievement.completed)
                    {
                        // Counts stored unlocks. The count is used after the stats load to correct
                        // the all-achievements counter.
                        totalAchevements++;
                    }
                    // Opens characters tied to achievements that storage already reports as
                    // unlocked.
                    CheckOpenCharacterAndCompleteAchievement(achievement); 
                }
            }

            // Stored values replace the in-memory counters, read under the same keys the store
            // block in Update writes.
            GOGUserStats.GetStat("ACH_PLAY_100_TIMES", out totalGames);
            GOGUserStats.GetStat("ACH_KILL_1K_PEOPLE", out totalKills);
            GOGUserStats.GetStat("ACH_USE_TRAPS_50_TIMES", out totalUseTraps);
            GOGUserStats.GetStat("ACH_HIDE_30_BODIES", out totalHideBodies);
            GOGUserStats.GetStat("ACH_PASS_LEVEL_WITHOUT_TRAPS", out totalPassedLevelWithoutTraps);
            GOGUserStats.GetStat("ACH_KILL_5_PEOPLE_IN_ROW", out totalKill5InRow);
            GOGUserStats.GetStat("ACH_KILL_10_PEOPLE_IN_ROW", out totalKill10InRow);
            GOGUserStats.GetStat("ACH_KILL_15_PEOPLE_IN_ROW", out totalKill15InRow);
            GOGUserStats.GetStat("ACH_ESCAPE_FROM_COP", out totalEscapeFromCop);
            GOGUserStats.GetStat("ACH_DIE_100_TIMES", out totalDie);
            GOGUserStats.GetStat("ACH_KILL_CALLING_COP", out totalKillCollingCop);
            GOGUserStats.GetStat("ACH_KILL_VEGAS_THIEVES", out totalKillVegasThieves);
            GOGUserStats.GetStat("ACH_COMPLETE_GAME", out totalCompleteGame);
            GOGUserStats.GetStat("ACH_LOSE_LEVEL_1_ALIVE", out totalLoseLevel1Alive);
            GOGUserStats.GetStat("ACH_COMPLETE_ALL_ACHIEVEMENTS", out totalCompleteAllAchievements);
            GOGUserStats.GetStat("ACH_GET_ASS_KICKING_FOR_DANCE", out totalAssKickingForDance);
            GOGUserStats.GetStat("ACH_KILL_30_STUNNED", out totalKillStuned);
            GOGUserStats.GetStat("ACH_KILL_50_WITH_HORSE", out totalKillWithHorse);
            GOGUserStats.GetStat("ACH_COMPLETE_LEVEL_IN_3_MIN", out totalCompleteLevelIn3Min);
            GOGUserStats.GetStat("ACH_KILL_10_PEOPLE_WITH_CAR", out totalKill10PeopleWithOneCar);
            GOGUserStats.GetStat("ACH_POISON_100_PEOPLE", out totalPoison);
            GOGUserStats.GetStat("ACH_COMPLETE_LEVEL_WITH_FBI", out totalCompleteLevelWithFBI);
            GOGUserStats.GetStat("ACH_KILL_20_PEOPLE_WITHOUT_ALARM", out totalKillWithoutAlarm);
            GOGUserStats.GetStat("ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY", out totalCompleteLevelWithoutAlarm);
            GOGUserStats.GetStat("ACH_ESCAPE_COP_5_TIMES", out totalEscapeFromCop5Times);
            GOGUserStats.GetStat("ACH_COMPLETE_VAN_KILLER_LEVEL", out totalCompleteLevelVanKiller);

            // Keeps the all-achievements counter at least as high as the number of stored unlocks.
            // For example, a stored counter of 3 while 5 achievements are unlocked becomes 5, and
            // setting m_bStoreStats writes the raised value on the next Update.
            if (totalCompleteAllAchievements < totalAchevements)
            {
                totalCompleteAllAchievements = totalAchevements;
                m_bStoreStats = true;
            }

            // Tells AchievementController that achievements and stats have been loaded.
            AchievementController.Instance.SetInitAchievements = true;
        }

        /// <summary>
        /// Pushes local progress to Galaxy. Each achievement completed locally but not reported as
        /// set by Galaxy is set there, then the counters are sent. Setting m_bStoreStats makes the
        /// next store block in Update run, whose success path calls StoreStats(_GalaxyManager).
        /// Setting galaxyStored makes Update call this only once.
        /// </summary>
        public void InitAchievementsGalaxy()
        {
            foreach (GOGAchievement_t achievement in gog_Achievements)
            {
                if (achievement.completed && _GalaxyManager.GetAchievement(achievement.id.ToString()) == false)
                {
                    _GalaxyManager.SetAchievement(achievement.id.ToString());
                }
            }
            _GalaxyManager.SetStatInt(totalGames, "ACH_PLAY_100_TIMES");
            _GalaxyManager.SetStatInt(totalKills, "ACH_KILL_1K_PEOPLE");
            _GalaxyManager.SetStatInt(totalUseTraps, "ACH_USE_TRAPS_50_TIMES");
            _GalaxyManager.SetStatInt(totalHideBodies, "ACH_HIDE_30_BODIES");
            _GalaxyManager.SetStatInt(totalPassedLevelWithoutTraps, "ACH_PASS_LEVEL_WITHOUT_TRAPS");
            _GalaxyManager.SetStatInt(totalKill5InRow, "ACH_KILL_5_PEOPLE_IN_ROW");
            _GalaxyManager.SetStatInt(totalKill10InRow, "ACH_KILL_10_PEOPLE_IN_ROW");
            _GalaxyManager.SetStatInt(totalKill15InRow, "ACH_KILL_15_PEOPLE_IN_ROW");
            _GalaxyManager.SetStatInt(totalEscapeFromCop, "ACH_ESCAPE_FROM_COP");
            _GalaxyManager.SetStatInt(totalDie, "ACH_DIE_100_TIMES");
            _GalaxyManager.SetStatInt(totalKillCollingCop, "ACH_KILL_CALLING_COP");
            _GalaxyManager.SetStatInt(totalKillVegasThieves, "ACH_KILL_VEGAS_THIEVES");
            _GalaxyManager.SetStatInt(totalCompleteGame, "ACH_COMPLETE_GAME");
            _GalaxyManager.SetStatInt(totalLoseLevel1Alive, "ACH_LOSE_LEVEL_1_ALIVE");
            _GalaxyManager.SetStatInt(totalCompleteAllAchievements, "ACH_COMPLETE_ALL_ACHIEVEMENTS");
            _GalaxyManager.SetStatInt(totalAssKickingForDance, "ACH_GET_ASS_KICKING_FOR_DANCE");
            _GalaxyManager.SetStatInt(totalKillStuned, "ACH_KILL_30_STUNNED");
            _GalaxyManager.SetStatInt(totalKillWithHorse, "ACH_KILL_50_WITH_HORSE");
            _GalaxyManager.SetStatInt(totalCompleteLevelIn3Min, "ACH_COMPLETE_LEVEL_IN_3_MIN");
            _GalaxyManager.SetStatInt(totalKill10PeopleWithOneCar, "ACH_KILL_10_PEOPLE_WITH_CAR");
            _GalaxyManager.SetStatInt(totalPoison, "ACH_POISON_100_PEOPLE");
            _GalaxyManager.SetStatInt(totalCompleteLevelWithFBI, "ACH_COMPLETE_LEVEL_WITH_FBI");
            _GalaxyManager.SetStatInt(totalKillWithoutAlarm, "ACH_KILL_20_PEOPLE_WITHOUT_ALARM");
            _GalaxyManager.SetStatInt(totalCompleteLevelWithoutAlarm, "ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY");
            _GalaxyManager.SetStatInt(totalEscapeFromCop5Times, "ACH_ESCAPE_COP_5_TIMES"); 
            m_bStoreStats = true;
            galaxyStored = true;
        }

        /// <summary>
        /// Applies character unlocks for achievements loaded as completed; entries that are not
        /// completed return at once. Each character opens only when save data exists and the
        /// character is not already open, so repeated loads do not open it again. Achievements
        /// other than the four listed need no action here.
        /// </summary>
        private void CheckOpenCharacterAndCompleteAchievement(GOGAchievement_t ach)
        {
            if (!ach.completed)
            {
                return;
            }
            switch (ach.id)
            {
                case AchievementGOG.ACH_COMPLETE_GAME:
                    {
                        if (SaveGame.SaveGameController.Instance.SaveGameDataExists() &&
                            !SaveGame.SaveGameController.Instance.GetSaveGameData().IsOpenCharacter(NpcStatusData.PlayerTypeE.Policeman))
                        {
                            SaveGame.SaveGameController.Instance.GetSaveGameData().OpenCharacter(NpcStatusData.PlayerTypeE.Policeman);
                        }; break;
                    }
                case AchievementGOG.ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY:
                    {
                        if (SaveGame.SaveGameController.Instance.SaveGameDataExists() &&
                            !SaveGame.SaveGameController.Instance.GetSaveGameData().IsOpenCharacter(NpcStatusData.PlayerTypeE.Ninja))
                        {
                            SaveGame.SaveGameController.Instance.GetSaveGameData().OpenCharacter(NpcStatusData.PlayerTypeE.Ninja);
                        }; break;
                    }
                case AchievementGOG.ACH_ESCAPE_COP_5_TIMES:
                    {
                        if (SaveGame.SaveGameController.Instance.SaveGameDataExists() &&
                            !SaveGame.SaveGameController.Instance.GetSaveGameData().IsOpenCharacter(NpcStatusData.PlayerTypeE.Girl))
                        {
                            SaveGame.SaveGameController.Instance.GetSaveGameData().OpenCharacter(NpcStatusData.PlayerTypeE.Girl);
                        }; break;
                    }
                case AchievementGOG.ACH_KILL_15_PEOPLE_IN_ROW:
                    {
                        if (SaveGame.SaveGameController.Instance.SaveGameDataExists() &&
                            !SaveGame.SaveGameController.Instance.GetSaveGameData().IsOpenCharacter(NpcStatusData.PlayerTypeE.Woodman))
                        {
                            SaveGame.SaveGameController.Instance.GetSaveGameData().OpenCharacter(NpcStatusData.PlayerTypeE.Woodman);
                        }; break;
                    }


            }
        }




        /// <summary>
        /// A mutable reference type shared by the table, the Update loop and the pop-up. Being a
        /// class matters: OnUserStatsReceived passes completed by out from a foreach variable, and
        /// Update and UnlockAchievement mark completion through that variable. With a struct, the
        /// out call would not compile and the other changes would not reach the array.
        /// </summary>
        public class GOGAchievement_t
        {
            public AchievementGOG id; // id of achievement
            public string name; // achievement header
            public string description; // achievement description
            public bool completed; // is achievement completed
            public int maxCount; // max x in "You have accomplished 15 of x Kill Rebels."

            public GOGAchievement_t(AchievementGOG id, string name, string desc, int max)
            {
                this.id = id;
                this.name = name;
                this.description = desc;
                this.maxCount = max;
                // New entries start uncompleted. OnUserStatsReceived then applies the stored
                // state.
                this.completed = false;
            }
        }
        #endregion

        /// <summary>
        /// Undoes the registration made in Awake, but only in a GOG build and only after Awake
        /// finished setup. A duplicate destroyed in Awake, or an object that skipped setup because
        /// GOGManager was not ready, returns early.
        /// </summary>
        public void OnDisable()
        {
            if (!GameOptionsController.Instance.IsGOG)
            {
                return;
            }
            if (!initialized)
            {
                return;
            }
            FrameManager.FrameCreator.RemoveNormal(_GalaxyManager.UpdateStates);
            _GalaxyManager.Disable();
        }
    }

}
