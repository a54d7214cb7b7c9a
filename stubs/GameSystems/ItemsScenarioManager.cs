// Stand-in for the scenario flags of the level: plain flags that the scenario would set and the camera reads.
namespace Assets.Scripts.Item
{
    public static class ItemsScenarioManager
    {
        public static bool MovableCamera;
        public static bool HighScrapperPlayerReachedFloor1;
        public static bool HighScrapperPlayerReachedRoof;
    }
}
