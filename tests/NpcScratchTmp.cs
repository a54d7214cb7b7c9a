using System.Linq;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Npc;
using Assets.Scripts.Npc.Vehicle;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("Engine")]
public class NpcScratchTmp
{
    private readonly ITestOutputHelper o;
    public NpcScratchTmp(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Flow()
    {
        World.Start();
        AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenGame;
        Application.LoadLevel("MainMenu");
        World.Step(120);
        o.WriteLine("npcs " + NpcController.GetNpcList().Count + " players " + NpcController.GetAllPlayersList().Count + " started " + NpcController.BehaviorStarted);
        var guests = NpcController.GetNpcList().Where(e => !e.StatusData.IsPlayer).ToList();
        foreach (var g in guests) { g.Kill(); g.StatusData.IsReportedToCops = true; }
        GameController.Instance.CheckAmbulance();
        o.WriteLine("vehicles " + NpcVehicleController.Instance.Vehicles.Count + " list " + NpcVehicleController.Instance.Vehicles[0].NpcList.Count + " cond " + NpcVehicleController.Instance.Vehicles[0].DriveOutCondition);
        o.WriteLine("player last " + NpcController.CheckIsPlayerLast() + " live killable " + NpcController.GetLiveKillableNpcCount());
        GameController.Instance.PoliceArrestNpc = NpcController.GetPlayer(1);
        guests[0].StatusData.IsDead = false;
        GameController.Instance.PointEveryoneToKiller();
        o.WriteLine("pointed " + (guests[0].PointedKiller != null) + " " + (guests[1].PointedKiller != null));
        GameController.Instance.WinGame();
        GameController.Instance.PlayWinDanceGameBeh();
        World.Step(170);
        o.WriteLine("win shown at 170: " + App.View.Gui.WinScrn.IsShow());
        World.Step(20);
        o.WriteLine("win shown at 190: " + App.View.Gui.WinScrn.IsShow());
        o.WriteLine(string.Join(" | ", World.Screen()));
        foreach (var l in Engine.Log.Where(x => x.Contains("ShowMessage") || x.Contains("rror"))) o.WriteLine(l);
    }
}
