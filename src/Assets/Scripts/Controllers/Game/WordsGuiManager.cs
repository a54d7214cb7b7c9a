/*
 * Shows the death or arrest message and hands control back once the player presses something.
 * PlayMessage fills the title and the kill count, hides the continue line and restarts the frame
 * count. Update does nothing until then, because _continue stays null. It then counts frames,
 * shows the continue line and waits for any key or the active InControl device's Action1. Destruct
 * removes the whole view.
 */
using System;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    /// <summary>
    /// The dead or busted message ("Gui/Dead", "Gui/Busted"). It shows for a moment, then its
    /// continue line appears and the first key after that calls OnCompleteAndPressButton once.
    /// </summary>
    public class WordsGuiManager : MonoBehaviour
    {
        /// <summary>
        /// Update calls 1 to 59 only count. Call 60 shows the continue line. The earliest press
        /// that is accepted comes on call 61.
        /// </summary>
        private const int ShowFrames = 60;

        /// <summary>
        /// This may stay unset. A press still ends the message, but nothing is called back.
        /// </summary>
        public Action OnCompleteAndPressButton;

        private GameObject _continue;
        private int _frames;
        private bool _pressed;

        public void PlayMessage(GameController.ShowMessageE message, int killed, int total)
        {
            // Any message other than Busted gets the dead title.
            var title = message == GameController.ShowMessageE.Busted ? "BUSTED" : "YOU ARE DEAD";
            new TKText(gameObject.GetChildByName("Title"), false).SetText(Lang.Transl(title).ToUpper());
            new TKText(gameObject.GetChildByName("Killed"), false)
                .SetText(Lang.Transl("KILLED").ToUpper() + " " + killed + " / " + total);
            _continue = gameObject.GetChildByName("Continue");
            _continue.SetActive(false);
            // Resetting both fields lets a second PlayMessage replay the delay and accept one more
            // press.
            _frames = 0;
            _pressed = false;
        }

        public void SetContinueMessage(string text)
        {
            // The text is used as given, with no translation or uppercasing. Its visibility is
            // still decided by Update.
            new TKText(gameObject.GetChildByName("Continue"), false).SetText(text);
        }

        private void Update()
        {
            if (_continue == null || _pressed)
            {
                return;
            }

            if (_frames < ShowFrames)
            {
                _frames++;
                if (_frames == ShowFrames)
                {
                    _continue.SetActive(true);
                }

                return;
            }

            if (Input.anyKeyDown || (InControl.InputManager.ActiveDevice != null &&
                                     InControl.InputManager.ActiveDevice.Action1.WasPressed))
            {
                // This is set before the callback, so a callback that fails or replays cannot fire
                // twice in this frame.
                _pressed = true;
                if (OnCompleteAndPressButton != null)
                {
                    OnCompleteAndPressButton();
                }
            }
        }

        public void Destruct()
        {
            GOManager.Destroy(gameObject);
        }
    }
}
