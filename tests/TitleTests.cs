/*
 * Checks the title screen through the keyboard, clicks on named scene objects and what its menus
 * show on screen. MenuInputManager's menu context tells which menu has the keyboard, so the tests
 * compare it with the menus held on Gui.TitleScrn after each key. Track reads the music player's
 * title text. StartWithProgress writes a save with level 1 open and restarts on it, which adds
 * CONTINUE and the unlocked cutscenes. The last test builds the TitleScreedBckp layout directly,
 * without loading the main menu.
 */
using App.View;
using App.View.Interface;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Cutscene;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TitleTests
{
    // A save that has opened level 1, then a fresh start of the program on it.
    private static void StartWithProgress()
    {
        World.Start();
        SaveGameController.Instance.CreateNewSaveGameData();
        SaveGameController.Instance.GetSaveGameData().NextLevel();
        SaveGameController.Instance.Save();
        World.Restart();
    }

    private static string Track()
    {
        // The text is read from the tk2dTextMesh on the player's title object, found by its path
        // in the scene.
        return GameObject.Find("TitleScreen/PlayerContainer/Title").GetComponent<tk2dTextMesh>().text;
    }

    private static object Context()
    {
        return MenuInputManager.Instance.GetMenuContext();
    }

    [Fact]
    public void Start_ListsEntries_StoreButton_AndVersion_WithoutContinue_SelectionMoves()
    {
        World.Start();

        var screen = World.Screen();
        foreach (string entry in new[] { "NEW GAME", "MULTIPLAYER", "OPTIONS", "ACHIEVEMENTS", "CUTSCENES", "CREDITS", "QUIT", "STEAM", "1.0.4" })
        {
            Assert.Contains(entry, screen);
        }
        // CONTINUE is left out when there is no save, so NEW GAME is the first entry.
        Assert.DoesNotContain("CONTINUE", screen);
        Assert.Same(Gui.TitleScrn.titleScreenMenu, Context());

        // The selected entry is drawn blue, the others green.
        Assert.Contains("NEW GAME (rgb 0.33 0.62 0.95)", Engine.ScreenTexts(true));
        // One down moves the highlight: the colours swap between NEW GAME and MULTIPLAYER.
        World.Press(KeyCode.DownArrow);
        Assert.Contains("NEW GAME (rgb 0.42 0.85 0.38)", Engine.ScreenTexts(true));
        Assert.Contains("MULTIPLAYER (rgb 0.33 0.62 0.95)", Engine.ScreenTexts(true));
    }

    [Fact]
    public void DownAndReturn_OpenOptionsThenAchievements_EscapeComesBack()
    {
        World.Start();

        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        Assert.Same(Gui.TitleScrn.optionsMenu, Context());
        World.Press(KeyCode.Escape);
        Assert.Same(Gui.TitleScrn.titleScreenMenu, Context());

        // Escape returns with OPTIONS still selected, so one more down reaches ACHIEVEMENTS.
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        Assert.Same(Gui.TitleScrn.achievementsMenu, Context());
        Assert.Contains("Butcher - Kill 1000 people  0/1000", World.Screen());
        World.Press(KeyCode.Escape);
        Assert.Same(Gui.TitleScrn.titleScreenMenu, Context());
        // The achievement list is only on screen while its menu is open.
        Assert.DoesNotContain("Butcher - Kill 1000 people  0/1000", World.Screen());
    }

    [Fact]
    public void StorePage_Click_LogsTheSiteAddress()
    {
        World.Start();

        Engine.Click("TitleScreen/SteamPage");

        Assert.True(World.Logged("Application.OpenURL http://www.game-site.example/"));
    }

    [Fact]
    public void Next_ChangesTheTitle_ReachesTheLastTrack_AndWraps()
    {
        World.Start();
        Assert.Equal("NIGHT SHIFT REDUX", Track());

        Engine.Click("TitleScreen/PlayerContainer/Next");
        // The clicks run NIGHT SHIFT REDUX, BASEMENT BEAT REDUX, one more track, then SIRENS. A
        // fourth click wraps back to the first, so the list has four tracks.
        Assert.Equal("BASEMENT BEAT REDUX", Track());
        Engine.Click("TitleScreen/PlayerContainer/Next");
        Engine.Click("TitleScreen/PlayerContainer/Next");
        Assert.Equal("SIRENS", Track());
        Assert.True(World.Logged("AudioController::PlayAudio Menu Audio/Remastered/Sirens"));
        Engine.Click("TitleScreen/PlayerContainer/Next");
        Assert.Equal("NIGHT SHIFT REDUX", Track());
    }

    [Fact]
    public void ModeSwitch_IsKeptInTheOptionsAfterARestart()
    {
        World.Start();
        // The Original button switches to the non-remastered tracks, which drop the REDUX suffix.
        Engine.Click("TitleScreen/PlayerContainer/Original");
        Assert.Equal("NIGHT SHIFT", Track());

        World.Restart();

        Assert.False(GameOptionsController.Instance.StreamSoundModeEnable());
        Assert.Equal("NIGHT SHIFT", Track());
        Transform player = GameObject.Find("TitleScreen/PlayerContainer").transform;
        // After the restart the mode is still off, and the player shows the button for switching
        // back rather than the one already used.
        Assert.False(player.Find("Original").gameObject.activeSelf);
        Assert.True(player.Find("Remastered").gameObject.activeSelf);
    }

    [Fact]
    public void QuitThenYes_EndsTheProgram()
    {
        World.Start();

        // Up from NEW GAME wraps to the last entry, QUIT.
        World.Press(KeyCode.UpArrow);
        World.Press(KeyCode.Return);
        Assert.Same(Gui.TitleScrn.quitPopUp, Context());
        // The shadow is shown behind the quit popup while it is open.
        Assert.True(Gui.Shadow.IsShow());
        World.Press(KeyCode.Return);

        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Continue_PlaysTheSavedLevel()
    {
        StartWithProgress();

        // The first Return opens the continue menu and the second continues the story. Five frames
        // let the loader start the game.
        World.Press(KeyCode.Return);
        Assert.Same(Gui.TitleScrn.continueMenu, Context());
        World.Press(KeyCode.Return);
        World.Step(5);
        Assert.Equal(AppLoaderMainMenu.AppLoaderAction.OpenGame, AppLoaderMainMenu.appLoaderAction);
        Assert.Equal(1, GameController.Instance.currentLevelNum);
        Assert.Equal(1, SaveGameController.Instance.GetSaveGameData().PlayedLevelNum);
    }

    [Fact]
    public void Cutscenes_ListsThoseReached_AndChoosingOnePlaysIt()
    {
        StartWithProgress();

        // Only cutscenes reached by the save are listed. With level 1 open, that is Intro and
        // FirstMurder but not BikersRide.
        Engine.Click("TitleScreenMenu/Cutscenes");
        var screen = World.Screen();
        Assert.Contains("Intro", screen);
        Assert.Contains("FirstMurder", screen);
        Assert.DoesNotContain("BikersRide", screen);

        // One down selects the second entry, FirstMurder. Return stores it for the cutscene scene
        // and records that it was started from the menu.
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        World.Step(2);

        Assert.Equal(CutsceneController.CutscenesEn.FirstMurder, EnterPointCutscene.Cutscene);
        Assert.Contains("FirstMurder", World.Screen());
        Assert.Equal(AppLoaderMainMenu.AppLoaderAction.CutsceneMenu, AppLoaderMainMenu.appLoaderAction);
    }

    [Fact]
    public void Credits_ShowTheTextFromResources()
    {
        World.Start();

        Engine.Click("TitleScreenMenu/Credits");

        // This passes if any single text on screen contains the line.
        Assert.Contains(World.Screen(), t => t.Contains("Thank you for playing!"));
        Assert.Same(Gui.TitleScrn.creditsMenu, Context());
    }

    [Fact]
    public void TitleScreedBckp_LaysTheRowOutEvenly_AndCentresIt()
    {
        // No data folder is passed, so a new one is made. The main menu is not loaded, so options
        // are loaded by hand before the layout is built.
        World.Start(null, false);
        GameOptionsController.Instance.LoadGameOptions();

        new TitleScreedBckp().Show();

        for (int i = 0; i < 7; i++)
        {
            // The seven buttons sit 120 apart, from 0 to 720.
            Assert.Equal(i * 120f, GameObject.Find("TitleScreen/MainMenu/Buttons/Button" + i).transform.localPosition.x);
        }
        // -420 is half of 7 × 120.
        Assert.Equal(-420f, GameObject.Find("TitleScreen/MainMenu/Buttons").transform.localPosition.x);
        Assert.Contains("NEW GAME", World.Screen());
    }
}
