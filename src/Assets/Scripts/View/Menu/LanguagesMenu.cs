using App.Core.ButtonsManager;
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// The languages the game has tables for, and the platform's own. Picking one asks for
    /// confirmation in ChangeLanguagePopUp, which stores it.
    /// </summary>
    public class LanguagesMenu : MenuContext
    {
        private static readonly string[] Codes = { "en", "ru", "de", "ro", "platform" };
        private static readonly string[] Names = { "English", "Русский", "Deutsch", "Română" };

        private TKText _current;
        private GestureButton _platform;
        private GestureButton _back;

        protected override string ViewPath()
        {
            return "menu/LanguagesMenu";
        }

        protected override void InitButtons()
        {
            _current = new TKText(Clip.GetChildByName("Current"), false);
            for (int i = 0; i < Codes.Length; i++)
            {
                string code = Codes[i];
                GestureButton button = AddButton(code, LanguageName(code), () => OnLanguage(code));
                if (code == "platform")
                {
                    _platform = button;
                }
            }

            _back = AddButton("Back", Lang.Transl("Back"), Back);
        }

        /// <summary>
        /// Shows the language in use; "platform" shows as the language it stands for.
        /// </summary>
        protected override void OnShow()
        {
            _current.SetText(Lang.Transl("Language") + ": " + LanguageName(GameOptionsController.Instance.Language));
            _platform.SetLabel(LanguageName("platform"));
            _back.SetLabel(Lang.Transl("Back"));
        }

        public override void Back()
        {
            OptionsMenu.Switch(this, Gui.TitleScrn.optionsMenu);
        }

        private void OnLanguage(string code)
        {
            Gui.TitleScrn.changeLanguagePopUp.Open(code);
        }

        /// <summary>
        /// A language in its own name; a code without a table shows as the code.
        /// </summary>
        public static string LanguageName(string code)
        {
            if (code == "platform")
            {
                return Lang.Transl("System language");
            }

            for (int i = 0; i < Names.Length; i++)
            {
                if (Codes[i] == code)
                {
                    return Names[i];
                }
            }

            return code;
        }
    }
}
