/*
 * Quit confirmation over the title menu: TitleScreenPopUp supplies the shadow, the Yes/No buttons
 * and the input handling, and Yes only ends the program.
 */
using UnityEngine;

namespace Assets.Scripts.View.Windows
{
    /// <summary>
    /// Asks before the program ends. Yes quits.
    /// </summary>
    public class TitleScreenQuitPopUp : TitleScreenPopUp
    {
        protected override string ViewPath()
        {
            return "windows/TitleScreenQuitPopUp";
        }

        protected override string Question()
        {
            return "Quit the game?";
        }

        protected override void OnYes()
        {
            // In the Unity editor this call does nothing.
            Application.Quit();
        }
    }
}
