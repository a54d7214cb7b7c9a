namespace Assets.Scripts.Npc
{
    /// <summary>
    /// Named checks over an NPC's status flags.
    /// </summary>
    public static class NpcStatusDataController
    {
        public enum StatusE
        {
            IsPlayerAndAlive,
            ReportedButNotCovered,
            CanPointToKiller
        }

        public static bool CompareToStatus(NpcBase npc, StatusE status)
        {
            if (npc == null)
            {
                return false;
            }

            NpcStatusData data = npc.StatusData;
            switch (status)
            {
                case StatusE.IsPlayerAndAlive:
                    return data.IsPlayer && !data.IsDead;
                case StatusE.ReportedButNotCovered:
                    return data.IsReportedToCops && !data.IsCovered;
                case StatusE.CanPointToKiller:
                    // A witness is a living NPC that is not a player and is neither arrested nor
                    // in handcuffs.
                    return !data.IsPlayer && !data.IsDead && !data.IsArrested && !data.IsHandcuffs;
            }

            return false;
        }
    }
}
