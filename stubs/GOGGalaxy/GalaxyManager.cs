// Stand-in for the GOG Galaxy SDK's manager: a sign-in service, signed in once enabled, that keeps achievements and stats in memory.
using System.Collections.Generic;
using UnityEngine;

public class GalaxyManager : MonoBehaviour
{
    private static bool hasDLC2;

    private bool signedIn;
    private readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();
    private readonly Dictionary<string, int> stats = new Dictionary<string, int>();

    public bool IsSignedIn
    {
        get { return signedIn; }
    }

    /// <summary>
    /// The store's answer for the DLC chapter: not owned unless a test's own call says so.
    /// </summary>
    public static bool HasDLC2()
    {
        return hasDLC2;
    }

    public static void SetDLC2Owned(bool owned)
    {
        hasDLC2 = owned;
    }

    public void Enable()
    {
        signedIn = true;
    }

    public void Disable()
    {
        signedIn = false;
    }

    public void UpdateStates()
    {
    }

    public bool GetAchievement(string name)
    {
        bool unlocked;
        return achievements.TryGetValue(name, out unlocked) && unlocked;
    }

    public void SetAchievement(string name)
    {
        achievements[name] = true;
    }

    public void SetStatInt(int value, string name)
    {
        stats[name] = value;
    }

    public bool StoreStatsAndAchievements()
    {
        return true;
    }
}
