/*
 * Runs the achievement rules through the World harness and checks unlock counts, the pop-up and
 * log line, the stored file and its reload after a restart. Send feeds one event to
 * AchievementController a given number of times and then steps two frames; PlayLevel places its
 * events between a PlayGame event and ProcessAchievementFinishLevel. Done reads one entry's
 * completed flag from the controller's GOG list. The shared Engine collection makes xUnit run
 * these tests one at a time, since they all use the static World and the controller singletons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game.AchievementController.GOG;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Npc;
using UnityEngine;
using Xunit;
using Gog = Assets.Scripts.Controllers.Game.AchievementController.GOG.GOGStatsAndAchievements;

[Collection("Engine")]
public class AchievementTests
{
    private static bool Done(Gog.AchievementGOG id)
    {
        // First throws InvalidOperationException when no entry has the id, so a wrong id fails the
        // test instead of reading as not done.
        return AchievementController.Instance.gogStatsAndAchievements.gog_Achievements.First(a => a.id == id).completed;
    }

    private static void Send(Gog.EClientGameState state, int times)
    {
        for (int i = 0; i < times; i++)
        {
            AchievementController.Instance.ProcessAchievement(state);
        }
        World.Step(2);
    }

    // A level as the game plays it: started, its events, then won.
    private static void PlayLevel(params Gog.EClientGameState[] events)
    {
        Send(Gog.EClientGameState.PlayGame, 1);
        foreach (Gog.EClientGameState e in events)
        {
            Send(e, 1);
        }
        AchievementController.Instance.ProcessAchievementFinishLevel();
        World.Step(2);
    }

    [Fact]
    public void FirstLevel_UnlocksStartAchievement_PopUp_File_Event_AndDoneAfterRestart()
    {
        GOGStatsAndAchievements.GOGAchievement_t first = GOGUserStats.gog_Achievements[0];
        World.Start();
        World.Press(KeyCode.Return);
        World.Step(2);
        World.Press(KeyCode.Space);
        World.Step(3);

        Assert.Contains(first.name, World.Screen());
        Assert.True(World.Logged("completeAchievement achievement=" + first.id));
        // The unlock is already written to stnemeveihca.gd in World.DataPath before any restart;
        // the Done check after World.Restart relies on that stored file.
        Assert.True(File.Exists(Path.Combine(World.DataPath, "stnemeveihca.gd")));
        // 180 steps later the pop-up text is gone, so it is shown only for a limited time.
        World.Step(180);
        Assert.DoesNotContain(first.name, World.Screen());

        World.Restart();
        Assert.True(Done(first.id));
        // Three Down presses and Return pick the fourth title entry, the achievement list, whose
        // row reads name, description, 1/1 and DONE.
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        Assert.Contains(first.name + " - " + first.description + "  1/1  DONE", World.Screen());
    }

    [Fact]
    public void AchievementFile_WithAForeignType_IsRefused()
    {
        World.Start(null, false);
        using (FileStream file = File.Create(Path.Combine(World.DataPath, "stnemeveihca.gd")))
        {
            // The file holds an ArrayList with a string instead of achievement data, and Init must
            // throw SerializationException rather than load it.
            new BinaryFormatter().Serialize(file, new ArrayList { "x" });
        }

        Assert.Throws<SerializationException>(() => GOGUserStats.Init());

        using (FileStream file = File.Create(Path.Combine(World.DataPath, "stnemeveihca.gd")))
        {
            // The refusal must also hold for a generic List whose element type is Uri.
            new BinaryFormatter().Serialize(file, new List<Uri> { new Uri("http://localhost/") });
        }
        Assert.Throws<SerializationException>(() => GOGUserStats.Init());
    }

    [Fact]
    public void Events_UnlockAtTheirThresholds()
    {
        World.Start();

        // The trap achievement stays open after 49 uses and completes on the 50th, and its title
        // then shows on screen.
        Send(Gog.EClientGameState.UseTrap, 49);
        Assert.False(Done(Gog.AchievementGOG.ACH_USE_TRAPS_50_TIMES));
        Send(Gog.EClientGameState.UseTrap, 1);
        Assert.True(Done(Gog.AchievementGOG.ACH_USE_TRAPS_50_TIMES));
        Assert.Contains("Wait, It Will Be Fun", World.Screen());

        // Same boundary for hidden bodies: 29 leave it open and the 30th completes it.
        Send(Gog.EClientGameState.HideBody, 29);
        Assert.False(Done(Gog.AchievementGOG.ACH_HIDE_30_BODIES));
        Send(Gog.EClientGameState.HideBody, 1);
        Assert.True(Done(Gog.AchievementGOG.ACH_HIDE_30_BODIES));

        Send(Gog.EClientGameState.EscapeFromCop, 1);
        Assert.True(Done(Gog.AchievementGOG.ACH_ESCAPE_FROM_COP));
        Assert.False(Done(Gog.AchievementGOG.ACH_ESCAPE_COP_5_TIMES));
    }

    [Fact]
    public void LastOfTheOtherAchievements_UnlocksCompleteAll_OnTheNextFrame_ShownAsDone()
    {
        World.Start();
        // Every achievement except escape-from-cop and complete-all is set, so one EscapeFromCop
        // event later supplies the last of the others.
        foreach (GOGStatsAndAchievements.GOGAchievement_t a in GOGUserStats.gog_Achievements)
        {
            if (a.id != Gog.AchievementGOG.ACH_ESCAPE_FROM_COP && a.id != Gog.AchievementGOG.ACH_COMPLETE_ALL_ACHIEVEMENTS)
            {
                GOGUserStats.SetAchievement(a.id.ToString());
            }
        }
        // StoreStats writes the flags and Restart reloads them; two steps after the restart
        // complete-all is still open, so loading alone does not unlock it.
        GOGUserStats.StoreStats();
        World.Restart();
        World.Step(2);
        Assert.False(Done(Gog.AchievementGOG.ACH_COMPLETE_ALL_ACHIEVEMENTS));

        AchievementController.Instance.ProcessAchievement(Gog.EClientGameState.EscapeFromCop);
        World.Step(2);

        Assert.True(Done(Gog.AchievementGOG.ACH_COMPLETE_ALL_ACHIEVEMENTS));
        // After 200 steps the list is opened, and the complete-all row reads 25/25 DONE.
        World.Step(200);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        Assert.Contains("Lol, Really? - Complete all achievements  25/25  DONE", World.Screen());
    }

    [Fact]
    public void FinishLevel_CountsOnlyLevelsPassedWithoutTraps()
    {
        World.Start();

        // The first level uses a trap; three trap-free levels follow, and the achievement is
        // unlocked only after the third of them, whether or not kills or hidden bodies happen in
        // those levels.
        PlayLevel(Gog.EClientGameState.Kill, Gog.EClientGameState.UseTrap);
        PlayLevel(Gog.EClientGameState.Kill);
        PlayLevel();
        Assert.False(Done(Gog.AchievementGOG.ACH_PASS_LEVEL_WITHOUT_TRAPS));

        PlayLevel(Gog.EClientGameState.HideBody);
        Assert.True(Done(Gog.AchievementGOG.ACH_PASS_LEVEL_WITHOUT_TRAPS));
    }

    [Fact]
    public void CompleteGame_ThroughTheSteamPath_UnlocksAndOpensPoliceman()
    {
        World.Start();
        // A new save is made first, so Policeman starts closed and the change can be seen.
        SaveGameController.Instance.CreateNewSaveGameData();
        Assert.False(SaveGameController.Instance.GetSaveGameData().IsOpenCharacter(NpcStatusData.PlayerTypeE.Policeman));

        // A Steam enum value is passed, yet the GOG completion flag, the opened Policeman
        // character and the openCharacter log line all follow from it.
        AchievementController.Instance.ProcessAchievement(SteamStatsAndAchievements.EClientGameState.CompleteGame);
        World.Step(2);

        Assert.True(Done(Gog.AchievementGOG.ACH_COMPLETE_GAME));
        Assert.True(SaveGameController.Instance.GetSaveGameData().IsOpenCharacter(NpcStatusData.PlayerTypeE.Policeman));
        Assert.True(World.Logged("openCharacter character=Policeman"));
    }
}
