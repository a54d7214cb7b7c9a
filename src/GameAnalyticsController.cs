/*
 * Static helpers that send Unity Analytics custom events for level results, character and
 * achievement unlocks, restarts and tutorial progress. Most methods build a parameter dictionary
 * and call Analytics.CustomEvent, and several also write a debug log line. The unlock methods send
 * a second event whose name carries the value itself.
 */
using System.Collections.Generic;

using Assets.Scripts.Npc;

using UnityEngine;

using UnityEngine.Analytics;

// ReSharper disable once CheckNamespace
public class GameAnalyticsController : MonoBehaviour
{
    /// <summary>
    /// The completion percentage uses integer math: 3 killed of 8 gives 300 / 8 = 37. With maxCount
    /// 0 it stays 0 rather than dividing by zero.
    /// </summary>
    static public void GameOverEvent(int levelNum, 
                                     NpcStatusData.PlayerTypeE character, 
                                     int time, 
                                     int points,
                                     string cause, 
                                     int killed, 
                                     int maxCount)
    {
        Debug.Log("GameAnalyticsController::GameOverEvent");

        int prc = 0;
        if (maxCount > 0)
        {
            prc = killed * 100 / maxCount;
        }

        Analytics.CustomEvent("gameOver", new Dictionary<string, object>
        {
            { "level", levelNum },
            { "character", character.ToString() },
            { "time", time },
            { "points", points },
            { "cause", cause},
            { "persentComplete", prc },
            { "killed", killed },
            { "maxCount", maxCount }
        });
    }

    static public void WinLevelEvent(int levelNum,
                                     NpcStatusData.PlayerTypeE character,
                                     int time, 
                                     int points,
                                     int maxCount)
    {
        Debug.Log("GameAnalyticsController::WinLevelEvent");

        Analytics.CustomEvent("winLevel", new Dictionary<string, object>
        {
            { "level", levelNum },
            { "character", character.ToString() },
            { "time", time },
            { "points", points },
            { "maxCount", maxCount }
        });
    }

    static public void StartLevelEvent(int levelNum,
                                     NpcStatusData.PlayerTypeE character, 
                                     int maxCount)
    {
        Debug.Log("GameAnalyticsController::StartLevelEvent");

        Analytics.CustomEvent("startLevel", new Dictionary<string, object>
        {
            { "level", levelNum },
            { "character", character.ToString() },
            { "maxCount", maxCount }
        });
    }


    /// <summary>
    /// Sends a generic event with the character as a parameter, plus a second event named
    /// "openCharacter_" followed by the enum name. The second event carries only one empty-string
    /// placeholder pair.
    /// </summary>
    static public void OpenCharacterEvent(NpcStatusData.PlayerTypeE character)
    {
        Debug.Log("GameAnalyticsController::StartLevelEvent");

        Analytics.CustomEvent("openCharacter", new Dictionary<string, object>
        {
            { "character", character.ToString() }
        });

        Analytics.CustomEvent("openCharacter_"+character, new Dictionary<string, object>
        {
            { string.Empty, string.Empty }
        }
            );
    }

    /// <summary>
    /// Same two-event pattern as OpenCharacterEvent, keyed by the achievement id.
    /// </summary>
    static public void CompleteAchievementEvent(string id)
    {

        Analytics.CustomEvent("completeAchievement", new Dictionary<string, object>
        {
            { "achievement", id }
        });

        Analytics.CustomEvent("completeAchievement_" + id, new Dictionary<string, object>
        {
            { string.Empty, string.Empty }
        }
            );
    }



    static public void PublishWorkshopLevelEvent()
    {
    }

    static public void UpdateWorkshopLevelEvent()
    {
    }

    /// <summary>
    /// Events with no data still pass a dictionary holding one empty-string pair.
    /// </summary>
    static public void RestartGameEvent()
    {
        Analytics.CustomEvent("restartGame", new Dictionary<string, object>
        {
            { string.Empty, string.Empty }
        }
            );
    }

    /// <summary>
    /// step is sent as the only parameter of playTutorial.
    /// </summary>
    static public void PlayTutorialEvent(int step)
    {
        Debug.Log("GameAnalyticsController::PlayTutorialEvent " + step);

        Analytics.CustomEvent("playTutorial", new Dictionary<string, object>
        {
            { "step", step }
        });
    }

    static public void CompleteTutorialEvent()
    {
        Debug.Log("GameAnalyticsController::CompleteTutorialEvent");

        Analytics.CustomEvent("completeTutorial", new Dictionary<string, object>
        {
            { string.Empty, string.Empty }
        }
            );
    }

    static public void StartTutorialEvent()
    {
        Debug.Log("GameAnalyticsController::CompleteTutorialEvent");

        Analytics.CustomEvent("startTutorial", new Dictionary<string, object>
        {
            { string.Empty, string.Empty }
        }
            );
    }     
}
