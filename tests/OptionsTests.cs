/*
 * Drives the title screen's options menus with simulated key presses, the way a player would. Then
 * it restarts the program on the same data folder to check which settings are read back from
 * PlayerPrefs. Every key path starts from a known cursor position, so the number of arrow presses
 * picks the entry. The order in the options menu is video and audio, languages, controls, then
 * Twitch. Other tests call GameOptionsController directly to check how stored values are checked
 * and corrected at startup, and how durations are parsed.
 */
using System;
using App.View;
using Assets.Scripts.Controllers.Engine;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class OptionsTests
{
    private static GameOptionsController Options
    {
        get { return GameOptionsController.Instance; }
    }

    /// <summary>
    /// Each key goes through World.Press, so one frame runs after every key before the next one is
    /// sent.
    /// </summary>
    private static void Press(params KeyCode[] keys)
    {
        foreach (KeyCode key in keys)
        {
            World.Press(key);
        }
    }

    // From the title menu (New game selected): Options.
    private static void OpenOptions()
    {
        // Two presses reach the third title entry. The order is NEW GAME, MULTIPLAYER, OPTIONS.
        Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
    }

    [Fact]
    public void MusicLanguageAndVoteDuration_ChangedInMenus_AreKeptAfterQuitAndRestart()
    {
        World.Start();
        OpenOptions();

        // Video and audio: next resolution, then music 100 -> 0.
        Press(KeyCode.Return, KeyCode.Return);
        // The first Return opens video and audio, and the second one moves the resolution on by
        // one. The new mode is applied windowed right away.
        Assert.True(World.Logged("Screen.SetResolution 1920x1080 fullscreen=off"));
        // Two downs reach the music row, Return sets it to 0, and Escape goes back to the options
        // list.
        Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Escape);

        // Languages: Russian, confirmed.
        Press(KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);
        // Choosing a language asks first. Nothing changes until the popup is confirmed with
        // Return.
        Assert.Contains("Change language? Русский", World.Screen());
        Press(KeyCode.Return, KeyCode.Escape);
        // Once confirmed, the title entries and the key hint are already drawn in Russian.
        Assert.Contains("НОВАЯ ИГРА", World.Screen());
        Assert.Contains("ENTER - ВЫБРАТЬ", World.Screen());

        // Twitch: vote duration 01:00 -> 01:30.
        Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
        // Six downs reach the vote duration row. One Return then adds 30 seconds, from 01:00 to
        // 01:30.
        for (int i = 0; i < 6; i++)
        {
            World.Press(KeyCode.DownArrow);
        }
        World.Press(KeyCode.Return);
        Assert.Contains("Длительность голосования: 01:30", World.Screen());

        // Back to the title menu (Options still selected), then Quit and Yes.
        Press(KeyCode.Escape, KeyCode.Escape);
        Assert.Same(Gui.TitleScrn.titleScreenMenu, MenuInputManager.Instance.GetMenuContext());
        // From OPTIONS, four downs reach QUIT. The first Return opens the confirmation and the
        // second one answers yes.
        Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
        Assert.True(Engine.QuitRequested);

        // The restart reuses the same data folder, so the stored resolution, volume, language and
        // duration are read back. The resolution is applied again and the menu music starts at the
        // stored volume of 0.
        World.Restart();
        Assert.Equal(0f, Options.GetMusicVolume());
        Assert.Equal("ru", Options.Language);
        Assert.Equal("01:30", Options.GetTwitchVoteDuration());
        Assert.True(World.Logged("Screen.SetResolution 1920x1080 fullscreen=off"));
        Assert.True(World.Logged("PlayAudio Menu Audio/Remastered/Night Shift Redux loop volume=0"));

        OpenOptions();
        World.Press(KeyCode.Return);
        var screen = World.Screen();
        Assert.Contains("Разрешение: 1920x1080", screen);
        Assert.Contains("Громкость музыки: 0", screen);
    }

    [Fact]
    public void StoredFullscreenMaybe_IsReadBackAsDefaultOff()
    {
        World.Start();
        // "maybe" is neither on nor off. At the next start it is replaced by off, and the
        // corrected value is also written back to the prefs.
        PlayerPrefs.SetString("fullscreen", "maybe");

        World.Restart();

        Assert.Equal("off", Options.Fullscreen);
        Assert.Equal("off", PlayerPrefs.GetString("fullscreen"));
        Assert.False(Screen.fullScreen);
    }

    [Fact]
    public void StoredSizeTheDisplayLacks_FallsBackToFirstModeWindowed()
    {
        World.Start();
        PlayerPrefs.SetInt("screen_width", 1000);
        PlayerPrefs.SetInt("screen_height", 500);
        PlayerPrefs.SetString("fullscreen", "on");

        // The main menu is not loaded yet, so the display modes can be replaced before the options
        // are checked against them.
        World.Start(World.DataPath, false);
        Screen.resolutions = new[]
        {
            new Resolution { width = 1920, height = 1080 },
            new Resolution { width = 1280, height = 720 }
        };
        Application.LoadLevel("MainMenu");
        World.Step(3);

        // 1000x500 is not in the list, so the first mode, 1920x1080, is used. A stored fullscreen
        // "on" is dropped to windowed, and both values are saved again.
        Assert.Equal("1920x1080", Options.Resolution);
        Assert.Equal("off", Options.Fullscreen);
        Assert.Equal(1920, PlayerPrefs.GetInt("screen_width"));
        Assert.Equal("off", PlayerPrefs.GetString("fullscreen"));
        Assert.True(World.Logged("Screen.SetResolution 1920x1080 fullscreen=off"));
    }

    [Fact]
    public void Durations_ParseMinutesAndSeconds_AndTextWithoutColonThrows()
    {
        World.Start();

        Options.SetTwitchPauseDuration("02:05");
        // The value is minutes times 60 plus seconds: 2 × 60 + 5 = 125.
        Assert.Equal(125, Options.GetTwitchPauseDurationInt());
        Assert.Equal("02:05", Options.GetTwitchPauseDuration());

        // With no colon to split on, the parse throws before storing anything, so the earlier 125
        // stays.
        Assert.Throws<IndexOutOfRangeException>(() => Options.SetTwitchPauseDuration("90"));
        Assert.Equal(125, Options.GetTwitchPauseDurationInt());
    }

    [Fact]
    public void ControlsMenu_ChosenMainKey_BecomesTheNextKeyPressed()
    {
        World.Start();
        OpenOptions();

        // Controls, the first binding (MenuBack), its main key, then F5.
        Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return, KeyCode.Return);
        Assert.Contains("Main key: Press a key", World.Screen());
        World.Press(KeyCode.F5);

        // F5 is taken as the key itself rather than as menu input. It lands in the first mapping
        // and shows in the list row next to that binding's second key.
        Assert.Equal(KeyCode.F5, KeyboardInputMapper.Mappings[0].GetMainKey());
        Assert.Contains("Main key: F5", World.Screen());
        Press(KeyCode.Escape);
        Assert.Contains("MenuBack: F5 / None", World.Screen());
    }

    [Fact]
    public void TwitchNickname_TypedText_IsStoredOnReturn()
    {
        World.Start();
        OpenOptions();
        // Three downs open the Twitch settings, then four more and Return start editing the
        // nickname field.
        Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
        Press(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);

        Engine.TypeText("streamer1");
        // One frame is needed before the typed text shows. The trailing underscore marks a field
        // still being edited.
        World.Step();
        Assert.Contains("Nickname: streamer1_", World.Screen());
        // Return ends editing, stores the text under "twitch_nickname" and leaves the popup as the
        // active menu.
        World.Press(KeyCode.Return);

        Assert.Equal("streamer1", PlayerPrefs.GetString("twitch_nickname"));
        Assert.Contains("Nickname: streamer1", World.Screen());
        Assert.Same(Gui.TitleScrn.twitchConfigPopup, MenuInputManager.Instance.GetMenuContext());
    }
}
