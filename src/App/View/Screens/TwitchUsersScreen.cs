/*
 * Shows a titled list of chat users and keeps it current while shown by polling the user list
 * every frame through FrameCreator. The list text is rewritten only when the user count differs
 * from the count last written. The per-frame refresh is removed on hide, or by the refresh itself
 * once the screen is no longer shown.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.ScreensController;

namespace App.View.Screens
{
    /// <summary>
    /// Lists the viewers seen in the level's chat (expanded Twitch mode).
    /// </summary>
    public class TwitchUsersScreen : ScreenComponent
    {
        private TKText _title;
        private TKText _list;
        private int _shownCount;

        public TwitchUsersScreen() : base("TwitchUsersScreen", 0)
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("twitch", "TwitchUsersScreen");
        }

        protected override void InitChilds()
        {
            _title = new TKText(_clip.GetChildByName("Title"), false);
            _list = new TKText(_clip.GetChildByName("List"), false);
        }

        protected override void OnShow()
        {
            _title.SetText(Lang.Transl("Viewers").ToUpper());
            // A count is never -1, so the first refresh always writes, even for an empty list.
            _shownCount = -1;
            RefreshList();
            // Remove then add, so showing again adds RefreshList afresh.
            FrameCreator.RemoveNormal(RefreshList);
            FrameCreator.AddNormal(RefreshList);
        }

        protected override void OnHide()
        {
            FrameCreator.RemoveNormal(RefreshList);
        }

        private void RefreshList()
        {
            // The view goes with the scene; the refresh stops with it.
            if (!IsShow())
            {
                FrameCreator.RemoveNormal(RefreshList);
                return;
            }

            List<string> users = GameController.Instance.updateUserListController.Users;
            if (users.Count == _shownCount)
            {
                return;
            }

            _shownCount = users.Count;
            // One user per line: ["ann", "bob"] becomes "ann\nbob".
            _list.SetText(string.Join("\n", users.ToArray()));
        }
    }
}
