// Stand-in for the Twitch chat (IRC) client: connected when the options allow it, it passes on the chat lines the host or a test gives it.
using System;
using Assets.Scripts.Controllers.Engine;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game.Twitch
{
    public class TwitchIRC : MonoBehaviour
    {
        // The link of the current level; chat lines go to it.
        private static TwitchIRC _link;

        private bool _connected;

        public event Action<string, string> MessageReceived;

        public void Init()
        {
            GameOptionsController options = GameOptionsController.Instance;
            _connected = options.IsTwitchEnable() && !options.IsTwitchOfflineEnable()
                         && !string.IsNullOrEmpty(options.TwitchNickName) && !string.IsNullOrEmpty(options.TwitchOauth);
            _link = this;
        }

        public bool IsConnected()
        {
            return _connected;
        }

        public static void ChatMessage(string user, string text)
        {
            if (_link == null || !_link._connected || _link.MessageReceived == null)
            {
                return;
            }

            _link.MessageReceived(user, text);
        }
    }
}
