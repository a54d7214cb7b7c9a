using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core.ScreensController;

namespace App.View.Screens
{
    /// <summary>
    /// The screen of a running level. Once the level is built the logo fades out.
    /// </summary>
    public class GameScreen : ScreenComponent
    {
        public GameScreen() : base("GameScreen", 100)
        {
        }

        public void LevelIsInit()
        {
            GameController.FadeOutLogo(null);
        }
    }
}
