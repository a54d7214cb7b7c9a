// Stand-in for the combo table of the GUI: nothing is drawn here.
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Combo
{
    public class ComboTableController
    {
        public void Init(GameObject guiContainer)
        {
        }
    }
}
