namespace Assets.Scripts.Cutscene
{
    public static class CutsceneController
    {
        /// <summary>
        /// The cutscenes: the intro, one after each story level, the bonus chapter's and the DLC
        /// chapter's.
        /// </summary>
        public enum CutscenesEn
        {
            Intro,
            FirstMurder,
            BikersRide,
            BusToVegas,
            PavementWalk,
            RoadAccident,
            SinkingYacht,
            PartyBus,
            ForestCrash,
            AmbulanceTrip,
            Halloween,
            Drugged,
            Campus,
            Underground,
            VanKiller,
            MeetingInWood,
            InPoliceStation,
            WithCop,
            SelfAnalysis,
            DumpTheMask
        }
    }
}
