using App.Core.ButtonsManager;
using App.View;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Npc;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// Where to go on with the save: the story at its level, the bonus chapter, or the DLC
    /// chapter (offered only when the store says the DLC is owned).
    /// </summary>
    public class ContinueMenu : MenuContext
    {
        private GestureButton _dlc;

        protected override string ViewPath()
        {
            return "menu/ContinueMenu";
        }

        protected override void InitButtons()
        {
            AddButton("Story", Lang.Transl("Continue story").ToUpper(), OnStory);
            AddButton("Bonus", Lang.Transl("Bonus chapter").ToUpper(), OnBonus);
            _dlc = AddButton("Dlc", Lang.Transl("DLC chapter").ToUpper(), OnDlc);
            AddButton("Back", Lang.Transl("Back").ToUpper(), Back);
        }

        protected override void OnShow()
        {
            _dlc.SetVisible(AchievementController.Instance.gogStatsAndAchievements.HasDLC2());
            SelectFirstActive();
        }

        public override void Back()
        {
            DeselectButtons();
            Gui.TitleScrn.HideContinueMenu();
        }

        /// <summary>
        /// Plays the save's level as the common character, through the main menu scene. After
        /// the bonus or DLC chapter that is the story level the save has reached.
        /// </summary>
        private void OnStory()
        {
            GameController.Instance.GameType = GameController.GameTypeE.SinglePlayer;
            GameController.Instance.localPlayersTypes[1] = NpcStatusData.PlayerTypeE.Common;
            SaveGameData saveGameData = SaveGameController.Instance.GetSaveGameData();
            if (saveGameData.CurrentLevelNum > (int) LevelManager.Levels.Lvl13)
            {
                saveGameData.CurrentLevelNum = saveGameData.GetStoryLevelNum();
            }

            StartSavedLevel();
        }

        /// <summary>
        /// Plays the save's level through the main menu scene (also used by the multiplayer menu).
        /// </summary>
        public static void StartSavedLevel()
        {
            SaveGameData saveGameData = SaveGameController.Instance.GetSaveGameData();
            saveGameData.PlayedLevelNum = saveGameData.CurrentLevelNum;
            SaveGameController.Instance.Save();

            AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenGame;
            MenuInputManager.Instance.SetMenuContext(null);
            AudioController.Instance.ResetController();
            Application.LoadLevel("MainMenu");
        }

        private void OnBonus()
        {
            GameStartController.Instance.StartHelsingLevel();
        }

        private void OnDlc()
        {
            GameStartController.Instance.StartHighCrimesDLC();
        }
    }
}
