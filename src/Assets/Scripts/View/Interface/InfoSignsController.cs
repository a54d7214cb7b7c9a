using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Interface
{
    /// <summary>
    /// The hint signs for the keys that drive a menu: select (Return), back (Escape) and change
    /// (left and right). Only the signs asked for in the constructor are shown.
    /// </summary>
    public class InfoSignsController
    {
        private bool showSelect;
        private bool showBack;
        private bool showChange;
        private GameObject clip;

        public InfoSignsController(bool showSelect, bool showBack, bool showChange)
        {
            this.showSelect = showSelect;
            this.showBack = showBack;
            this.showChange = showChange;
        }

        /// <summary>
        /// Builds the view, hidden until Show().
        /// </summary>
        public void Init(int depth)
        {
            clip = GOManager.LoadFromResources("gui/InfoSigns");
            clip.SetActive(false);
        }

        public void SetParent(GameObject parent)
        {
            GOManager.SetParent(parent, clip);
        }

        public void Show()
        {
            clip.SetActive(true);
            UpdatePlayAnimation();
        }

        /// <summary>
        /// Shows the signs asked for, with their texts in the current language.
        /// </summary>
        public void UpdatePlayAnimation()
        {
            UpdateSign("Select", showSelect, "Enter - select");
            UpdateSign("Back", showBack, "Esc - back");
            UpdateSign("Change", showChange, "Arrows - change");
        }

        private void UpdateSign(string childName, bool visible, string text)
        {
            GameObject sign = GOManager.GetChildByName(clip, childName);
            sign.SetActive(visible);
            if (visible)
            {
                new TKText(sign, false).SetText(Lang.Transl(text).ToUpper());
            }
        }
    }
}
