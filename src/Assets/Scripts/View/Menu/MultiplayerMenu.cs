using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// Chooses how two players play the saved level: on one machine, or online through the
    /// Photon room, whose master client decides the level's seed.
    /// </summary>
    public class MultiplayerMenu : MenuContext
    {
        protected override string ViewPath()
        {
            return "menu/MultiplayerMenu";
        }

        protected override void InitButtons()
        {
            AddButton("LocalCoop", Lang.Transl("Local co-op"), OnLocalCoop);
            AddButton("Online", Lang.Transl("Online"), OnOnline);
            AddButton("Back", Lang.Transl("Back"), Back);
        }

        public override void Back()
        {
            Gui.TitleScrn.HideMultiplayerMenu();
        }

        private void OnLocalCoop()
        {
            GameController.Instance.GameType = GameController.GameTypeE.LocalCoop;
            StartSavedLevel();
        }

        private void OnOnline()
        {
            AppLoaderMainMenu.PhotonConnectionManager.JoinOrCreateRoom();

            // The master rolls the seed that both players' levels are built from; the other
            // client takes it from the room. Init keeps a seed that is already set.
            if (PhotonNetwork.isMasterClient)
            {
                GameController.RandomizeGameSeed();
                GameController.SetSeedRoomParam();
            }
            else
            {
                GameController.ExtractSeedFromPhotonRoom();
            }

            GameController.Instance.GameType = GameController.GameTypeE.Multiplayer;
            StartSavedLevel();
        }

        private static void StartSavedLevel()
        {
            AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenGame;
            MenuInputManager.Instance.SetMenuContext(null);
            Application.LoadLevel("MainMenu");
        }
    }
}
