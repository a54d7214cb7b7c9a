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
        private GestureButton _continue;

        protected override string ViewPath()
        {
            return "menu/TitleScreenMenu";
        }

        protected override void InitButtons()
        {
            _continue = AddButton("Continue", Lang.Transl("Continue").ToUpper(), OnContinue);
            AddButton("NewGame", Lang.Transl("New game").ToUpper(), OnNewGame);
            AddButton("Multiplayer", Lang.Transl("Multiplayer").ToUpper(), OnMultiplayer);
            AddButton("Options", Lang.Transl("Options").ToUpper(), OnOptions);
            AddButton("Achievements", Lang.Transl("Achievements").ToUpper(), OnAchievements);
            AddButton("Cutscenes", Lang.Transl("Cutscenes").ToUpper(), OnCutscenes);
            AddButton("Credits", Lang.Transl("Credits").ToUpper(), OnCredits);
            AddButton("Quit", Lang.Transl("Quit").ToUpper(), OnQuit);
        }

        /// <summary>
        /// A save counts as progress once it has opened the first level, as for New game.
        /// </summary>
        protected override void OnShow()
        {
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
