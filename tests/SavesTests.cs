/*
 * Follows a save game through the title menus, the cutscene scene and into a level. It also checks
 * how SaveGameData moves from level to level. StartWithProgress writes a save that has level 1
 * open and restarts on it, so the title menu offers CONTINUE as its first entry. PassCutscene
 * waits for the cutscene scene, checks it names the expected cutscene, skips it and lets the level
 * load. LevelTable_FollowsTheChapters and NextLevel_OpensTheFollowingLevel_AndKeepsThePlayedOne
 * call LevelManager and SaveGameData directly to check the level numbers behind the chapters.
 */
using System.IO;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Npc;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SavesTests
{
    private const string TutorialObjective = "Learn to move, hide bodies and use traps";

    /// <summary>
    /// Returns the controller's current data object, so each call sees changes made since the last
    /// one.
    /// </summary>
    private static SaveGameData Save()
    {
        return SaveGameController.Instance.GetSaveGameData();
    }

    // A save that has opened level 1, then a fresh start of the program on it.
    private static void StartWithProgress()
    {
        World.Start();
        SaveGameController.Instance.CreateNewSaveGameData();
        // NextLevel from the new save's level 0 opens level 1, as the theory case (0, 1) below
        // also shows.
        Save().NextLevel();
        SaveGameController.Instance.Save();
        World.Restart();
    }

    // The cutscene placeholder names the cutscene; any key goes on to the level.
    private static void PassCutscene(string name)
    {
        // Two frames let the cutscene scene load before its placeholder text is read. The three
        // after the key press let the next scene start.
        World.Step(2);
        Assert.Contains(name, World.Screen());
        World.Press(KeyCode.Space);
        World.Step(3);
    }

    [Fact]
    public void NewGame_WithoutSave_SavesLevel0_ShowsIntro_ThenTheTutorialStarts()
    {
        World.Start();
        Assert.False(SaveGameController.Instance.SaveGameDataExists());

        // Without a save the cursor starts on NEW GAME, so one Return starts the game at once,
        // with no prompt.
        World.Press(KeyCode.Return);

        Assert.Equal(0, Save().CurrentLevelNum);
        Assert.Contains("CurrentLevelNum=0", File.ReadAllText(Path.Combine(World.DataPath, "savegame.txt")));
        PassCutscene("Intro");
        Assert.True(World.Logged("_instance.currentLevelNum=0"));
        Assert.Contains(TutorialObjective, World.Screen());
    }

    [Fact]
    public void NewGame_WithProgress_Asks_NoKeepsTheSave_YesKeepsACopyAndResets()
    {
        StartWithProgress();
        string savePath = Path.Combine(World.DataPath, "savegame.txt");
        string oldSave = File.ReadAllText(savePath);

        // With a save, CONTINUE comes first, so one down reaches NEW GAME, and starting over asks
        // first.
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        Assert.Contains("Overwrite the saved game?", World.Screen());
        World.Press(KeyCode.Escape);
        Assert.DoesNotContain("Overwrite the saved game?", World.Screen());
        Assert.True(Save().IsLevelOpen(LevelManager.Levels.Lvl01));
        // Cancelling leaves the save file exactly as it was, and no backup is made.
        Assert.Equal(oldSave, File.ReadAllText(savePath));
        Assert.False(File.Exists(Path.Combine(World.DataPath, "savegame_old.txt")));

        // The cursor is still on NEW GAME. The first Return asks again and the second confirms.
        // The old file contents are copied to savegame_old.txt before the new save at level 0
        // replaces them.
        World.Press(KeyCode.Return);
        World.Press(KeyCode.Return);

        Assert.Equal(oldSave, File.ReadAllText(Path.Combine(World.DataPath, "savegame_old.txt")));
        Assert.False(Save().IsLevelOpen(LevelManager.Levels.Lvl01));
        Assert.Equal(0, Save().CurrentLevelNum);
        PassCutscene("Intro");
        Assert.Contains(TutorialObjective, World.Screen());
    }

    [Fact]
    public void BonusChapter_StartsLevel21_WithHellsingInSlot1_AfterVanKiller_ThenStoryGoesOnAtItsLevel()
    {
        StartWithProgress();

        // Return opens the continue menu, and one down reaches its bonus chapter entry.
        World.Press(KeyCode.Return);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);

        PassCutscene("VanKiller");
        Assert.Equal(21, GameController.Instance.currentLevelNum);
        // Index 1 of the local player types holds the character for this chapter. The log line
        // below shows the level starting with it.
        Assert.Equal(NpcStatusData.PlayerTypeE.Hellsing, GameController.Instance.localPlayersTypes[1]);
        Assert.True(World.Logged("_instance.currentLevelNum=21"));
        Assert.True(World.Logged("PlayAudio Ambients Audio/Ambients/Level21"));
        Assert.True(World.Logged("startLevel level=21 character=Hellsing"));

        // Pause, Quit, then Continue, Continue story: level 1, the highest open one of the story.
        World.Press(KeyCode.Escape);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        // Sixty frames give the level time to unload and the title menu time to come back before
        // the continue menu is opened again.
        World.Step(60);
        World.Press(KeyCode.Return);
        World.Press(KeyCode.Return);
        World.Step(3);

        // The story goes on at level 1, the highest open level, not at the bonus level 21 just
        // played.
        Assert.Equal(1, GameController.Instance.currentLevelNum);
        Assert.True(World.Logged("PlayAudio Ambients Audio/Ambients/Level1"));
        Assert.True(World.Logged("startLevel level=1 character=Common"));
    }

    [Fact]
    public void DlcEntry_AbsentUntilOwned_ThenStartsLevel22_AfterMeetingInWood()
    {
        StartWithProgress();

        World.Press(KeyCode.Return);
        Assert.Contains("BONUS CHAPTER", World.Screen());
        Assert.DoesNotContain("DLC CHAPTER", World.Screen());
        World.Press(KeyCode.Escape);

        // Owning the second DLC adds its entry to the continue menu. It comes third, so two downs
        // reach it.
        GalaxyManager.SetDLC2Owned(true);
        World.Press(KeyCode.Return);
        Assert.Contains("DLC CHAPTER", World.Screen());
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);

        PassCutscene("MeetingInWood");
        Assert.Equal(22, GameController.Instance.currentLevelNum);
        // PlayedLevelNum follows the chosen chapter too, not only the controller's current level.
        Assert.Equal(22, Save().PlayedLevelNum);
    }

    [Fact]
    public void CutsceneFromTheCutscenesMenu_ReturnsToTheTitleScreen()
    {
        World.Start();
        EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.Halloween;

        // The cutscene is taken from EnterPointCutscene.Cutscene, set just above. When started
        // this way, the loader goes back to the title menu afterwards instead of into a level.
        GameController.Instance.CutsceneFromMenu();

        PassCutscene("Halloween");
        Assert.Equal(AppLoaderMainMenu.AppLoaderAction.OpenTitleMenu, AppLoaderMainMenu.appLoaderAction);
        Assert.Contains("NEW GAME", World.Screen());
    }

    [Fact]
    public void LevelTable_FollowsTheChapters()
    {
        // Each level number has its own set of flags. For example, 13 shows the credits but does
        // not process finish-level achievements, and 22 has Twitch integration while 17 does not.
        Assert.True(LevelManager.CompareToStatus(0, LevelManager.LevelStatusE.TutorialLevel));
        Assert.False(LevelManager.CompareToStatus(0, LevelManager.LevelStatusE.TwitchIntegration));
        Assert.True(LevelManager.CompareToStatus(5, LevelManager.LevelStatusE.CanBeCompletedIn3Min));
        Assert.False(LevelManager.CompareToStatus(5, LevelManager.LevelStatusE.ShowCredits));
        Assert.True(LevelManager.CompareToStatus(13, LevelManager.LevelStatusE.ShowCredits));
        Assert.False(LevelManager.CompareToStatus(13, LevelManager.LevelStatusE.CanProcessFinishLevelAchievements));
        Assert.True(LevelManager.CompareToStatus(22, LevelManager.LevelStatusE.TwitchIntegration));
        Assert.False(LevelManager.CompareToStatus(17, LevelManager.LevelStatusE.TwitchIntegration));
    }

    /// <summary>
    /// Each row gives the played level and the level NextLevel is expected to select. After 13 the
    /// story goes back to 1. Level 21 and level 25 stay where they are, so nothing new is opened
    /// for them. Level 24 moves on to 25.
    /// </summary>
    [Theory]
    [InlineData(0, 1)]
    [InlineData(12, 13)]
    [InlineData(13, 1)]
    [InlineData(21, 21)]
    [InlineData(24, 25)]
    [InlineData(25, 25)]
    public void NextLevel_OpensTheFollowingLevel_AndKeepsThePlayedOne(int played, int expected)
    {
        World.Start();
        SaveGameController.Instance.CreateNewSaveGameData();
        Save().CurrentLevelNum = played;
        Save().PlayedLevelNum = played;

        Save().NextLevel();

        Assert.Equal(expected, Save().CurrentLevelNum);
        Assert.Equal(played, Save().PlayedLevelNum);
        // A level is checked as newly opened only when NextLevel moved to a different level.
        Assert.Equal(expected != played, Save().IsLevelOpen((LevelManager.Levels) expected));
        Assert.Equal((LevelManager.Levels) expected, Save().GetLevel());
    }

    [Fact]
    public void Save_IsReadBackAtTheNextStart()
    {
        World.Start();
        SaveGameController.Instance.CreateNewSaveGameData();
        Save().PlayedLevelNum = 3;
        // The current level data is fetched after PlayedLevelNum is set to 3. The same record is
        // read again after the restart, since NextLevel leaves PlayedLevelNum as it was.
        SaveLevelData level = Save().GetCurrentLevelData();
        level.AddCompletedCharacter(NpcStatusData.PlayerTypeE.Ninja);
        level.Time = 5700;
        level.Score = 4150;
        Save().OpenCharacter(NpcStatusData.PlayerTypeE.Girl);
        // The expected current level of 4 is one past the played level 3.
        Save().NextLevel();
        SaveGameController.Instance.Save();

        World.Restart();

        Assert.Equal(4, Save().CurrentLevelNum);
        Assert.True(Save().IsLevelOpen(LevelManager.Levels.Lvl04));
        Assert.True(Save().IsOpenCharacter(NpcStatusData.PlayerTypeE.Girl));
        Assert.False(Save().IsOpenCharacter(NpcStatusData.PlayerTypeE.Policeman));
        level = Save().GetCurrentLevelData();
        Assert.Equal(5700, level.Time);
        Assert.Equal(4150, level.Score);
        Assert.Contains(NpcStatusData.PlayerTypeE.Ninja, level.CompletedCharacters);
    }
}
