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
    private readonly Out o = new Out();
    public class Out { public System.Text.StringBuilder b = new System.Text.StringBuilder(); public void WriteLine(string x) { b.AppendLine(x); } }
    

    [Fact]
    public void Flow()
    {
        World.Start();
        Assets.Scripts.Controllers.Game.SaveGame.SaveGameController.Instance.CreateNewSaveGameData();
        Assets.Scripts.Controllers.Game.SaveGame.SaveGameController.Instance.GetSaveGameData().NextLevel();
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
        for (int i = 0; i < 170; i++) { World.Step(1); if (Engine.Log.Any(x => x.Contains("ShowMessage Score"))) { o.WriteLine("score at " + i); break; } }
        o.WriteLine("win shown at 170: " + App.View.Gui.WinScrn.IsShow());
        for (int i = 0; i < 20; i++) { World.Step(1); if (Engine.Log.Any(x => x.Contains("ShowMessage Score"))) { o.WriteLine("score at 170+" + i); break; } }
        World.Step(5);
        o.WriteLine("win shown at 190: " + App.View.Gui.WinScrn.IsShow());
        o.WriteLine(string.Join(" | ", World.Screen()));
        foreach (var l in Engine.Log.Skip(Engine.Log.Count - 25)) o.WriteLine(l);
        Assert.True(false, o.b.ToString());
    }
}
