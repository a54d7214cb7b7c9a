// Stand-in for the usable objects of the level: none are made here, so clearing them does nothing.
namespace Assets.Scripts.Controllers.UObjects
{
    public static class UObjectsController
    {
        public static void DestroyAllUObject()
        {
        }
    }
}
