namespace Assets.Scripts.Controllers.Game.AchievementController
{
    /// <summary>
    /// The Steam build's achievement events. This GOG build hands them to
    /// GOGStatsAndAchievements under the same names (see AchievementController).
    /// </summary>
    public class SteamStatsAndAchievements
    {
        public enum EClientGameState
        {
            CompleteLevelVanKiller,
            CompleteLevelIn3Min,
            LoseLevelWith1Alive,
            CompleteGame
        }
    }
}
