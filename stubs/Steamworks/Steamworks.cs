// Stand-in for the Steamworks overlay: opening a web page in the overlay logs the page.
using UnityEngine;

namespace Steamworks
{
    public static class SteamFriends
    {
        public static void ActivateGameOverlayToWebPage(string url)
        {
            Debug.Log("SteamFriends.ActivateGameOverlayToWebPage " + url);
        }
    }
}
