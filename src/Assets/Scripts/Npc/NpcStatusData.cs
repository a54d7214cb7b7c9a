namespace Assets.Scripts.Npc
{
    /// <summary>
    /// The status flags of one NPC: what it is (player type, player or not) and what has happened
    /// to it (dead, arrested, reported, under investigation...).
    /// </summary>
    public class NpcStatusData
    {
        public enum PlayerTypeE
        {
            Common,
            Hellsing,
            Policeman,
            Ninja,
            Girl,
            Woodman,
            AdrenalinKiller
        }

        public PlayerTypeE PlayerType = PlayerTypeE.Common;
        public bool IsPlayer;
        public bool IsDead;
        public bool IsArrested;
        public bool IsStunable = true;
        public bool IsKillable = true;
        public bool IsVampire;
        public bool IsReportedToCops;

        /// <summary>
        /// A reported body that has been covered needs no more investigation.
        /// </summary>
        public bool IsCovered;

        public bool IsHandcuffs;
        public bool UnderInvestigation;

        /// <summary>
        /// The body this NPC carries, or null.
        /// </summary>
        public NpcBase CarryingNpc;

        public bool KilledWithAccident;
    }
}
