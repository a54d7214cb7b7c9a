// Stand-in for the pathfinding targets of NPCs: there is no pathfinding graph here, so its calls do nothing.
namespace Assets.Scripts.Controllers.Npc
{
    public static class TargetController
    {
        public static void NeedRescanAstar()
        {
        }

        public static void IterateNodesAndCreateForTwitch()
        {
        }

        public static void DestroyAllTarget()
        {
        }
    }
}
