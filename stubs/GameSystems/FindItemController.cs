// Stand-in for the items the player can find in the level: none are placed here.
namespace Assets.Scripts.Item
{
    public class FindItemController
    {
        public void Init()
        {
        }

        public void Destruct()
        {
        }
    }
}
