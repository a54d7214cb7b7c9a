using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    /// <summary>
    /// The story's level table: the status flags of each level number, the level that follows
    /// it and its objective text. Level 0 is the tutorial, 1 to 12 the story, 13 the credits
    /// level that wraps back to 1, 21 the bonus chapter and 22 to 25 the DLC chapter.
    /// </summary>
    public static class LevelManager
    {
        public enum Levels
        {
            Lvl00 = 0,
            Lvl01 = 1,
            Lvl02 = 2,
            Lvl03 = 3,
            Lvl04 = 4,
            Lvl05 = 5,
            Lvl06 = 6,
            Lvl07 = 7,
            Lvl08 = 8,
            Lvl09 = 9,
            Lvl10 = 10,
            Lvl11 = 11,
            Lvl12 = 12,
            Lvl13 = 13,
            Lvl21 = 21,
            Lvl22 = 22,
            Lvl23 = 23,
            Lvl24 = 24,
            Lvl25 = 25
        }

        public enum LevelStatusE
        {
            ShowCredits,
            ZoomFactor2x,
            TwitchIntegration,
            TutorialLevel,
            CanBeCompletedIn3Min,
            CanProcessFinishLevelAchievements
        }

        private class LevelInfo
        {
            public int Next;
            public string Message;
            public LevelStatusE[] Statuses;

            public LevelInfo(int next, string message, params LevelStatusE[] statuses)
            {
                Next = next;
                Message = message;
                Statuses = statuses;
            }
        }

        private const int NoNextLevel = -1;

        private const string TutorialMessage = "Learn to move, hide bodies and use traps";
        private const string PartyMessage = "Kill everyone at the party";
        private const string CreditsMessage = "The story is over: enjoy the last party";

        private static readonly LevelStatusE[] StoryStatuses = new LevelStatusE[]
        {
            LevelStatusE.TwitchIntegration,
            LevelStatusE.CanBeCompletedIn3Min,
            LevelStatusE.CanProcessFinishLevelAchievements
        };

        private static readonly Dictionary<int, LevelInfo> Table = new Dictionary<int, LevelInfo>()
        {
            {0, new LevelInfo(1, TutorialMessage, LevelStatusE.TutorialLevel)},
            {1, new LevelInfo(2, PartyMessage, StoryStatuses)},
            {2, new LevelInfo(3, PartyMessage, StoryStatuses)},
            {3, new LevelInfo(4, PartyMessage, StoryStatuses)},
            {4, new LevelInfo(5, PartyMessage, StoryStatuses)},
            {5, new LevelInfo(6, PartyMessage, StoryStatuses)},
            {6, new LevelInfo(7, PartyMessage, StoryStatuses)},
            {7, new LevelInfo(8, PartyMessage, StoryStatuses)},
            {8, new LevelInfo(9, PartyMessage, StoryStatuses)},
            {9, new LevelInfo(10, PartyMessage, StoryStatuses)},
            {10, new LevelInfo(11, PartyMessage, StoryStatuses)},
            {11, new LevelInfo(12, PartyMessage, StoryStatuses)},
            {12, new LevelInfo(13, PartyMessage, StoryStatuses)},
            {13, new LevelInfo(1, CreditsMessage, LevelStatusE.ShowCredits)},
            {21, new LevelInfo(NoNextLevel, PartyMessage, StoryStatuses)},
            {22, new LevelInfo(23, PartyMessage, StoryStatuses)},
            {23, new LevelInfo(24, PartyMessage, StoryStatuses)},
            {24, new LevelInfo(25, PartyMessage, StoryStatuses)},
            {25, new LevelInfo(NoNextLevel, PartyMessage, StoryStatuses)}
        };

        /// <summary>
        /// The data of the last loaded level file; cleared to make the next load read it again.
        /// </summary>
        public static TextAsset LastLoadedData;

        public static bool CompareToStatus(int levelNum, LevelStatusE status)
        {
            LevelInfo info;
            if (!Table.TryGetValue(levelNum, out info))
            {
                return false;
            }

            return System.Array.IndexOf(info.Statuses, status) >= 0;
        }

        /// <summary>
        /// The level that follows levelNum, or -1 when the chapter ends with it.
        /// </summary>
        public static int GetNextLevelNum(int levelNum)
        {
            LevelInfo info;
            if (!Table.TryGetValue(levelNum, out info))
            {
                return NoNextLevel;
            }

            return info.Next;
        }

        /// <summary>
        /// The objective text (an English key for Lang.Transl) of the level being played.
        /// </summary>
        public static string LevelMessage
        {
            get
            {
                LevelInfo info;
                if (!Table.TryGetValue(GameController.Instance.currentLevelNum, out info))
                {
                    return string.Empty;
                }

                return info.Message;
            }
        }

        /// <summary>
        /// The placeholder levels have no fog of war, so there is nothing to take down.
        /// </summary>
        public static void DestructWarFog()
        {
        }
    }
}
