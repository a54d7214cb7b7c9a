/*
 * Pause screen whose three-button menu resumes the level, restarts it, or leaves it for the title
 * menu. Showing the screen shows the menu, selects its first active button and hands the menu to
 * MenuInputManager. Hiding sets that context to null, so no menu takes input. Escape reaches
 * Resume through PauseMenu.Back.
 */
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.ScreensController;
using Assets.Scripts.View.Menu;

namespace App.View.Screens
{
    /// <summary>
    /// The pause screen of a level: resume, restart the level or quit to the title menu. Escape
    /// on it resumes.
    /// </summary>
    public class GamePauseScreen : ScreenComponent
    {
        private readonly PauseMenu _menu;

        public GamePauseScreen() : base("GamePauseScreen", 50)
        {
            _menu = new PauseMenu(this);
        }

        public override void PreInit()
        {
            SetBundlPrefab("screen", "GamePauseScreen");
        }

        protected override void InitChilds()
        {
            // Registers MenuInputManager's per-frame input reading before the menu is built.
            MenuInputManager.Instance.Init();
            _menu.Init(50);
        }

        protected override void OnShow()
        {
            _menu.Show();
            // SetMenuContext records the current frame, so the menu ignores input until the next
            // frame.
            _menu.SelectFirstActive();
            MenuInputManager.Instance.SetMenuContext(_menu);
        }

        protected override void OnHide()
        {
            _menu.Hide();
            MenuInputManager.Instance.SetMenuContext(null);
        }

        private void Resume()
        {
            GameController.Instance.Play();
            // The Escape that closed the pause must not open it again in the same frame.
            GameController.Instance.IgnorePauseCheck = true;
            Hide();
        }

        private void Restart()
        {
            // Hiding first clears the menu context in OnHide before the analytics event and the
            // reload.
            Hide();
            GameAnalyticsController.RestartGameEvent();
            GameController.Instance.ReloadLevel(true);
        }

        private void Quit()
        {
            Hide();
            GameController.Instance.QuitLevel(AppLoaderMainMenu.AppLoaderAction.OpenTitleMenu, "MainMenu");
        }

        private class PauseMenu : MenuContext
        {
            private readonly GamePauseScreen _screen;

            public PauseMenu(GamePauseScreen screen)
            {
                _screen = screen;
            }

            protected override string ViewPath()
            {
                return "menu/PauseMenu";
            }

            protected override void InitButtons()
            {
                // Each button name is a child of the "menu/PauseMenu" view; captions are
                // translated, then upper-cased.
                AddButton("Resume", Lang.Transl("Resume").ToUpper(), _screen.Resume);
                AddButton("Restart", Lang.Transl("Restart").ToUpper(), _screen.Restart);
                AddButton("Quit", Lang.Transl("Quit").ToUpper(), _screen.Quit);
            }

            /// <summary>
            /// Escape or the pad's Action2, routed here by MenuInputManager, resumes the level.
            /// </summary>
            public override void Back()
            {
                _screen.Resume();
            }
        }
    }
}
