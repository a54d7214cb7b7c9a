/*
 * Starts play from the title screen. Each path prepares or resets the save data and chooses the
 * level, player type and opening cutscene. StartGame then saves and loads the cutscene scene. The
 * one exception is when an existing save would be overwritten, which shows a popup instead.
 */
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Cutscene;
using Assets.Scripts.Npc;
using UnityEngine;


namespace Assets.Scripts.Controllers.Engine
{
    public class GameStartController
    {
        private static GameStartController instance = new GameStartController();

        public static GameStartController Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// If a save exists and Lvl01 is open in it, the overwrite popup is shown and nothing
        /// starts. Otherwise fresh save data is created and a new game starts.
        /// </summary>
        public void CheckSavegameAndStartNewGame()
        {
            if (SaveGameController.Instance.SaveGameDataExists() && SaveGameController.Instance.GetSaveGameData().IsLevelOpen(LevelManager.Levels.Lvl01))
            {
                App.View.Gui.TitleScrn.rewriteSaveGamePopUp.Show();
            }
            else
            {
                SaveGameController.Instance.CreateNewSaveGameData();

                StartNewGame();
            }       
        }

        /// <summary>
        /// Copies an existing save and then resets it to defaults, or creates new data if none
        /// exists, before starting.
        /// </summary>
        public void CreateSaveGameAndStartNewGame()
        {
            if (SaveGameController.Instance.SaveGameDataExists())
            {
                SaveGameController.Instance.CreateCopy();
                SaveGameController.Instance.GetSaveGameData().ResetSaveGameToDefault();
            }
            else
            {
                SaveGameController.Instance.CreateNewSaveGameData();
            }

            StartNewGame();
        }

        /// <summary>
        /// Puts player slot 1 on the common type, starts at level 0 and clears any workshop level,
        /// then queues the intro cutscene.
        /// </summary>
        private void StartNewGame()
        {
            GameController.Instance.localPlayersTypes[1] = NpcStatusData.PlayerTypeE.Common;

            SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 0;
            SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 0;
            GameController.Instance.workshopLevelTextAsset = null;
            GameController.Instance.playWorkshopLevel = false;
            GameController.Instance.workshopLevelPath = string.Empty;

            EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.Intro;

            StartGame();
        }

        /// <summary>
        /// Save runs after the level numbers have been set, so the stored data carries them into
        /// the cutscene scene. The scene load comes last.
        /// </summary>
        private void StartGame()
        {
            AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenGame;

            MenuInputManager.Instance.SetMenuContext(null);

            AudioController.Instance.FadeOutChannel(AudioController.Instance.M_MAIN_MENU, false, 0.04f);

            GameController.RandomizeGameSeed();

            SaveGameController.Instance.Save();
            AudioController.Instance.ResetController();
            Application.LoadLevel("cutscene");
        }

        public void StartHelsingLevel()
        {
            GameController.Instance.localPlayersTypes[1] = NpcStatusData.PlayerTypeE.Hellsing;

            SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 21;
            SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 21;

            EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.VanKiller;

            StartGame();
        }


        /// <summary>
        /// Unlike StartHelsingLevel, this leaves localPlayersTypes[1] as it was.
        /// </summary>
        public void StartHighCrimesDLC()
        {
            SaveGameController.Instance.GetSaveGameData().CurrentLevelNum = 22;
            SaveGameController.Instance.GetSaveGameData().PlayedLevelNum = 22;

            EnterPointCutscene.Cutscene = CutsceneController.CutscenesEn.MeetingInWood;

            StartGame();
        }
    }
}
