// Stand-in for the behaviour trees of NPCs: runs no tree; the player's win dance ends after a while in the score screen.
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Npc;

namespace Assets.Scripts.Controllers.Npc
{
    public static class BehaviourController
    {
        public enum TreeBehE
        {
            PlayerWinDanceBeh,
            PlayerDanceAdditionalBeh
        }

        /// <summary>
        /// Frames the win dance lasts (three seconds).
        /// </summary>
        private const int WIN_DANCE_FRAMES = 180;

        public static void LoadAndRunTree(NpcBaseAi aiComp, TreeBehE tree)
        {
            if (tree == TreeBehE.PlayerWinDanceBeh)
            {
                // The dance runs on the NPC's own timer, so it ends with the NPC if the level goes first.
                aiComp.Npc.AddTimer(WIN_DANCE_FRAMES, () =>
                {
                    GameController.Instance.ShowMessage(GameController.ShowMessageE.Score);
                }, true);
            }
        }
    }
}
