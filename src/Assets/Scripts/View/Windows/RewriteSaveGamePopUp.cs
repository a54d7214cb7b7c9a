using Assets.Scripts.Controllers.Engine;

namespace Assets.Scripts.View.Windows
{
    /// <summary>
    /// Asks before a new game overwrites a save that has progress. Yes starts the new game.
    /// </summary>
    public class RewriteSaveGamePopUp : TitleScreenPopUp
    {
        protected override string ViewPath()
        {
            return "windows/RewriteSaveGamePopUp";
        }

        protected override string Question()
        {
            return "Overwrite the saved game?";
        }

        protected override void OnYes()
        {
            Close();
            GameStartController.Instance.CreateSaveGameAndStartNewGame();
        }
    }
}
