using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;

namespace Assets.Scripts.View.Windows
{
    /// <summary>
    /// Asks before a new game overwrites a save that has progress. Yes starts the new game, No
    /// closes the popup and gives the input back to the title menu.
    /// </summary>
    public class RewriteSaveGamePopUp : MenuContext
    {
        protected override string ViewPath()
        {
            return "windows/RewriteSaveGamePopUp";
        }

        protected override void InitButtons()
        {
            new TKText(GOManager.GetChildByName(Clip, "Question"), false).SetText(Lang.Transl("Overwrite the saved game?"));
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
            Close();
            MenuInputManager.Instance.SetMenuContext(Gui.TitleScrn.titleScreenMenu);
        }

        private void OnYes()
        {
            Close();
            GameStartController.Instance.CreateSaveGameAndStartNewGame();
        }

        private void Close()
        {
            Hide();
            DeselectButtons();
            Gui.Shadow.Hide();
        }
    }
}
