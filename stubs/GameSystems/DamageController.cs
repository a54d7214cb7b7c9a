// Stand-in for the weapons: no weapon instances exist here, so clearing them does nothing.
namespace Assets.Scripts.Weapons
{
    public static class DamageController
    {
        public static void DestroyAllWeaponInst()
        {
        }
    }
}
