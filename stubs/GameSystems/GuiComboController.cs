// Stand-in for the combo display: a blank placeholder object under the level's Gui.
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Combo
{
    public class GuiComboController
    {
        public GameObject Clip;

        public void Init()
        {
            Clip = new GameObject("GuiCombo");
            GameController.Instance.GuiContainer.SetParent(Clip);
        }

        public void Destruct()
        {
            if (Clip != null)
            {
                Object.Destroy(Clip);
            }
        }
    }
}
