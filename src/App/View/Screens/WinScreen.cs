/*
 * Score screen filled from GameController each time it is shown; it then waits for any key or the
 * pad's Action1 and calls OnContinue. ReadInput runs each frame through FrameCreator from show
 * until hide, until the press, or until it finds the screen no longer shown. It skips the frame
 * the screen opened in, so the input that opened the screen does not also continue.
 */
using System;
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Core;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.Core.ScreensController;
using UnityEngine;

namespace App.View.Screens
{
    /// <summary>
    /// The score screen after a won level: each score part and the total. The first key after
    /// the frame it opens calls OnContinue.
    /// </summary>
    public class WinScreen : ScreenComponent
    {
        /// <summary>
        /// Set by the caller; if null, the press only stops the reading.
        /// </summary>
        public Action OnContinue;

        private int _shownFrame;

        public WinScreen() : base("WinScreen", 40)
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("screen", "WinScreen");
        }

        protected override void OnShow()
        {
            var game = GameController.Instance;
            SetLine("Kills", "Kills", game.ScoreKills);
            SetLine("Combo", "Combo", game.ScoreCombo);
            SetLine("Traps", "Traps", game.ScoreTraps);
            SetLine("Escape", "Escape", game.ScoreEscape);
            SetLine("TimeBonus", "Time bonus", game.ScoreTimeBonus);
            // The total adds the time bonus to GetScore: a score of 1200 with a bonus of 300 shows
            // "TOTAL 1500".
            SetLine("Total", "Total", game.GetScore() + game.ScoreTimeBonus);
            new TKText(_clip.GetChildByName("Continue"), false).SetText(Lang.Transl("PRESS ANY KEY TO CONTINUE").ToUpper());

            _shownFrame = Time.frameCount;
            FrameCreator.RemoveNormal(ReadInput);
            FrameCreator.AddNormal(ReadInput);
        }

        protected override void OnHide()
        {
            FrameCreator.RemoveNormal(ReadInput);
        }

        private void SetLine(string childName, string caption, int value)
        {
            // The caption is translated and upper-cased, with the value after a space, e.g. "KILLS
            // 12".
            new TKText(_clip.GetChildByName(childName), false).SetText(Lang.Transl(caption).ToUpper() + " " + value);
        }

        private void ReadInput()
        {
            if (!IsShow())
            {
                FrameCreator.RemoveNormal(ReadInput);
                return;
            }

            // Time.frameCount still equals the frame recorded in OnShow, so this is the opening
            // frame and no press is read yet.
            if (_shownFrame == Time.frameCount)
            {
                return;
            }

            if (Input.anyKeyDown || (InControl.InputManager.ActiveDevice != null &&
                                     InControl.InputManager.ActiveDevice.Action1.WasPressed))
            {
                // ReadInput is removed before OnContinue runs, so one show calls OnContinue at
                // most once.
                FrameCreator.RemoveNormal(ReadInput);
                if (OnContinue != null)
                {
                    OnContinue();
                }
            }
        }
    }
}
