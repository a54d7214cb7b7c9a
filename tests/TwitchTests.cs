/*
 * Enters a level with Twitch voting on, then sends fake chat lines through TwitchIRC.ChatMessage
 * to check the vote panel's rounds. A round lasts 2 s and is followed by a 1 s pause. Step(120)
 * and Step(60) frames are enough to end the vote and the pause here. Titles picks the three event
 * titles by their chat command suffix, and Percents picks the vote shares in slot order. Active
 * reads each slot's highlight. TriggerController's FiredEvents counts the events that were
 * actually fired.
 */
using System.Linq;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Game.Twitch;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TwitchTests
{
    private const string Vote = "NEW EVENT, VOTE NOW!";

    // Twitch on with a 2 s vote and a 1 s pause, then the save's level through the main menu loader.
    private static void EnterLevel(int levelNum, string nickName, bool expanded = false)
    {
        World.Start();
        GameOptionsController options = GameOptionsController.Instance;
        options.SetTwitchEnable(true);
        options.SetTwitchOfflineEnable(false);
        options.SetTwitchExpandedMode(expanded);
        options.TwitchNickName = nickName;
        options.TwitchOauth = "oauth:abc";
        options.SetTwitchVoteDuration("00:02");
        options.SetTwitchPauseDuration("00:01");
        SaveGameController.Instance.CreateNewSaveGameData();
        SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = levelNum;
        // OpenGame makes the main menu loader go straight into the level stored in the save.
        AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenGame;
        Application.LoadLevel("MainMenu");
        World.Step(5);
    }

    private static string[] Titles()
    {
        return World.Screen().Where(t => t.EndsWith(" !1") || t.EndsWith(" !2") || t.EndsWith(" !3")).ToArray();
    }

    // The highlight of an event slot.
    private static bool Active(int slot)
    {
        return GameObject.Find("TwitchInteractionPanel").GetChildByName("BgActive" + slot).activeSelf;
    }

    private static string[] Percents()
    {
        return World.Screen().Where(t => t.EndsWith("%")).ToArray();
    }

    [Fact]
    public void VoteRound_ShowsShares_ActivatesWinner_AndStartsAgainAfterThePause()
    {
        EnterLevel(1, "streamer");
        string[] titles = Titles();
        Assert.Equal(3, titles.Length);
        // The middle slot's title ends with the command " !2" that votes for it.
        Assert.EndsWith(" !2", titles[1]);
        Assert.Contains(Vote, World.Screen());

        TwitchIRC.ChatMessage("a", "!2");
        TwitchIRC.ChatMessage("b", "!2");
        TwitchIRC.ChatMessage("c", "!1");
        // Shares are cut down to whole percents, not rounded: 2 of 3 votes gives 66%, and 1 of 3
        // gives 33%.
        Assert.Equal(new[] { "33%", "66%", "0%" }, Percents());

        World.Step(120);
        Assert.Contains("EVENT ACTIVATED", World.Screen());
        // "!2" won, so the highlight goes to slot index 1.
        Assert.True(Active(1));
        Assert.False(Active(0));
        Assert.Single(TriggerController.Instance.FiredEvents);

        // Votes in the pause are not counted.
        TwitchIRC.ChatMessage("d", "!3");
        // During the pause the shares stay frozen, and the late vote does not change them.
        Assert.Equal(new[] { "33%", "66%", "0%" }, Percents());

        World.Step(60);
        Assert.Contains(Vote, World.Screen());
        // The next round starts with all shares at zero and the highlight cleared.
        Assert.Equal(new[] { "0%", "0%", "0%" }, Percents());
        Assert.False(Active(1));
        Assert.Equal(3, Titles().Length);
    }

    [Fact]
    public void Viewer_CountsOnce_AndOtherChatIsNoVote()
    {
        EnterLevel(1, "streamer");

        TwitchIRC.ChatMessage("a", "hello");
        TwitchIRC.ChatMessage("a", "!3");
        TwitchIRC.ChatMessage("a", "!1");
        TwitchIRC.ChatMessage("b", "!4");
        // "hello" is not a vote, and "!4" has no slot. Viewer a's first vote, "!3", is kept and
        // the later "!1" is ignored, so slot 3 holds 100%.
        Assert.Equal(new[] { "0%", "0%", "100%" }, Percents());
    }

    [Fact]
    public void NoVotes_StillActivatesOneOfTheThree()
    {
        EnterLevel(1, "streamer");

        World.Step(120);
        Assert.Contains("EVENT ACTIVATED", World.Screen());
        Assert.Single(TriggerController.Instance.FiredEvents);
        // Even with no votes, the round fires exactly one event, and exactly one slot is
        // highlighted.
        Assert.Equal(1, Enumerable.Range(0, 3).Count(i => Active(i)));
    }

    [Fact]
    public void EmptyNickname_ShowsDisconnected_AndTakesNoVotes()
    {
        // With no nickname the panel shows a disconnected state. Chat is not counted and no round
        // fires an event.
        EnterLevel(1, "");
        Assert.Contains("DISCONECTED", World.Screen());

        TwitchIRC.ChatMessage("a", "!1");
        World.Step(180);
        Assert.DoesNotContain("100%", World.Screen());
        Assert.Empty(TriggerController.Instance.FiredEvents);
    }

    [Fact]
    public void LevelWithoutTwitchIntegration_ShowsDisabled_AndRunsNoRound()
    {
        // Level 0 is the tutorial, which LevelManager does not mark for Twitch integration. The
        // panel shows that and never lists events.
        EnterLevel(0, "streamer");
        Assert.Contains("DISABLED ON THIS LEVEL", World.Screen());
        Assert.Empty(Titles());

        TwitchIRC.ChatMessage("a", "!1");
        World.Step(180);
        Assert.Empty(Percents());
        Assert.Empty(TriggerController.Instance.FiredEvents);
    }

    [Fact]
    public void TwitchOff_CreatesNoPanel()
    {
        EnterLevel(1, "streamer");
        // The level is loaded again with Twitch turned off, and this time no panel object is
        // created at all.
        GameOptionsController.Instance.SetTwitchEnable(false);
        Application.LoadLevel("MainMenu");
        World.Step(5);

        Assert.Null(GameObject.Find("TwitchInteractionPanel"));
        Assert.DoesNotContain(Vote, World.Screen());
    }

    [Fact]
    public void ExpandedMode_ListsEachViewerSeenInChatOnce()
    {
        EnterLevel(1, "streamer", true);

        TwitchIRC.ChatMessage("alice", "!1");
        TwitchIRC.ChatMessage("bob", "hello");
        TwitchIRC.ChatMessage("alice", "hi");
        World.Step(1);
        // The viewer list is joined with newlines in order of first message, so alice appears once
        // even after speaking twice.
        Assert.Contains("alice\nbob", World.Screen());
    }
}
