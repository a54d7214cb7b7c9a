// Stand-in for the level's areas: none are kept here, so Destruct does nothing.
namespace Assets.Scripts.SceneObjects
{
    public static class AreaManager
    {
        public static void Destruct()
        {
        }
    }
}
