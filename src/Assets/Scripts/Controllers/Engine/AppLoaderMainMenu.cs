using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController.GOG;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.Engine
{
    /// <summary>
    /// Entry script of the MainMenu scene: loads the options, sets up the achievements and opens
    /// what appLoaderAction names (the title screen, the title screen's continue menu, or the
    /// level of the save).
    /// </summary>
    public class AppLoaderMainMenu : MonoBehaviour
    {
        public enum AppLoaderAction
        {
            OpenTitleMenu,
            OpenGame,
            OpenBoardScreen,
            OpenWorkshopMainScreen,
            CutsceneMenu
        }

        public static AppLoaderAction appLoaderAction = AppLoaderAction.OpenTitleMenu;
        public static GameObject enterPointGO;
        public static AppLoaderMainMenu enterPoint;
        public static PhotonConnectionManager PhotonConnectionManager = new PhotonConnectionManager();

        /// <summary>
        /// The level this scene opens.
        /// </summary>
        public LevelManager.Levels Level;

        private void Awake()
        {
            enterPointGO = gameObject;
            enterPoint = this;
        }

        private void Start()
        {
            GameOptionsController.Instance.LoadGameOptions();
            Game.AchievementController.AchievementController.Instance.Init();

            switch (appLoaderAction)
            {
                case AppLoaderAction.OpenTitleMenu:
                case AppLoaderAction.OpenWorkshopMainScreen:
                    OpenTitleScreen();
                    break;
                case AppLoaderAction.OpenBoardScreen:
                    OpenTitleScreen();
                    App.View.Gui.TitleScrn.ShowContinueMenu();
                    break;
                case AppLoaderAction.OpenGame:
                    OpenGame();
                    break;
            }
        }

        private void OpenTitleScreen()
        {
            App.View.Gui.TitleScrn.Show();
            App.View.Gui.TitleScrn.titleScreenPlayer.PlayDefault();
        }

        /// <summary>
        /// The level's art is missing: one placeholder level view serves every level number.
        /// </summary>
        private void OpenGame()
        {
            Level = SaveGameController.Instance.GetSaveGameData().GetLevel();

            GOManager.LoadFromResources("level/Level");
            App.View.Gui.GameScrn.Show();
            App.View.Gui.GamePauseScrn.Init();
            GameController.Init();
            Game.AchievementController.AchievementController.Instance.ProcessAchievement(GOGStatsAndAchievements.EClientGameState.PlayGame);

            if (GameController.Instance.GameType == GameController.GameTypeE.Multiplayer)
            {
                GameController.InitPhoton();
            }
        }
    }
}
