/*
 * Checks how NPC state flags combine into the statuses that
 * NpcStatusDataController.CompareToStatus reports, and how GameController merges the shared list
 * of NPC items. Each test builds bare NpcBase components on new GameObjects and changes their
 * StatusData or kill state directly, with no scene loaded. The constructor resets the engine into
 * a fixed temp folder, but these tests do not reset game statics the way World.Start does, so the
 * item-list test clears the shared list itself.
 */
using System.IO;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Item;
using Assets.Scripts.Npc;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class NpcTests
{
    /// <summary>
    /// Puts the NPC on a fresh GameObject, so the test controls only the player flag; every other
    /// status field starts at whatever NpcBase gives a new component.
    /// </summary>
    private static NpcBase MakeNpc(bool isPlayer)
    {
        var npc = new GameObject("Npc").AddComponent<NpcBase>();
        npc.IsPlayer = isPlayer;
        return npc;
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test in the
    /// class.
    /// </summary>
    public NpcTests()
    {
        Engine.Reset(Path.Combine(Path.GetTempPath(), "npc-tests"));
    }

    [Fact]
    public void IsPlayerAndAliveHoldsForALivingPlayerOnly()
    {
        var player = MakeNpc(true);
        var deadPlayer = MakeNpc(true);
        // Kill is the only change, so the negative result comes from being dead, not from any
        // other flag.
        deadPlayer.Kill();
        var guest = MakeNpc(false);

        Assert.True(NpcStatusDataController.CompareToStatus(player, NpcStatusDataController.StatusE.IsPlayerAndAlive));
        Assert.False(NpcStatusDataController.CompareToStatus(deadPlayer, NpcStatusDataController.StatusE.IsPlayerAndAlive));
        Assert.False(NpcStatusDataController.CompareToStatus(guest, NpcStatusDataController.StatusE.IsPlayerAndAlive));
    }

    [Fact]
    public void ReportedButNotCoveredHoldsUntilTheBodyIsCovered()
    {
        var body = MakeNpc(false);
        body.Kill();
        // A dead body that has not been reported does not count yet. The status needs
        // IsReportedToCops set and IsCovered unset.
        Assert.False(NpcStatusDataController.CompareToStatus(body, NpcStatusDataController.StatusE.ReportedButNotCovered));

        body.StatusData.IsReportedToCops = true;
        Assert.True(NpcStatusDataController.CompareToStatus(body, NpcStatusDataController.StatusE.ReportedButNotCovered));

        body.StatusData.IsCovered = true;
        Assert.False(NpcStatusDataController.CompareToStatus(body, NpcStatusDataController.StatusE.ReportedButNotCovered));
    }

    [Fact]
    public void OnlyAFreeLivingGuestCanPointToTheKiller()
    {
        var witness = MakeNpc(false);
        var player = MakeNpc(true);
        var dead = MakeNpc(false);
        dead.Kill();
        var arrested = MakeNpc(false);
        arrested.StatusData.IsArrested = true;
        var handcuffed = MakeNpc(false);
        handcuffed.StatusData.IsHandcuffs = true;

        // Each of the four others differs from the witness in one respect: being the player, dead,
        // arrested or handcuffed. Any one of these rules a witness out.
        Assert.True(NpcStatusDataController.CompareToStatus(witness, NpcStatusDataController.StatusE.CanPointToKiller));
        foreach (var npc in new[] { player, dead, arrested, handcuffed })
        {
            Assert.False(NpcStatusDataController.CompareToStatus(npc, NpcStatusDataController.StatusE.CanPointToKiller));
        }
    }

    [Fact]
    public void CommonNpcItemsMergeByTemplateIdAndIgnoreNull()
    {
        // The list is static and shared by all tests in the collection, so it is emptied here
        // before the checks and again at the end.
        GameController.GetCommonNpcItemsList().Clear();

        GameController.AddCommonNpcItem(new ItemTemplate(5, 2));
        GameController.AddCommonNpcItem(new ItemTemplate(7, 1));
        // A second template with item id 5 adds its count to the first entry instead of making a
        // new one: 2 + 3 gives the 5 checked below. The entry keeps its first position, ahead of
        // id 7.
        GameController.AddCommonNpcItem(new ItemTemplate(5, 3));
        // A null template is dropped, so the count stays at 2.
        GameController.AddCommonNpcItem(null);

        var items = GameController.GetCommonNpcItemsList();
        Assert.Equal(2, items.Count);
        Assert.Equal(5, items[0].GetItemTid());
        Assert.Equal(5, items[0].GetAmmountCnt());
        Assert.Equal(7, items[1].GetItemTid());
        Assert.Equal(1, items[1].GetAmmountCnt());
        items.Clear();
    }
}
