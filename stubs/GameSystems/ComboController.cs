// Stand-in for the kill combos: no combo is counted here, so Destruct does nothing.
namespace Assets.Scripts.Controllers.Game.Combo
{
    public class ComboController
    {
        public void Destruct()
        {
        }
    }
}
