// Stand-in for Photon's player: its custom properties and whether it is the master client of its room.
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    public readonly Hashtable customProperties = new Hashtable();

    internal Room room;

    public bool isMasterClient
    {
        get { return room != null && room.masterClient == this; }
    }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (var pair in propertiesToSet)
        {
            customProperties[pair.Key] = pair.Value;
        }
    }
}
