// Stand-in for the NPC spawners: none run here, so Destruct does nothing.
namespace Assets.Scripts.SceneObjects
{
    public static class SpawnerController
    {
        public static void Destruct()
        {
        }
    }
}
