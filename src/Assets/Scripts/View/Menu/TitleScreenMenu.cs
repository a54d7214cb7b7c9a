using App.Core.ButtonsManager;
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Core.Localization;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// The title menu: Continue (only with a save that has progress), New game, Multiplayer,
    /// Options, Achievements, Cutscenes, Credits and Quit.
    /// </summary>
    public class TitleScreenMenu : MenuContext
    {
        // The text keys of the entries, in the order InitButtons adds them.
        private static readonly string[] LabelKeys =
            { "Continue", "New game", "Multiplayer", "Options", "Achievements", "Cutscenes", "Credits", "Quit" };

        private GestureButton _continue;

        protected override string ViewPath()
        {
            return "menu/TitleScreenMenu";
        }

        protected override void InitButtons()
        {
            _continue = AddButton("Continue", string.Empty, OnContinue);
            AddButton("NewGame", string.Empty, OnNewGame);
            AddButton("Multiplayer", string.Empty, OnMultiplayer);
            AddButton("Options", string.Empty, OnOptions);
            AddButton("Achievements", string.Empty, OnAchievements);
            AddButton("Cutscenes", string.Empty, OnCutscenes);
            AddButton("Credits", string.Empty, OnCredits);
            AddButton("Quit", string.Empty, OnQuit);
        }

        /// <summary>
        /// The labels are written on every show, so a language change shows at once. A save
        /// counts as progress once it has opened the first level, as for New game.
        /// </summary>
        protected override void OnShow()
        {
            for (int i = 0; i < Buttons.Count; i++)
            {
                Buttons[i].SetLabel(Lang.Transl(LabelKeys[i]).ToUpper());
            }

            _continue.SetVisible(SaveGameController.Instance.SaveGameDataExists()
                && SaveGameController.Instance.GetSaveGameData().IsLevelOpen(LevelManager.Levels.Lvl01));
        }

        private void OnContinue()
        {
            Gui.TitleScrn.ShowContinueMenu();
        }

        private void OnNewGame()
        {
            GameStartController.Instance.CheckSavegameAndStartNewGame();
        }

        private void OnMultiplayer()
        {
            Gui.TitleScrn.ShowMultiplayerMenu();
        }

        private void OnOptions()
        {
            Gui.TitleScrn.ShowOptions();
        }

        private void OnAchievements()
        {
            Gui.TitleScrn.ShowAchievements();
        }

        private void OnCutscenes()
        {
            ((CutscenesMenu)Gui.TitleScrn.cutsceneMenu).Open();
        }

        private void OnCredits()
        {
            ((CreditsMenu)Gui.TitleScrn.creditsMenu).Open();
        }

        private void OnQuit()
        {
            Gui.TitleScrn.quitPopUp.Show();
        }
    }
}
