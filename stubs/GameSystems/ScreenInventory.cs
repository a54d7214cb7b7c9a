// Stand-in for the on-screen inventory: nothing is drawn here.
namespace Assets.Scripts.Item
{
    public class ScreenInventory
    {
        public void Init()
        {
        }

        public void UpdateItems()
        {
        }

        public void Destruct()
        {
        }
    }
}
