namespace Assets.Scripts.Controllers.Engine
{
    /// <summary>
    /// The game's link to the Photon server: one room that the first player creates as master
    /// and the next player joins.
    /// </summary>
    public class PhotonConnectionManager
    {
        private const string GameVersion = "1.0";

        public void JoinOrCreateRoom()
        {
            if (!PhotonNetwork.connectedAndReady)
            {
                PhotonNetwork.ConnectUsingSettings(GameVersion);
            }

            PhotonNetwork.JoinRandomRoom();
            if (PhotonNetwork.room == null)
            {
                PhotonNetwork.CreateRoom(null);
            }
        }

        /// <summary>
        /// Leaves the room; the levels after it are played by one player.
        /// </summary>
        public void QuitRoom()
        {
            if (PhotonNetwork.room != null)
            {
                PhotonNetwork.LeaveRoom();
                Game.GameController.Instance.GameType = Game.GameController.GameTypeE.SinglePlayer;
            }
        }
    }
}
