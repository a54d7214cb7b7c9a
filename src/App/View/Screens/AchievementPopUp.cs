/*
 * Pop-up that shows an achievement's translated name and description, then hides itself after a
 * fixed number of frames. ShowAchievement shows the view and starts a per-frame countdown through
 * FrameCreator; CountDown removes itself and hides the pop-up when the count runs out.
 */
using Assets.Scripts.Controllers.Game.AchievementController.GOG;
using Assets.Scripts.Core;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.ScreensController;

namespace App.View.Screens
{
    /// <summary>
    /// Shows an unlocked achievement's name and description for about three seconds.
    /// </summary>
    public class AchievementPopUp : ScreenComponent
    {
        /// <summary>
        /// 180 frames is about three seconds at 60 frames per second.
        /// </summary>
        private const int ShowFrames = 180;

        private TKText nameText;
        private TKText descriptionText;
        private int framesLeft;

        public AchievementPopUp() : base(string.Empty, 300)
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("screen", "AchievementPopUp");
        }

        protected override void InitChilds()
        {
            nameText = new TKText(GOManager.GetChildByName(_clip, "Name"), false);
            descriptionText = new TKText(GOManager.GetChildByName(_clip, "Description"), false);
        }

        public void ShowAchievement(GOGStatsAndAchievements.GOGAchievement_t achievement)
        {
            Show();
            nameText.SetText(Lang.Transl(achievement.name));
            descriptionText.SetText(Lang.Transl(achievement.description));

            framesLeft = ShowFrames;
            // Remove then add, so each call resets the count to 180 with CountDown added afresh.
            FrameCreator.RemoveNormal(CountDown);
            FrameCreator.AddNormal(CountDown);
        }

        private void CountDown()
        {
            framesLeft--;
            // Each tick lowers the count by one, so the pop-up hides on the 180th tick, when the
            // count reaches 0.
            if (framesLeft > 0)
            {
                return;
            }

            FrameCreator.RemoveNormal(CountDown);
            Hide();
        }
    }
}
