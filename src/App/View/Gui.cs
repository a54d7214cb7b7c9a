/*
 * Holds one static instance of each screen, created when the class is first used, plus two shared
 * text colors. ShowScreen maps a screen type to its instance's Show. The Twitch users, shadow and
 * achievement screens have no type and are reached through their fields.
 */
using App.View.Interface;
using App.View.Screens;
using UnityEngine;

namespace App.View
{
    /// <summary>
    /// The game's screens, created once; each loads its view when first shown.
    /// </summary>
    public static class Gui
    {
        public enum ScreenType
        {
            TitleScreen,
            GameScreen,
            GamePauseScreen,
            WinScreen
        }

        public static TitleScreen TitleScrn = new TitleScreen();
        public static GameScreen GameScrn = new GameScreen();
        public static GamePauseScreen GamePauseScrn = new GamePauseScreen();
        public static WinScreen WinScrn = new WinScreen();
        public static TwitchUsersScreen TwitchUsersScrn = new TwitchUsersScreen();
        public static ShadowScreen Shadow = new ShadowScreen();
        public static AchievementPopUp AchievementPopUp = new AchievementPopUp();

        public static Color GuiTextGreen = new Color(0.42f, 0.85f, 0.38f);
        public static Color GuiTextBlue = new Color(0.33f, 0.62f, 0.95f);

        /// <summary>
        /// Every enum value has a case; a value outside the enum shows nothing.
        /// </summary>
        public static void ShowScreen(ScreenType type)
        {
            switch (type)
            {
                case ScreenType.TitleScreen:
                    TitleScrn.Show();
                    break;
                case ScreenType.GameScreen:
                    GameScrn.Show();
                    break;
                case ScreenType.GamePauseScreen:
                    GamePauseScrn.Show();
                    break;
                case ScreenType.WinScreen:
                    WinScrn.Show();
                    break;
            }
        }
    }
}
