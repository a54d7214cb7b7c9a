// Stand-in for the viewer server link of expanded mode: it only keeps whether the game asked it to connect.
namespace Assets.Scripts.Controllers.Game.Twitch
{
    public static class ServerInteractionController
    {
        public enum ServerConnectionActionE
        {
            Connect,
            Update
        }

        private static bool _connected;

        public static bool IsConnected()
        {
            return _connected;
        }

        public static void ChangeConnectionAction(ServerConnectionActionE action)
        {
            _connected = true;
        }

        public static void Reset()
        {
            _connected = false;
        }
    }
}
