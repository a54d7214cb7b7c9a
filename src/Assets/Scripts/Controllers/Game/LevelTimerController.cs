using System;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    /// <summary>
    /// The heart timer ("Gui/HeartGui/HeartTimerContainer"): counts down while the game is not
    /// paused, shows m:ss and calls the end action once when it reaches zero.
    /// </summary>
    public class LevelTimerController : MonoBehaviour
    {
        private TKText _timerText;
        private float _secondsLeft;
        private Action _onEnd;
        private bool _running;

        public void Init()
        {
            _timerText = new TKText(gameObject.GetChildByName("Timer"), false);
            _running = false;
        }

        public void SetLevelTimer(int min, int sec, Action onEnd)
        {
            _secondsLeft = min * 60 + sec;
            _onEnd = onEnd;
            _running = true;
            ShowTime();
        }

        /// <summary>
        /// Takes val seconds off the time left.
        /// </summary>
        public void DecreaseTimer(float val)
        {
            _secondsLeft -= val;
            ShowTime();
        }

        private void Update()
        {
            if (!_running || GameController.Instance.Paused)
            {
                return;
            }

            _secondsLeft -= Time.deltaTime;
            ShowTime();
            if (_secondsLeft <= 0f)
            {
                _running = false;
                if (_onEnd != null)
                {
                    _onEnd();
                }
            }
        }

        private void ShowTime()
        {
            var seconds = Mathf.Max(0, Mathf.CeilToInt(_secondsLeft));
            _timerText.SetText((seconds / 60) + ":" + (seconds % 60).ToString("00"));
        }
    }
}
