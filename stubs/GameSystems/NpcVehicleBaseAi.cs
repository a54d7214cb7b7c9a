// Stand-in for a vehicle's AI: holds its kind, the NPCs it brings and when it drives out.
using System.Collections.Generic;
using Assets.Scripts.Controllers.Npc;

namespace Assets.Scripts.Npc.Vehicle
{
    public class NpcVehicleBaseAi
    {
        public enum VehicleAiSubTypeE
        {
            Doctor
        }

        public enum DriveOutConditionE
        {
            None,
            OnAllSpawnedNpcNull
        }

        public readonly VehicleAiSubTypeE SubType;
        public readonly List<NpcAiController.NpcAiTypeE> NpcList;
        public DriveOutConditionE DriveOutCondition = DriveOutConditionE.None;

        public NpcVehicleBaseAi(VehicleAiSubTypeE subType, List<NpcAiController.NpcAiTypeE> npcList)
        {
            SubType = subType;
            NpcList = npcList;
        }

        public void SetDriveOutCondition(DriveOutConditionE condition)
        {
            DriveOutCondition = condition;
        }
    }
}
