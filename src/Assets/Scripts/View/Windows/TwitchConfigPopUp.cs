/*
 * Edits the Twitch options of GameOptionsController, reached from the options menu, to which Back
 * returns through OptionsMenu.Switch. Switch and duration buttons change one value and call Save,
 * which writes the options at once and redraws every label from the stored values. Nickname and
 * OAuth instead start a text entry: StartEditing clears the menu context and registers ReadText
 * with FrameCreator, so typed keys go to a buffer rather than to the buttons. On Return, ReadText
 * stores the buffer, unregisters itself, hands the input back to this menu and saves.
 */
using App.Core.ButtonsManager;
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;
using UnityEngine;

namespace Assets.Scripts.View.Windows
{
    /// <summary>
    /// Every Twitch setting the options keep. Switches flip on a press, durations step through
    /// fixed "mm:ss" values, and nickname and OAuth take the text typed after the entry is
    /// chosen, up to Return. Each change is saved at once.
    /// </summary>
    public class TwitchConfigPopUp : MenuContext
    {
        /// <summary>
        /// Order is the stepping order of NextDuration; values are matched as exact strings, so a
        /// stored duration not written this way steps to the first.
        /// </summary>
        private static readonly string[] Durations =
        {
            "00:30", "01:00", "01:30", "02:00", "02:30", "03:00", "03:30", "04:00", "04:30", "05:00"
        };

        /// <summary>
        /// None means no entry is being typed; the other values pick which option ReadText stores
        /// and which label shows the buffer with a cursor.
        /// </summary>
        private enum TextEntryE
        {
            None,
            Nickname,
            Oauth
        }

        private GestureButton _twitch;
        private GestureButton _offline;
        private GestureButton _expanded;
        private GestureButton _chat;
        private GestureButton _nickname;
        private GestureButton _oauth;
        private GestureButton _voteDuration;
        private GestureButton _pauseDuration;
        private GestureButton _back;

        private TextEntryE _editing = TextEntryE.None;
        /// <summary>
        /// Typed text so far; it reaches the options only on Return.
        /// </summary>
        private string _editText = string.Empty;
        /// <summary>
        /// Frame in which the entry was chosen, which ReadText skips.
        /// </summary>
        private int _editStartFrame;

        protected override string ViewPath()
        {
            return "windows/TwitchConfigPopUp";
        }

        protected override void InitButtons()
        {
            // Labels start empty; UpdateLabels fills them when the popup is shown.
            _twitch = AddButton("Twitch", string.Empty, OnTwitch);
            _offline = AddButton("Offline", string.Empty, OnOffline);
            _expanded = AddButton("Expanded", string.Empty, OnExpanded);
            _chat = AddButton("Chat", string.Empty, OnChat);
            _nickname = AddButton("Nickname", string.Empty, OnNickname);
            _oauth = AddButton("Oauth", string.Empty, OnOauth);
            _voteDuration = AddButton("VoteDuration", string.Empty, OnVoteDuration);
            _pauseDuration = AddButton("PauseDuration", string.Empty, OnPauseDuration);
            _back = AddButton("Back", string.Empty, Back);
        }

        protected override void OnShow()
        {
            UpdateLabels();
        }

        public override void Back()
        {
            OptionsMenu.Switch(this, Gui.TitleScrn.optionsMenu);
        }

        private void OnTwitch()
        {
            // Reads the stored value and writes its negation, so each press flips it.
            GameOptionsController.Instance.SetTwitchEnable(!GameOptionsController.Instance.IsTwitchEnable());
            Save();
        }

        private void OnOffline()
        {
            GameOptionsController.Instance.SetTwitchOfflineEnable(!GameOptionsController.Instance.IsTwitchOfflineEnable());
            Save();
        }

        private void OnExpanded()
        {
            GameOptionsController.Instance.SetTwitchExpandedMode(!GameOptionsController.Instance.IsTwitchExpandedMode());
            Save();
        }

        private void OnChat()
        {
            GameOptionsController.Instance.SetTwitchChatEnable(!GameOptionsController.Instance.IsTwitchChatEnable());
            Save();
        }

        private void OnVoteDuration()
        {
            // Steps to the next listed value, e.g. "01:30" becomes "02:00" and "05:00" wraps to
            // "00:30".
            GameOptionsController.Instance.SetTwitchVoteDuration(NextDuration(GameOptionsController.Instance.GetTwitchVoteDuration()));
            Save();
        }

        private void OnPauseDuration()
        {
            GameOptionsController.Instance.SetTwitchPauseDuration(NextDuration(GameOptionsController.Instance.GetTwitchPauseDuration()));
            Save();
        }

        private void OnNickname()
        {
            StartEditing(TextEntryE.Nickname);
        }

        private void OnOauth()
        {
            StartEditing(TextEntryE.Oauth);
        }

        /// <summary>
        /// The value after current in Durations; the first when current is the last or is not
        /// one of them.
        /// </summary>
        private static string NextDuration(string current)
        {
            // The loop stops one short of the end so that i + 1 stays in range; a match on the
            // last value falls through to the first. E.g. "04:30" at index 8 gives "05:00", while
            // "05:00" at index 9 is never tested and gives "00:30".
            for (int i = 0; i < Durations.Length - 1; i++)
            {
                if (Durations[i] == current)
                {
                    return Durations[i + 1];
                }
            }

            return Durations[0];
        }

        private void StartEditing(TextEntryE entry)
        {
            _editing = entry;
            // An entry starts from empty text, not from the stored value, so Return pressed at
            // once stores an empty string.
            _editText = string.Empty;
            // The Return that chose the entry is down in this frame; it must not end the text.
            _editStartFrame = Time.frameCount;
            // With no menu context, the keys typed do not move the selection or press buttons;
            // ReadText sets this menu back when the entry ends.
            MenuInputManager.Instance.SetMenuContext(null);
            // Removing first keeps ReadText registered once even if an entry starts while one is
            // already running.
            FrameCreator.RemoveNormal(ReadText);
            FrameCreator.AddNormal(ReadText);
            UpdateLabels();
        }

        /// <summary>
        /// Takes this frame's typed text; a backspace removes the last character, and Return
        /// (typed or pressed) stores the text.
        /// </summary>
        private void ReadText()
        {
            if (Time.frameCount == _editStartFrame)
            {
                return;
            }

            // A Return key press ends the entry even when inputString holds no newline; in that
            // case the loop below does not run, so other characters typed in the same frame are
            // dropped.
            bool done = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
            string typed = Input.inputString ?? string.Empty;
            // Stops at the first newline, so characters after it in this frame are not added.
            for (int i = 0; i < typed.Length && !done; i++)
            {
                char c = typed[i];
                if (c == '\b')
                {
                    // A backspace on empty text does nothing.
                    if (_editText.Length > 0)
                    {
                        _editText = _editText.Substring(0, _editText.Length - 1);
                    }
                }
                else if (c == '\n' || c == '\r')
                {
                    done = true;
                }
                else
                {
                    _editText += c;
                }
            }

            if (done)
            {
                // While ReadText is registered, _editing is Nickname or Oauth, so the else branch
                // stores the OAuth token.
                if (_editing == TextEntryE.Nickname)
                {
                    GameOptionsController.Instance.TwitchNickName = _editText;
                }
                else
                {
                    GameOptionsController.Instance.TwitchOauth = _editText;
                }

                // Cleared before Save so that UpdateLabels shows the stored values without a
                // cursor.
                _editing = TextEntryE.None;
                FrameCreator.RemoveNormal(ReadText);
                // MenuInputManager leaves a menu set in this frame alone until the next one.
                MenuInputManager.Instance.SetMenuContext(this);
                Save();
                return;
            }

            // Redrawn every frame so that the label follows the buffer as it is typed.
            UpdateLabels();
        }

        private void Save()
        {
            GameOptionsController.Instance.UpdateGameOptions();
            UpdateLabels();
        }

        private void UpdateLabels()
        {
            GameOptionsController options = GameOptionsController.Instance;
            _twitch.SetLabel(Lang.Transl("Twitch") + ": " + OnOff(options.IsTwitchEnable()));
            _offline.SetLabel(Lang.Transl("Offline mode") + ": " + OnOff(options.IsTwitchOfflineEnable()));
            _expanded.SetLabel(Lang.Transl("Expanded mode") + ": " + OnOff(options.IsTwitchExpandedMode()));
            _chat.SetLabel(Lang.Transl("Chat") + ": " + OnOff(options.IsTwitchChatEnable()));

            // The trailing underscore marks the cursor while the nickname is being typed.
            string nickname = _editing == TextEntryE.Nickname ? _editText + "_" : options.TwitchNickName;
            _nickname.SetLabel(Lang.Transl("Nickname") + ": " + nickname);
            // The token is a password: only its length is shown.
            string oauth = _editing == TextEntryE.Oauth ? _editText : options.TwitchOauth;
            // E.g. a 5-character token shows "*****", and three typed characters show "***_".
            oauth = new string('*', oauth.Length);
            if (_editing == TextEntryE.Oauth)
            {
                oauth += "_";
            }
            _oauth.SetLabel(Lang.Transl("OAuth") + ": " + oauth);

            _voteDuration.SetLabel(Lang.Transl("Vote duration") + ": " + options.GetTwitchVoteDuration());
            _pauseDuration.SetLabel(Lang.Transl("Pause duration") + ": " + options.GetTwitchPauseDuration());
            _back.SetLabel(Lang.Transl("Back"));
        }

        private static string OnOff(bool value)
        {
            // The on/off word is translated like the rest of the label.
            return Lang.Transl(value ? "on" : "off");
        }
    }
}
