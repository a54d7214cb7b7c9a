/*
 * Plays whole levels through the World harness: a new game from the title screen, and for any
 * level other than 0 a reload into that level. Pause, score, death, win, newspaper tip, ambulance,
 * mute and timer behaviour are then read back from the screen text, the log and the save data.
 * Game and Save are shortcuts to the controller singletons, and Guests lists the non-player NPCs.
 * Because those singletons carry state from one test to the next, each test begins with
 * StartLevel.
 */
using System.Linq;
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Npc;
using Assets.Scripts.Npc.Vehicle;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class LevelTests
{
    // A new game from the title screen (past the intro), then, for another level, a reload into it.
    private static void StartLevel(int level)
    {
        World.Start();
        World.Press(KeyCode.Return);
        World.Step(5);
        World.Press(KeyCode.Return);
        // Each 100-step wait lets a level load before the test acts, and the reload below waits
        // the same.
        World.Step(100);
        if (level != 0)
        {
            GameController.Instance.currentLevelNum = level;
            // Any other level is reached by setting the level number and reloading, not through
            // the menus.
            GameController.Instance.ReloadLevel(false);
            World.Step(100);
        }
    }

    private static GameController Game
    {
        get { return GameController.Instance; }
    }

    private static SaveGameData Save
    {
        get { return SaveGameController.Instance.GetSaveGameData(); }
    }

    private static NpcBase[] Guests()
    {
        return NpcController.GetNpcList().Where(e => !e.StatusData.IsPlayer).ToArray();
    }

    [Fact]
    public void NewGame_ReachesLevel_EscapePauses_ResumeCloses()
    {
        StartLevel(0);

        // Level 0 shows its level message and a score of 0, logs its music, and puts the objective
        // controller under the GUI container.
        Assert.Contains(Lang.Transl(LevelManager.LevelMessage), World.Screen());
        Assert.Same(Game.GuiContainer.transform, Object.FindObjectOfType<LevelObjectiveController>().transform.parent);
        Assert.Contains("0", World.Screen());
        Assert.True(World.Logged("PlayAudio Music Audio/Music/Level0"));

        World.Press(KeyCode.Escape);
        Assert.True(Gui.GamePauseScrn.IsShow());
        Assert.Contains("RESUME", World.Screen());

        // Return picks the first pause entry, RESUME; five steps later the pause screen is closed
        // and the game is no longer paused.
        World.Press(KeyCode.Return);
        World.Step(5);
        Assert.False(Gui.GamePauseScrn.IsShow());
        Assert.False(Game.Paused);
        Assert.DoesNotContain("RESUME", World.Screen());
    }

    [Fact]
    public void EscapeOnPause_Resumes_AndDoesNotReopenInTheSameFrame()
    {
        StartLevel(0);

        // The second Escape closes the pause screen, and two more steps show it did not reopen
        // from that same press.
        World.Press(KeyCode.Escape);
        World.Press(KeyCode.Escape);
        World.Step(2);

        Assert.False(Gui.GamePauseScrn.IsShow());
        Assert.False(Game.Paused);
    }

    [Fact]
    public void PauseRestart_ReloadsTheSameLevelThroughMainMenu()
    {
        StartLevel(3);
        var oldRoot = GameObject.Find("AssetRoot");

        World.Press(KeyCode.Escape);
        // Down and then Return pick the second pause entry, which restarts the level.
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        World.Step(30);

        Assert.True(World.Logged("restartGame"));
        // The check uses == rather than Assert.Null, so UnityEngine.Object's equality decides
        // whether the old level root is gone.
        Assert.True(oldRoot == null);
        Assert.NotNull(GameObject.Find("AssetRoot"));
        Assert.NotNull(Object.FindObjectOfType<AppLoaderMainMenu>());
        Assert.Equal(3, Game.currentLevelNum);
        Assert.Equal(3, Save.PlayedLevelNum);
        Assert.False(Gui.GamePauseScrn.IsShow());
    }

    [Fact]
    public void AddScore_ShowsOnTheScoreGui()
    {
        StartLevel(0);

        // 150 plus 50 trap points gives 200, and no 0 is left anywhere on screen.
        Game.AddScore(150);
        Game.AddScoreTraps(50);

        Assert.Contains("200", World.Screen());
        Assert.DoesNotContain("0", World.Screen());
    }

    [Fact]
    public void LastPlayerDies_DeadMessageWithKilledOfTotal_KeyReloadsWithScore0()
    {
        StartLevel(0);
        Game.AddScore(220);
        Guests()[0].Kill();
        Game.AddKilled();
        Guests()[1].Kill();
        // Two guests are killed and counted; the dead screen reports them against a total of five.
        Game.AddKilled();

        NpcController.GetPlayer(1).Kill();
        Game.LooseGame();

        Assert.Contains("YOU ARE DEAD", World.Screen());
        Assert.Contains("KILLED 2 / 5", World.Screen());
        var oldRoot = GameObject.Find("AssetRoot");
        // A Space 20 steps after the death does not reload, since the old root is still there.
        // Only the Space after the restart prompt reloads, and the score shown goes from 220 back
        // to 0.
        World.Press(KeyCode.Space);
        World.Step(20);
        Assert.False(oldRoot == null);

        World.Step(40);
        Assert.Contains("PRESS ANY KEY TO RESTART", World.Screen());
        World.Press(KeyCode.Space);
        World.Step(20);

        Assert.True(oldRoot == null);
        Assert.DoesNotContain("YOU ARE DEAD", World.Screen());
        Assert.DoesNotContain("220", World.Screen());
        Assert.Contains("0", World.Screen());
    }

    [Fact]
    public void NewspaperTip_ShowsItsText_HideAndAReloadHideIt()
    {
        StartLevel(0);

        Game.SetNewsPaperTip(NewspaperMessage.NewsTipE.HideTheBodies);
        Game.ShowNewsPaperTip();
        Assert.Contains("HideTheBodies", World.Screen());
        Game.HideNewsPaperTip();
        Assert.DoesNotContain("HideTheBodies", World.Screen());

        Game.ShowNewsPaperTip();
        // A tip still showing is gone after a level reload.
        Game.ReloadLevel(false);
        World.Step(100);
        Assert.DoesNotContain("HideTheBodies", World.Screen());
    }

    [Fact]
    public void WinGame_OnLevelWithCutscene_SavesAdvances_WinScreenLeavesForCutscene()
    {
        StartLevel(3);
        // A score of 100 before the win: the level record stores it plus ScoreTimeBonus and lists
        // Common as completed, and the current level moves from 3 to 4 at once.
        Game.AddScore(100);

        Game.WinGame();
        Game.PlayWinDanceGameBeh();
        Assert.Equal(4, Save.CurrentLevelNum);
        var record = Save.GetCurrentLevelData();
        Assert.Contains(NpcStatusData.PlayerTypeE.Common, record.CompletedCharacters);
        Assert.Equal(100 + Game.ScoreTimeBonus, record.Score);

        // After 181 steps the win screen shows KILLS and TOTAL from that score.
        World.Step(181);
        Assert.True(Gui.WinScrn.IsShow());
        Assert.Contains("KILLS 100", World.Screen());
        Assert.Contains("TOTAL " + (100 + Game.ScoreTimeBonus), World.Screen());

        // Space leaves for a scene with an EnterPointCutscene set to PavementWalk, and the loader
        // action is set to OpenBoardScreen.
        World.Press(KeyCode.Space);
        World.Step(20);

        Assert.NotNull(GameObject.Find("EnterPointCutscene"));
        Assert.Equal(CutsceneController.CutscenesEn.PavementWalk, EnterPointCutscene.Cutscene);
        Assert.Equal(AppLoaderMainMenu.AppLoaderAction.OpenBoardScreen, AppLoaderMainMenu.appLoaderAction);
    }

    [Fact]
    public void WinGame_OnLevel12_CompletesTheStory()
    {
        StartLevel(12);

        Game.WinGame();
        Game.PlayWinDanceGameBeh();
        // Winning level 12 moves both the current and the played level to 13 and, within 200
        // steps, goes to the Underground cutscene without the win screen.
        World.Step(200);

        Assert.Equal(13, Save.CurrentLevelNum);
        Assert.Equal(13, Save.PlayedLevelNum);
        Assert.False(Gui.WinScrn.IsShow());
        Assert.NotNull(GameObject.Find("EnterPointCutscene"));
        Assert.Equal(CutsceneController.CutscenesEn.Underground, EnterPointCutscene.Cutscene);
    }

    [Fact]
    public void CheckAmbulance_AsksForADoctorPerReportedBody_AtMostFour()
    {
        StartLevel(0);

        Game.CheckAmbulance();
        Assert.Empty(NpcVehicleController.Instance.Vehicles);

        // Every guest is reported as a body; a single Doctor vehicle comes with exactly four
        // doctors and nothing else, and its drive-out condition is OnAllSpawnedNpcNull.
        Game.AddInvestigationBody(Guests().ToList());
        Game.CheckAmbulance();

        var vehicle = NpcVehicleController.Instance.Vehicles.Single();
        Assert.Equal(NpcVehicleBaseAi.VehicleAiSubTypeE.Doctor, vehicle.SubType);
        Assert.Equal(4, vehicle.NpcList.Count(e => e == NpcAiController.NpcAiTypeE.Doctor));
        Assert.Equal(4, vehicle.NpcList.Count);
        Assert.Equal(NpcVehicleBaseAi.DriveOutConditionE.OnAllSpawnedNpcNull, vehicle.DriveOutCondition);
    }

    [Fact]
    public void MuteKey_SwitchesMuteOnAndOff()
    {
        StartLevel(0);

        World.Press(KeyCode.M);
        Assert.True(Game.Muted);
        World.Press(KeyCode.M);
        Assert.False(Game.Muted);
    }

    [Fact]
    public void AdrenalinKillerTimer_CountsDown_AndExplodesThePlayerAtZero()
    {
        StartLevel(0);
        var player = NpcController.GetPlayer(1);
        player.StatusData.PlayerType = NpcStatusData.PlayerTypeE.AdrenalinKiller;

        // The timer starts at 3:00 once the player is an AdrenalinKiller; changing it by 179
        // leaves 0:01.
        GameController.InitStatemanTimer();
        Assert.Contains("3:00", World.Screen());

        GameController.ChangeStatmenTimer(179);
        Assert.Contains("0:01", World.Screen());
        // The player is still alive after 30 steps, and after 31 more is dead with 0:00 on screen.
        World.Step(30);
        Assert.False(player.StatusData.IsDead);
        World.Step(31);

        Assert.True(player.StatusData.IsDead);
        Assert.Contains("0:00", World.Screen());
    }
}
