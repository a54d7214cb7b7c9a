using App.Core.ButtonsManager;
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;

namespace Assets.Scripts.View.Windows
{
    /// <summary>
    /// Asks to confirm the language picked in LanguagesMenu; Yes stores it. Either answer
    /// closes the popup and gives the input back to LanguagesMenu.
    /// </summary>
    public class ChangeLanguagePopUp : MenuContext
    {
        private string _code;
        private TKText _question;
        private GestureButton _yes;
        private GestureButton _no;

        protected override string ViewPath()
        {
            return "windows/ChangeLanguagePopUp";
        }

        protected override void InitButtons()
        {
            _question = new TKText(Clip.GetChildByName("Question"), false);
            _yes = AddButton("Yes", Lang.Transl("Yes"), OnYes);
            _no = AddButton("No", Lang.Transl("No"), Back);
        }

        /// <summary>
        /// Shows the popup over LanguagesMenu for code ("en", "ru", "de", "ro" or "platform").
        /// </summary>
        public void Open(string code)
        {
            _code = code;
            Show();
            SelectFirstActive();
            MenuInputManager.Instance.SetMenuContext(this);
        }

        protected override void OnShow()
        {
            _question.SetText(Lang.Transl("Change language?") + " " + LanguagesMenu.LanguageName(_code));
            _yes.SetLabel(Lang.Transl("Yes"));
            _no.SetLabel(Lang.Transl("No"));
        }

        public override void Back()
        {
            Hide();
            DeselectButtons();
            // Shown again so that its labels follow the language now in use.
            Gui.TitleScrn.languagesMenu.Show();
            MenuInputManager.Instance.SetMenuContext(Gui.TitleScrn.languagesMenu);
        }

        private void OnYes()
        {
            GameOptionsController.Instance.Language = _code;
            GameOptionsController.Instance.UpdateGameOptions();
            Gui.TitleScrn.UpdateLanguage();
            Back();
        }
    }
}
