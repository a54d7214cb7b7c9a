using App.Core.ButtonsManager;
using App.View;
using Assets.Scripts.Controllers.Audio;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.SaveGame;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// Two players on the save's level: on one machine, or online through the Photon room, whose
    /// master client decides the level's seed. Both are offered only when there is a save.
    /// </summary>
    public class MultiplayerMenu : MenuContext
    {
        private GestureButton _localCoop;
        private GestureButton _online;

        protected override string ViewPath()
        {
            return "menu/MultiplayerMenu";
        }

        protected override void InitButtons()
        {
            _localCoop = AddButton("LocalCoop", Lang.Transl("Local co-op").ToUpper(), OnLocalCoop);
            _online = AddButton("Online", Lang.Transl("Online").ToUpper(), OnOnline);
            AddButton("Back", Lang.Transl("Back").ToUpper(), Back);
        }

        protected override void OnShow()
        {
            bool saveExists = SaveGameController.Instance.SaveGameDataExists();
            _localCoop.SetVisible(saveExists);
            _online.SetVisible(saveExists);
            SelectFirstActive();
        }

        public override void Back()
        {
            DeselectButtons();
            Gui.TitleScrn.HideMultiplayerMenu();
        }

        private void OnLocalCoop()
        {
            GameController.Instance.GameType = GameController.GameTypeE.LocalCoop;
            ContinueMenu.StartSavedLevel();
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
            ContinueMenu.StartSavedLevel();
        }
    }
}
