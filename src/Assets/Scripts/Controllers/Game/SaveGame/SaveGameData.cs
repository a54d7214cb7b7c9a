/*
 * Holds the progress that SaveGameController writes and reads as key=value lines. ToLines writes
 * the two level numbers, the comma-joined open levels and characters, then three lines per level
 * record. FromLines reads them back in any order, starting from the defaults but with both lists
 * emptied. NextLevel moves the level to open by LevelManager's table. GetCurrentLevelData finds
 * its record by the played level, so callers set PlayedLevelNum before using it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Npc;

namespace Assets.Scripts.Controllers.Game.SaveGame
{
    /// <summary>
    /// The player's progress: the level to open (CurrentLevelNum) and the level being played
    /// (PlayedLevelNum), the opened levels and characters, and a record per completed level.
    /// Written as key=value lines by SaveGameController.
    /// </summary>
    public class SaveGameData
    {
        public int CurrentLevelNum;
        public int PlayedLevelNum;

        /// <summary>
        /// Level numbers as ints, so the bonus and DLC numbers (21 to 25) sit in the same list as
        /// the story; NextLevel adds a number only once.
        /// </summary>
        private List<int> openLevels = new List<int>();
        private List<NpcStatusData.PlayerTypeE> openCharacters = new List<NpcStatusData.PlayerTypeE>();
        /// <summary>
        /// Records keyed by level number, made on demand by GetCurrentLevelData or by FromLines
        /// when a "LevelN." key is read.
        /// </summary>
        private Dictionary<int, SaveLevelData> levels = new Dictionary<int, SaveLevelData>();

        public SaveGameData()
        {
            // FromLines builds on these defaults and keeps the level numbers at 0 when the file
            // has no line for them.
            ResetSaveGameToDefault();
        }

        /// <summary>
        /// A new game: the tutorial is the only open level and the common character the only one
        /// to play.
        /// </summary>
        public void ResetSaveGameToDefault()
        {
            CurrentLevelNum = 0;
            PlayedLevelNum = 0;
            openLevels.Clear();
            openLevels.Add((int) LevelManager.Levels.Lvl00);
            openCharacters.Clear();
            openCharacters.Add(NpcStatusData.PlayerTypeE.Common);
            levels.Clear();
        }

        public bool IsLevelOpen(LevelManager.Levels level)
        {
            return openLevels.Contains((int) level);
        }

        /// <summary>
        /// The highest open level of the story (levels 0 to 13).
        /// </summary>
        public int GetStoryLevelNum()
        {
            // The filter leaves out the bonus and DLC levels, so with open levels {0, 1, 2, 21}
            // the result is 2, not 21.
            return openLevels.Where(e => e <= (int) LevelManager.Levels.Lvl13).Max();
        }

        public bool IsOpenCharacter(NpcStatusData.PlayerTypeE character)
        {
            return openCharacters.Contains(character);
        }

        public void OpenCharacter(NpcStatusData.PlayerTypeE character)
        {
            if (openCharacters.Contains(character))
            {
                // An already open character returns here, so the analytics event is sent only the
                // first time a character opens.
                return;
            }

            openCharacters.Add(character);
            GameAnalyticsController.OpenCharacterEvent(character);
        }

        /// <summary>
        /// The record of the level being played, made on first use.
        /// </summary>
        public SaveLevelData GetCurrentLevelData()
        {
            SaveLevelData data;
            // Keyed by PlayedLevelNum, not CurrentLevelNum, so the record follows the level
            // actually being played even when it differs from the level to open.
            if (!levels.TryGetValue(PlayedLevelNum, out data))
            {
                data = new SaveLevelData();
                levels.Add(PlayedLevelNum, data);
            }

            return data;
        }

        /// <summary>
        /// Opens the level that follows the played one and makes it the level to open. The last
        /// level of a chapter has none, and the save stays where it is.
        /// </summary>
        public void NextLevel()
        {
            // Traced through the table: played level 12 gives 13, 13 wraps back to 1, and 21 or 25
            // gives -1, which returns below and leaves CurrentLevelNum unchanged.
            int next = LevelManager.GetNextLevelNum(PlayedLevelNum);
            if (next < 0)
            {
                return;
            }

            if (!openLevels.Contains(next))
            {
                openLevels.Add(next);
            }

            // Only the level to open moves; PlayedLevelNum stays until the caller sets it for the
            // next level.
            CurrentLevelNum = next;
        }

        public LevelManager.Levels GetLevel()
        {
            // The cast does not check the number, so a value outside Levels comes back as an
            // unnamed enum value.
            return (LevelManager.Levels) CurrentLevelNum;
        }

        public List<string> ToLines()
        {
            List<string> lines = new List<string>();
            lines.Add("CurrentLevelNum=" + CurrentLevelNum);
            lines.Add("PlayedLevelNum=" + PlayedLevelNum);
            // Enum names and numbers are joined with commas, e.g. "OpenLevels=0,1,2" and
            // "OpenCharacters=Common".
            lines.Add("OpenLevels=" + string.Join(",", openLevels.Select(e => e.ToString()).ToArray()));
            lines.Add("OpenCharacters=" + string.Join(",", openCharacters.Select(e => e.ToString()).ToArray()));
            foreach (KeyValuePair<int, SaveLevelData> pair in levels)
            {
                // Each record gives three lines named after its level, e.g. "Level3.Time=95",
                // "Level3.Score=40" and "Level3.Characters=Common".
                lines.Add("Level" + pair.Key + ".Time=" + pair.Value.Time);
                lines.Add("Level" + pair.Key + ".Score=" + pair.Value.Score);
                lines.Add("Level" + pair.Key + ".Characters=" + string.Join(",", pair.Value.CompletedCharacters.Select(e => e.ToString()).ToArray()));
            }

            return lines;
        }

        public static SaveGameData FromLines(string[] lines)
        {
            SaveGameData data = new SaveGameData();
            // The constructor's defaults are cleared so the lists hold only what the file lists; a
            // file with no OpenLevels line leaves no level open.
            data.openLevels.Clear();
            data.openCharacters.Clear();

            foreach (string line in lines)
            {
                // Lines without '=' are skipped; the split is at the first '=', so the value keeps
                // any later ones.
                int eq = line.IndexOf('=');
                if (eq < 0)
                {
                    continue;
                }

                string key = line.Substring(0, eq);
                string value = line.Substring(eq + 1);
                // RemoveEmptyEntries turns "OpenLevels=" into no items instead of one empty string
                // that int.Parse would reject.
                string[] items = value.Split(new char[] {','}, StringSplitOptions.RemoveEmptyEntries);

                if (key == "CurrentLevelNum")
                {
                    data.CurrentLevelNum = int.Parse(value);
                }
                else if (key == "PlayedLevelNum")
                {
                    data.PlayedLevelNum = int.Parse(value);
                }
                else if (key == "OpenLevels")
                {
                    data.openLevels.AddRange(items.Select(e => int.Parse(e)));
                }
                else if (key == "OpenCharacters")
                {
                    data.openCharacters.AddRange(items.Select(e => ParseCharacter(e)));
                }
                else if (key.StartsWith("Level"))
                {
                    int dot = key.IndexOf('.');
                    // The number sits between "Level" and the dot: for "Level12.Score" the dot is
                    // at 7, Substring(5, 2) gives "12" and field is "Score".
                    int levelNum = int.Parse(key.Substring(5, dot - 5));
                    string field = key.Substring(dot + 1);

                    SaveLevelData level;
                    if (!data.levels.TryGetValue(levelNum, out level))
                    {
                        level = new SaveLevelData();
                        data.levels.Add(levelNum, level);
                    }

                    if (field == "Time")
                    {
                        level.Time = int.Parse(value);
                    }
                    else if (field == "Score")
                    {
                        level.Score = int.Parse(value);
                    }
                    else if (field == "Characters")
                    {
                        level.CompletedCharacters.AddRange(items.Select(e => ParseCharacter(e)));
                    }
                }
            }

            return data;
        }

        private static NpcStatusData.PlayerTypeE ParseCharacter(string name)
        {
            // Characters are stored by enum name, as ToLines writes them; Enum.Parse throws
            // ArgumentException on a name the enum lacks.
            return (NpcStatusData.PlayerTypeE) Enum.Parse(typeof(NpcStatusData.PlayerTypeE), name);
        }
    }
}
