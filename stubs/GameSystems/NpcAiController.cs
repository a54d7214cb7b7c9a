// Stand-in for the NPC AI controller: only the AI types that callers name.
namespace Assets.Scripts.Controllers.Npc
{
    public static class NpcAiController
    {
        public enum NpcAiTypeE
        {
            Doctor
        }
    }
}
