using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;
using UnityEngine;

namespace Assets.Scripts.View.Windows
{
    /// <summary>
    /// Asks before the program ends. Yes quits, No closes the popup and gives the input back to
    /// the title menu.
    /// </summary>
    public class TitleScreenQuitPopUp : MenuContext
    {
        protected override string ViewPath()
        {
            return "windows/TitleScreenQuitPopUp";
        }

        protected override void InitButtons()
        {
            new TKText(GOManager.GetChildByName(Clip, "Question"), false).SetText(Lang.Transl("Quit the game?"));
            AddButton("Yes", Lang.Transl("Yes").ToUpper(), OnYes);
            AddButton("No", Lang.Transl("No").ToUpper(), Back);
        }

        /// <summary>
        /// Opens over the title menu with the shadow under it, and takes the menu input.
        /// </summary>
        public override void Show()
        {
            Gui.Shadow.Show();
            base.Show();
            SelectFirstActive();
            MenuInputManager.Instance.SetMenuContext(this);
        }

        public override void Back()
        {
            Hide();
            DeselectButtons();
            Gui.Shadow.Hide();
            MenuInputManager.Instance.SetMenuContext(Gui.TitleScrn.titleScreenMenu);
        }

        private void OnYes()
        {
            Application.Quit();
        }
    }
}
