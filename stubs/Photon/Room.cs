// Stand-in for Photon's room: the one in-process room, its players, master client and custom properties.
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class Room
{
    public readonly Hashtable customProperties = new Hashtable();

    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal PhotonPlayer masterClient;

    internal Room(PhotonPlayer creator)
    {
        masterClient = creator;
        Join(creator);
    }

    internal void Join(PhotonPlayer player)
    {
        players.Add(player);
        player.room = this;
    }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (var pair in propertiesToSet)
        {
            customProperties[pair.Key] = pair.Value;
        }
    }
}
