using App.Core.ButtonsManager;
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core.Localization;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// The options page of the title screen: one entry for each submenu, and Back to the title
    /// menu. A submenu replaces this page and gets the menu input; its Back brings it back.
    /// </summary>
    public class OptionsMenu : MenuContext
    {
        private GestureButton _video;
        private GestureButton _languages;
        private GestureButton _controls;
        private GestureButton _twitch;
        private GestureButton _back;

        protected override string ViewPath()
        {
            return "menu/OptionsMenu";
        }

        protected override void InitButtons()
        {
            _video = AddButton("Video", Lang.Transl("Video and audio"), OnVideo);
            _languages = AddButton("Languages", Lang.Transl("Language"), OnLanguages);
            _controls = AddButton("Controls", Lang.Transl("Controls"), OnControls);
            _twitch = AddButton("Twitch", Lang.Transl("Twitch"), OnTwitch);
            _back = AddButton("Back", Lang.Transl("Back"), Back);
        }

        /// <summary>
        /// The labels are written again on every show, so a language change shows at once.
        /// </summary>
        protected override void OnShow()
        {
            _video.SetLabel(Lang.Transl("Video and audio"));
            _languages.SetLabel(Lang.Transl("Language"));
            _controls.SetLabel(Lang.Transl("Controls"));
            _twitch.SetLabel(Lang.Transl("Twitch"));
            _back.SetLabel(Lang.Transl("Back"));
        }

        public override void Back()
        {
            Gui.TitleScrn.HideOptions();
        }

        private void OnVideo()
        {
            Switch(this, Gui.TitleScrn.videoAudioOptionsMenu);
        }

        private void OnLanguages()
        {
            Switch(this, Gui.TitleScrn.languagesMenu);
        }

        private void OnControls()
        {
            Switch(this, Gui.TitleScrn.controlsMenu);
        }

        private void OnTwitch()
        {
            Switch(this, Gui.TitleScrn.twitchConfigPopup);
        }

        /// <summary>
        /// Hides from, shows to with its first entry selected, and gives it the menu input.
        /// </summary>
        public static void Switch(MenuContext from, MenuContext to)
        {
            from.Hide();
            from.DeselectButtons();
            to.Show();
            to.SelectFirstActive();
            MenuInputManager.Instance.SetMenuContext(to);
        }
    }
}
