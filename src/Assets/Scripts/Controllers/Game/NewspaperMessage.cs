using Assets.Scripts.Core;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    /// <summary>
    /// The newspaper tip window of the level's GUI: the tip set last is shown on ShowMessage.
    /// </summary>
    public class NewspaperMessage
    {
        /// <summary>
        /// A tip's name is its English text key.
        /// </summary>
        public enum NewsTipE
        {
            None,
            HideTheBodies,
            TrapsLookLikeAccidents,
            WitnessesCallThePolice
        }

        private GameObject _window;
        private NewsTipE _tip = NewsTipE.None;

        public void Init(GameObject window)
        {
            _window = window;
            _tip = NewsTipE.None;
            _window.SetActive(false);
        }

        public void UpdatePaperToTip(NewsTipE tip)
        {
            _tip = tip;
            if (_window != null)
            {
                new TKText(_window, false).SetText(Lang.Transl(tip.ToString()));
            }
        }

        /// <summary>
        /// Shows the window when a tip is set.
        /// </summary>
        public void ShowMessage()
        {
            if (_window != null && _tip != NewsTipE.None)
            {
                _window.SetActive(true);
            }
        }

        public void HideMessage()
        {
            if (_window != null)
            {
                _window.SetActive(false);
            }
        }

        public void Reset()
        {
            HideMessage();
            _tip = NewsTipE.None;
        }

        /// <summary>
        /// Lets go of the window, which goes with the level.
        /// </summary>
        public void Destruct()
        {
            HideMessage();
            _window = null;
        }
    }
}
