/*
 * Edits the main and alternative key of one KeyActionMapping, which SetMapping must supply before
 * the menu is shown, because OnShow reads it. Choosing Main or Alt switches off menu input and
 * registers WaitForKey with FrameCreator to run every frame. WaitForKey takes the first key
 * pressed after that frame, writes it to the mapping, unregisters itself and gives the menu input
 * back. While it waits, the awaited entry reads "Press a key".
 */
using System;
using App.Core.ButtonsManager;
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// The main and alternative key of one binding. Choosing either waits for the next key
    /// pressed, which becomes that key; until then the menu takes no other input.
    /// </summary>
    public class GameControlsOptions : MenuContext
    {
        /// <summary>
        /// Built once from every KeyCode value in enum order. When two keys go down in the same
        /// frame, the one earlier in this order wins.
        /// </summary>
        private static readonly KeyCode[] AllKeys = (KeyCode[])Enum.GetValues(typeof(KeyCode));

        private KeyActionMapping _mapping;
        private TKText _action;
        private GestureButton _main;
        private GestureButton _alt;
        private GestureButton _back;

        /// <summary>
        /// True from a press of Main or Alt until a key is captured; UpdateLabels reads it.
        /// </summary>
        private bool _waiting;
        /// <summary>
        /// Tells WaitForKey and UpdateLabels whether the main key or the alternative key is
        /// awaited.
        /// </summary>
        private bool _waitingMain;
        private int _waitStartFrame;

        protected override string ViewPath()
        {
            return "menu/GameControlsOptions";
        }

        protected override void InitButtons()
        {
            _action = new TKText(Clip.GetChildByName("Action"), false);
            _main = AddButton("Main", string.Empty, OnMain);
            _alt = AddButton("Alt", string.Empty, OnAlt);
            _back = AddButton("Back", string.Empty, Back);
        }

        public void SetMapping(KeyActionMapping mapping)
        {
            _mapping = mapping;
        }

        protected override void OnShow()
        {
            UpdateLabels();
        }

        public override void Back()
        {
            OptionsMenu.Switch(this, Gui.TitleScrn.controlsMenu);
        }

        private void OnMain()
        {
            StartWaiting(true);
        }

        private void OnAlt()
        {
            StartWaiting(false);
        }

        private void StartWaiting(bool main)
        {
            _waiting = true;
            _waitingMain = main;
            // The Return that chose the entry is down in this frame; it must not become the key.
            _waitStartFrame = Time.frameCount;
            // Without a menu context, arrows, Return and Escape are not taken as navigation or
            // Back, so Escape can itself be bound.
            MenuInputManager.Instance.SetMenuContext(null);
            // Removing WaitForKey first keeps it registered only once if waiting starts again
            // before a key arrives.
            FrameCreator.RemoveNormal(WaitForKey);
            FrameCreator.AddNormal(WaitForKey);
            UpdateLabels();
        }

        private void WaitForKey()
        {
            if (Time.frameCount == _waitStartFrame)
            {
                return;
            }

            for (int i = 0; i < AllKeys.Length; i++)
            {
                KeyCode key = AllKeys[i];
                // KeyCode.None is never a real key press, so it is skipped.
                if (key != KeyCode.None && Input.GetKeyDown(key))
                {
                    if (_waitingMain)
                    {
                        _mapping.SetMainKey(key);
                    }
                    else
                    {
                        _mapping.SetAltKey(key);
                    }

                    _waiting = false;
                    // The per-frame scan stops as soon as one key is captured.
                    FrameCreator.RemoveNormal(WaitForKey);
                    // MenuInputManager leaves a menu set in this frame alone until the next one.
                    MenuInputManager.Instance.SetMenuContext(this);
                    UpdateLabels();
                    return;
                }
            }
        }

        private void UpdateLabels()
        {
            // The binding's game event name is used as the text key.
            _action.SetText(Lang.Transl(_mapping.GetGameEvent().ToString()));
            string main = _waiting && _waitingMain ? Lang.Transl("Press a key") : _mapping.GetMainKey().ToString();
            string alt = _waiting && !_waitingMain ? Lang.Transl("Press a key") : _mapping.GetAltKey().ToString();
            _main.SetLabel(Lang.Transl("Main key") + ": " + main);
            _alt.SetLabel(Lang.Transl("Alt key") + ": " + alt);
            _back.SetLabel(Lang.Transl("Back"));
        }
    }
}
