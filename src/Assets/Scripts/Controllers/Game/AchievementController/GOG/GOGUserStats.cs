/*
 * Keeps achievement progress in a static dictionary and saves it to a binary file under the game's
 * persistent data folder. Init reads that file once, or builds every entry at zero progress from
 * the default table when the file is absent. Before Init the dictionary is empty, so every lookup
 * misses. The string-keyed setters and getters find an entry by comparing each key's enum name
 * with the given string, and StoreStats writes the whole dictionary back. Loading passes every
 * type named in the file through AchievementSaveBinder, which throws on any type outside the
 * accepted set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.AchievementController.GOG {
public class GOGUserStats  {
   
    /// <summary>
    /// Every lookup scans this object and Save serializes it; a successful Load replaces it with
    /// the file's contents.
    /// </summary>
    public static GOGAchievement_File ach_file = new GOGAchievement_File(new Dictionary<GOGStatsAndAchievements.AchievementGOG, GOGAchievement_Save>());
    /// <summary>
    /// Only InitDictionary fills this, and it then hands the same dictionary to ach_file. After a
    /// successful Load it stays empty and is not the dictionary being read.
    /// </summary>
    public static Dictionary<GOGStatsAndAchievements.AchievementGOG, GOGAchievement_Save> g_achievements = new Dictionary<GOGStatsAndAchievements.AchievementGOG, GOGAchievement_Save>();

    /// <summary>
    /// Default entries, one per achievement: id, display name, description and the maxCount that
    /// caps progress. InitDictionary adds them with Dictionary.Add, so a repeated id would throw.
    /// </summary>
    public static GOGStatsAndAchievements.GOGAchievement_t[] gog_Achievements = new GOGStatsAndAchievements.GOGAchievement_t[]
    {
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_START_PARTY_HARD, "Start Party Hard", "Start Party Hard", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_PLAY_100_TIMES, "Clubber", "Play Party Hard 100 times", 100),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_KILL_1K_PEOPLE, "Butcher", "Kill 1000 people", 1000),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_USE_TRAPS_50_TIMES, "Wait, It Will Be Fun", "Use traps 50 times", 50),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_HIDE_30_BODIES, "Garbage Collector", "Hide body 30 times", 30),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_PASS_LEVEL_WITHOUT_TRAPS, "Blind", "Pass level without traps 3 times", 3),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_KILL_5_PEOPLE_IN_ROW, "Murderer", "Kill 5 people in a row", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_KILL_10_PEOPLE_IN_ROW, "Slayer", "Kill 10 people in a row", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_KILL_15_PEOPLE_IN_ROW, "Hellhound", "Kill 15 people in a row", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_ESCAPE_FROM_COP, "Catch me if you can", "Escape from cop", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_DIE_100_TIMES, "Unbowed", "Die 100 times", 100),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_KILL_CALLING_COP, "Hey, Stop!", "Kill person who runs to call police 15 times", 15),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_KILL_VEGAS_THIEVES, "Retribution", "Kill all robbers in Casino level", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_COMPLETE_GAME, "Mmmaniac!", "Complete the game", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_LOSE_LEVEL_1_ALIVE, "Loser", "Lose level with 1 alive person", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_COMPLETE_ALL_ACHIEVEMENTS, "Lol, Really?", "Complete all achievements", 25),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_GET_ASS_KICKING_FOR_DANCE, "I'm sexy and i know it!", "Get your ass kicked for dance", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_KILL_30_STUNNED, "Sweet dreams", "Kill 50 stunned persons", 50),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_KILL_50_WITH_HORSE, "Jokey", "Kill 50 persons with horse", 50),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_COMPLETE_LEVEL_IN_3_MIN, "Runner", "Complete level in 3 minutes", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_KILL_10_PEOPLE_WITH_CAR, "Rider on the storm", "Kill 15 persons with one car", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_POISON_100_PEOPLE, "Venomous rush", "Poison 100 people", 100),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_COMPLETE_LEVEL_WITH_FBI, "Cunning", "Complete level with FBI", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_KILL_20_PEOPLE_WITHOUT_ALARM, "Shadow master", "Kill 30 people without alarm in one level", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_COMPLETE_LEVEL_WITHOUT_FOUND_BODY, "Ninja", "Complete level without found body", 1),
        new GOGStatsAndAchievements.GOGAchievement_t(GOGStatsAndAchievements.AchievementGOG.ACH_ESCAPE_COP_5_TIMES, "Chase breakers", "Escape cop 5 times", 1)
    };

    /// <summary>
    /// Makes Init read the file or build defaults once per run. It is set only after that step
    /// finishes without throwing.
    /// </summary>
    private static bool isInited = false;

	public GOGUserStats() {
	}

	/// <summary>
	/// Matches the entry whose enum name equals statName exactly, case included; an unknown name
	/// changes nothing.
	/// </summary>
	public static void SetStat(string statName, int nData) {

        foreach (KeyValuePair<GOGStatsAndAchievements.AchievementGOG, GOGAchievement_Save> pair in ach_file.g_achievements)
        {
            if (pair.Key.ToString().Equals(statName))
            {
                pair.Value.progress = nData;
                // Clamps only from above: with maxCount 100, an nData of 150 stores 100, while a
                // negative nData is kept as given. completed is left unchanged even when progress
                // reaches maxCount.
                if (pair.Value.maxCount < nData)
                {
                    pair.Value.progress = pair.Value.maxCount;
                }
                break;
            }
        }
    }

	/// <summary>
	/// Writes the local file. It returns true whenever Save returns, since Save has no false path.
	/// </summary>
	public static bool StoreStats() {

        return Save(); 
    }

	/// <summary>
	/// Hands storing to the given manager and returns its result; the local file is not written
	/// here.
	/// </summary>
	public static bool StoreStats(GalaxyManager manager) {

		return manager.StoreStatsAndAchievements();
	}

	/// <summary>
	/// Fills progress to maxCount and marks the entry completed; within this class this is the only
	/// place completed becomes true. Nothing reaches disk until StoreStats runs, and an unknown
	/// name changes nothing.
	/// </summary>
	public static void SetAchievement(string achievementName) {

        foreach (KeyValuePair<GOGStatsAndAchievements.AchievementGOG, GOGAchievement_Save> achievement in ach_file.g_achievements)
        {
            if (achievement.Key.ToString().Equals(achievementName))
            {
                achievement.Value.progress = achievement.Value.maxCount;
                achievement.Value.completed = true;
                break;
            }
        }
    }

	/// <summary>
	/// The out value and the return value always match. An unknown name yields false for both, so
	/// it cannot be told apart from an achievement not yet done.
	/// </summary>
	public static bool GetAchievement(string achievementName, out bool completed) {
        foreach (KeyValuePair<GOGStatsAndAchievements.AchievementGOG, GOGAchievement_Save> achievement in ach_file.g_achievements)
        {
            if (achievement.Key.ToString().Equals(achievementName))
            {
                completed = achievement.Value.completed;
                return achievement.Value.completed;
            }
        }
        completed = false;
        return false;
    }

	/// <summary>
	/// attribute must be exactly "name" or "desc"; any other value, or an unknown achievementName,
	/// returns an empty string.
	/// </summary>
	public static string GetAchievementDisplayAttribute(string achievementName, string attribute) {
        foreach (KeyValuePair<GOGStatsAndAchievements.AchievementGOG, GOGAchievement_Save> achievement in ach_file.g_achievements)
        {
            if (achievement.Key.ToString().Equals(achievementName))
            {
                // If the name matches but attribute is neither value, the loop keeps going, finds
                // no other match and ends at the empty string.
                if (attribute.Equals("name"))
                {
                    return achievement.Value.name;
                } else if (attribute.Equals("desc"))
                {
                    return achievement.Value.description;
                }
            }
        }
        return string.Empty;
    }

	/// <summary>
	/// Reports the matching entry's progress, or 0 for an unknown name, which reads the same as an
	/// entry with no progress.
	/// </summary>
	public static void GetStat(string statName, out int total) {

        foreach (KeyValuePair<GOGStatsAndAchievements.AchievementGOG, GOGAchievement_Save> achievement in ach_file.g_achievements)
        {
            if (achievement.Key.ToString().Equals(statName))
            {
                total = achievement.Value.progress;
                return;
            }
        }
        total = 0;
    }    

    public static void Init() {

        // If Load throws, for a damaged file or a type the binder rejects, the exception leaves
        // Init with isInited still false, so a later call tries again.
        if (!isInited)
        {
            // A loaded file is used as it is; entries from the default table are not merged into
            // it.
            if (!Load())
            {
                InitDictionary();
            }
            isInited = true;
        }
    }

    /// <summary>
    /// Builds zero-progress entries from gog_Achievements into g_achievements, then points ach_file
    /// at that same dictionary, so changes made through either name land in one place.
    /// </summary>
    private static void InitDictionary()
    {
        // Setting default save values
        foreach (GOGStatsAndAchievements.GOGAchievement_t v in gog_Achievements)
        {
            g_achievements.Add(v.id, new GOGAchievement_Save(v.id, v.name, v.description, 0, v.maxCount));
        }
        ach_file.g_achievements = g_achievements;
    }

    private static bool Save() {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create replaces any existing file, so each call writes the full current dictionary
        // over the previous one.
        FileStream file = File.Create(Application.persistentDataPath + "/stnemeveihca.gd");
        // Serializes ach_file as a whole, which needs GOGAchievement_File, GOGAchievement_Save and
        // their field types to be serializable.
        bf.Serialize(file, ach_file);
        file.Close();
        // Failures surface as exceptions, never as a false result.
        return true;
    }

    private static bool Load()
    {
        if (File.Exists(Application.persistentDataPath + "/stnemeveihca.gd"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // Without a binder BinaryFormatter would resolve any type the file names; with this
            // one, each type is checked first.
            bf.Binder = new AchievementSaveBinder();
            using (FileStream file = File.Open(Application.persistentDataPath + "/stnemeveihca.gd", FileMode.Open))
            {
                // The cast throws if the file's root object is of another type. The loaded object
                // replaces ach_file whole.
                ach_file = (GOGAchievement_File)bf.Deserialize(file);
            }
            return true;
        }
        else
        {
            // A missing file is the only false result, and Init then builds the defaults.
            return false;
        }
    }
}

// Only lets the save file name the game's own types and generic collections.
internal sealed class AchievementSaveBinder : SerializationBinder
{
    /// <summary>
    /// The formatter calls this for each type name in the stream. It returns the resolved type or
    /// throws SerializationException.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        // Compares only the simple assembly name, so version and key in the full name play no
        // part.
        string name = new AssemblyName(assemblyName).Name;
        // Accepts the assembly that holds GOGAchievement_File, or the core library when the type
        // sits in System.Collections.Generic. For example, a Dictionary passes by its prefix, and
        // its arguments are then checked below.
        bool allowed = name == typeof(GOGAchievement_File).Assembly.GetName().Name
            || (name == typeof(object).Assembly.GetName().Name && typeName.StartsWith("System.Collections.Generic."));
        if (!allowed)
        {
            throw new SerializationException("Unexpected type in save file: " + typeName);
        }
        // With throwOnError set to true, an unresolvable name throws instead of returning null.
        Type type = Type.GetType(typeName + ", " + assemblyName, true);
        // The generic arguments, of the type or of an array's element, are named inside typeName
        // with their own assemblies, so each one must pass the same check.
        Type element = type;
        while (element.HasElementType)
        {
            element = element.GetElementType();
        }
        foreach (Type argument in element.GetGenericArguments())
        {
            // The result is discarded; the call is made only for its exception. For
            // Dictionary<AchievementGOG, GOGAchievement_Save>, both arguments pass if they live in
            // the same assembly as GOGAchievement_File. Nested generic arguments are checked
            // recursively in the same way.
            BindToType(argument.Assembly.FullName, argument.FullName);
        }
        return type;
    }
}

}
