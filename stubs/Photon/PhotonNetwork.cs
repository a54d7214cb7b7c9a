// Stand-in for Photon networking: one in-process server with at most one room; offline until the game connects and joins it.
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    // The local player exists even offline; outside a room it is not the master client.
    public static readonly PhotonPlayer player = new PhotonPlayer();

    private static bool _connected;
    private static Room _serverRoom;

    public static bool connectedAndReady
    {
        get { return _connected; }
    }

    public static Room room
    {
        get { return player.room; }
    }

    public static bool isMasterClient
    {
        get { return player.isMasterClient; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); }
    }

    public static void ConnectUsingSettings(string gameVersion)
    {
        _connected = true;
    }

    /// <summary>
    /// Joins the server's room when there is one; otherwise the local player stays outside.
    /// </summary>
    public static void JoinRandomRoom()
    {
        if (_serverRoom != null)
        {
            _serverRoom.Join(player);
        }
    }

    /// <summary>
    /// Creates the server's room with the local player as master; fails while a room exists.
    /// </summary>
    public static void CreateRoom(string roomName)
    {
        if (_serverRoom == null)
        {
            _serverRoom = new Room(player);
        }
    }

    /// <summary>
    /// The local player's properties go with it; the room closes when its last player leaves.
    /// </summary>
    public static void LeaveRoom()
    {
        Room left = player.room;
        left.players.Remove(player);
        player.room = null;
        player.customProperties.Clear();
        if (left.players.Count == 0)
        {
            _serverRoom = null;
        }
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (room == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
            return null;
        }

        return (GameObject) Object.Instantiate(Resources.Load(prefabName), position, rotation);
    }

    // Not Photon (for tests): a player on another machine joins the room.
    public static PhotonPlayer JoinRemotePlayer()
    {
        PhotonPlayer remote = new PhotonPlayer();
        _serverRoom.Join(remote);
        return remote;
    }

    // Not Photon (for tests): a player on another machine has created the room with these properties.
    public static void HostRemoteRoom(Hashtable roomProperties)
    {
        _serverRoom = new Room(new PhotonPlayer());
        _serverRoom.SetCustomProperties(roomProperties);
    }
}
