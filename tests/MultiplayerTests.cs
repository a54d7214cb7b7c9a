/*
 * Drives the title screen's multiplayer menu against PhotonNetwork and checks the room, the seed,
 * the ready flags, the game type and the return to single play. OpenMultiplayerMenu can first
 * create and save a game with a further level open, then clicks the menu entry. PlayOnline clicks
 * Online and steps three frames. JoinRemotePlayer and HostRemoteRoom add a second participant, so
 * both the master and the joining roles are tested.
 */
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Controllers.Npc;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MultiplayerTests
{
    // The title screen, with a save whose level 1 is open, and the multiplayer menu opened from it.
    private static void OpenMultiplayerMenu(bool withSave = true)
    {
        World.Start();
        if (withSave)
        {
            SaveGameController.Instance.CreateNewSaveGameData();
            // Without this save the menu offers only Back, as the last test shows.
            SaveGameController.Instance.GetSaveGameData().NextLevel();
            SaveGameController.Instance.Save();
        }

        Engine.Click("TitleScreenMenu/Multiplayer");
        World.Step();
    }

    private static void PlayOnline()
    {
        OpenMultiplayerMenu();
        Engine.Click("MultiplayerMenu/Online");
        World.Step(3);
    }

    [Fact]
    public void Online_FirstPlayer_CreatesRoomAsMaster_PublishesSeed_StartsLevelThenIsReady()
    {
        PlayOnline();

        Assert.True(PhotonNetwork.isMasterClient);
        // As master, the client publishes the game's seed, which is not 0, under the room's seed
        // property; its ready property is still unset at this point.
        Assert.Equal(GameController.Instance.GetCurrentGameSeed(), PhotonNetwork.room.customProperties["seed"]);
        Assert.NotEqual(0, GameController.Instance.GetCurrentGameSeed());
        Assert.Equal(GameController.GameTypeE.Multiplayer, GameController.Instance.GameType);
        Assert.NotNull(GameObject.Find("AssetRoot"));
        Assert.True(GameController.Instance.messenger != null);
        Assert.StartsWith("PhotonMessenger", GameController.Instance.messenger.gameObject.name);
        Assert.Null(PhotonNetwork.player.customProperties["ready"]);

        // After 95 steps the level has loaded and ready is 1, while SlRd stays unset on the
        // master.
        World.Step(95);

        Assert.Equal(1, PhotonNetwork.player.customProperties["ready"]);
        Assert.Null(PhotonNetwork.player.customProperties["SlRd"]);
    }

    [Fact]
    public void Online_Master_StartsTheNpcsOnce_WhenTheOtherPlayerIsReadyAndLoaded()
    {
        PlayOnline();
        World.Step(95);
        // The other player's ready alone does not start the NPCs; once it also sets SlRd, they
        // start on the next step.
        Assert.False(NpcController.BehaviorStarted);

        PhotonPlayer other = PhotonNetwork.JoinRemotePlayer();
        other.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "ready", 1 } });
        World.Step(2);
        Assert.False(NpcController.BehaviorStarted);

        other.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "SlRd", 1 } });
        World.Step();
        Assert.True(NpcController.BehaviorStarted);

        // Clearing the flag and stepping again shows that the start is not repeated.
        NpcController.BehaviorStarted = false;
        World.Step(2);
        Assert.False(NpcController.BehaviorStarted);
    }

    [Fact]
    public void Online_SecondPlayer_JoinsTheRoom_TakesItsSeed_AndReportsLoaded()
    {
        var roomProperties = new ExitGames.Client.Photon.Hashtable();
        roomProperties.Add("seed", 4242);
        OpenMultiplayerMenu();
        // A room with seed 4242 exists before Online is clicked, so this client joins it instead
        // of creating one, and it takes that seed.
        PhotonNetwork.HostRemoteRoom(roomProperties);

        Engine.Click("MultiplayerMenu/Online");
        World.Step(3);

        Assert.NotNull(PhotonNetwork.room);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.Equal(2, PhotonNetwork.playerList.Length);
        Assert.Equal(4242, GameController.Instance.GetCurrentGameSeed());
        Assert.Equal(4242, PhotonNetwork.room.customProperties["seed"]);
        Assert.True(GameController.Instance.messenger != null);

        // After loading, the joining client sets both ready and SlRd, the pair the master waits
        // for in the test above.
        World.Step(95);

        Assert.Equal(1, PhotonNetwork.player.customProperties["ready"]);
        Assert.Equal(1, PhotonNetwork.player.customProperties["SlRd"]);
    }

    [Fact]
    public void QuittingTheOnlineLevel_LeavesTheRoom_BackToTitle_NextLevelIsSinglePlayer()
    {
        PlayOnline();
        World.Step(95);

        World.Press(KeyCode.Escape);
        // Two Downs and Return pick the third pause entry; after 60 steps the room is left, ready
        // is cleared and the title screen is shown.
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        World.Step(60);

        Assert.Null(PhotonNetwork.room);
        Assert.False(PhotonNetwork.isMasterClient);
        Assert.Null(PhotonNetwork.player.customProperties["ready"]);
        Assert.True(Gui.TitleScrn.IsShow());

        // Continue, Bonus chapter, past its cutscene.
        World.Press(KeyCode.Return);
        World.Press(KeyCode.DownArrow);
        World.Press(KeyCode.Return);
        World.Step(2);
        World.Press(KeyCode.Space);
        World.Step(3);

        // The game after the online session is single player on level 21, and no Failed to
        // Instantiate line was logged.
        Assert.Equal(GameController.GameTypeE.SinglePlayer, GameController.Instance.GameType);
        Assert.Equal(21, GameController.Instance.currentLevelNum);
        Assert.False(World.Logged("Failed to Instantiate"));
    }

    [Fact]
    public void LocalCoop_StartsTheSavedLevel_WithoutRoomOrMessenger()
    {
        OpenMultiplayerMenu();
        int savedLevel = SaveGameController.Instance.GetSaveGameData().CurrentLevelNum;

        Engine.Click("MultiplayerMenu/LocalCoop");
        World.Step(3);

        // Local co-op starts the save's current level, which also becomes the played level, with
        // no room and no messenger.
        Assert.Equal(GameController.GameTypeE.LocalCoop, GameController.Instance.GameType);
        Assert.NotNull(GameObject.Find("AssetRoot"));
        Assert.Equal(savedLevel, GameController.Instance.currentLevelNum);
        Assert.Equal(savedLevel, SaveGameController.Instance.GetSaveGameData().PlayedLevelNum);
        Assert.Null(PhotonNetwork.room);
        Assert.True(GameController.Instance.messenger == null);
    }

    [Fact]
    public void WithoutSave_OnlyBackIsOffered_AndBackReturnsToTitleMenu()
    {
        OpenMultiplayerMenu(false);

        // Without a save the menu shows only BACK, and Back returns input to the title menu, where
        // NEW GAME appears again.
        Assert.Same(Gui.TitleScrn.multiplayerMenu, MenuInputManager.Instance.GetMenuContext());
        Assert.Contains("BACK", World.Screen());
        Assert.DoesNotContain("ONLINE", World.Screen());
        Assert.DoesNotContain("LOCAL CO-OP", World.Screen());
        Assert.DoesNotContain("NEW GAME", World.Screen());

        Engine.Click("MultiplayerMenu/Back");
        World.Step();

        Assert.Same(Gui.TitleScrn.titleScreenMenu, MenuInputManager.Instance.GetMenuContext());
        Assert.Contains("NEW GAME", World.Screen());
        Assert.DoesNotContain("BACK", World.Screen());
    }
}
