// Stand-in for the viewer list of expanded mode: it keeps the names of the viewers seen in the level's chat.
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.Game.Twitch
{
    public class UpdateUserListController
    {
        public readonly List<string> Users = new List<string>();

        private TwitchIRC _link;

        public void Init()
        {
            Destruct();
            _link = GameController.Instance.twitchIRC;
            _link.MessageReceived += OnMessage;
        }

        public void Destruct()
        {
            if (_link != null)
            {
                _link.MessageReceived -= OnMessage;
                _link = null;
            }

            Users.Clear();
        }

        private void OnMessage(string user, string text)
        {
            if (!Users.Contains(user))
            {
                Users.Add(user);
            }
        }
    }
}
