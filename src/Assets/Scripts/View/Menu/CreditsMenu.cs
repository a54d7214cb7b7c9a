using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// The credits text from the Resources asset "credits"; Back returns to the title menu.
    /// </summary>
    public class CreditsMenu : MenuContext
    {
        protected override string ViewPath()
        {
            return "menu/CreditsMenu";
        }

        protected override void InitButtons()
        {
            TextAsset credits = Resources.Load("credits") as TextAsset;
            new TKText(GOManager.GetChildByName(Clip, "Text"), false).SetText(credits.text);
            AddButton("Back", Lang.Transl("Back").ToUpper(), Back);
        }

        /// <summary>
        /// Takes the title menu's place and the menu input, as TitleScreen does for its menus.
        /// </summary>
        public void Open()
        {
            MenuInputManager.Instance.SetMenuContext(this);

            Gui.TitleScrn.titleScreenMenu.Hide();
            Show();
            SelectFirstActive();
        }

        public override void Back()
        {
            MenuInputManager.Instance.SetMenuContext(Gui.TitleScrn.titleScreenMenu);

            Gui.TitleScrn.titleScreenMenu.Show();
            Hide();
            DeselectButtons();
        }
    }
}
