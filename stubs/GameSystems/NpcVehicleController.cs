// Stand-in for the NPC vehicles: a drive-in records the requested vehicle and NPC list (no vehicle moves) so callers can read them back.
using System.Collections.Generic;
using Assets.Scripts.Controllers.Npc;

namespace Assets.Scripts.Npc.Vehicle
{
    public class NpcVehicleController
    {
        private static readonly NpcVehicleController _instance = new NpcVehicleController();

        /// <summary>
        /// The vehicles asked to drive in since the last DestroyAllUObject.
        /// </summary>
        public readonly List<NpcVehicleBaseAi> Vehicles = new List<NpcVehicleBaseAi>();

        public static NpcVehicleController Instance
        {
            get { return _instance; }
        }

        public NpcVehicleBaseAi DriveInNpcVehicleSub(NpcVehicleBaseAi.VehicleAiSubTypeE subType, List<NpcAiController.NpcAiTypeE> npcList)
        {
            NpcVehicleBaseAi vehicle = new NpcVehicleBaseAi(subType, new List<NpcAiController.NpcAiTypeE>(npcList));
            Vehicles.Add(vehicle);
            return vehicle;
        }

        public void DestroyAllUObject()
        {
            Vehicles.Clear();
        }
    }
}
