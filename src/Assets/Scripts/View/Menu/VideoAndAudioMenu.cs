/*
 * Lets the player step through screen size, fullscreen and the music, sound and voice-over volumes
 * held by GameOptionsController. Each press reads the stored value, works out the next one, writes
 * it back, and calls UpdateScreenOptions or UpdateAudioOptions to apply it. UpdateLabels then
 * writes every label again. Values are kept as strings: a resolution as "WxH", fullscreen as "on"
 * or "off", and volumes as whole numbers in steps of VolumeStep.
 */
using App.Core.ButtonsManager;
using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// Screen size, fullscreen and the three volumes. Each press moves an entry to its next
    /// value, applies it and saves it.
    /// </summary>
    public class VideoAndAudioMenu : MenuContext
    {
        /// <summary>
        /// The volume increment. Volumes cycle 0, 10, … 100 and then back to 0.
        /// </summary>
        private const int VolumeStep = 10;

        private GestureButton _resolution;
        private GestureButton _fullscreen;
        private GestureButton _music;
        private GestureButton _sound;
        private GestureButton _voiceover;
        private GestureButton _back;

        protected override string ViewPath()
        {
            return "menu/VideoAndAudioMenu";
        }

        protected override void InitButtons()
        {
            _resolution = AddButton("Resolution", string.Empty, OnResolution);
            _fullscreen = AddButton("Fullscreen", string.Empty, OnFullscreen);
            _music = AddButton("Music", string.Empty, OnMusic);
            _sound = AddButton("Sound", string.Empty, OnSound);
            _voiceover = AddButton("Voiceover", string.Empty, OnVoiceover);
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

        /// <summary>
        /// The next of the display's modes after the stored one; the first when the stored one
        /// is the last or is not listed.
        /// </summary>
        private void OnResolution()
        {
            Resolution[] modes = Screen.resolutions;
            string current = GameOptionsController.Instance.Resolution;
            // Stays 0 when the stored resolution matches none of the modes, so the cycle starts
            // again at the first mode.
            int next = 0;
            for (int i = 0; i < modes.Length; i++)
            {
                // Modes are compared by width and height only, and the first match wins.
                if (ResolutionStr(modes[i]) == current)
                {
                    // With three modes and a match at index 2, (2 + 1) % 3 gives 0, which wraps to
                    // the first mode.
                    next = (i + 1) % modes.Length;
                    break;
                }
            }

            GameOptionsController.Instance.Resolution = ResolutionStr(modes[next]);
            GameOptionsController.Instance.UpdateScreenOptions();
            UpdateLabels();
        }

        private void OnFullscreen()
        {
            // Any stored value other than "on", including an empty one, becomes "on".
            string value = GameOptionsController.Instance.Fullscreen == "on" ? "off" : "on";
            GameOptionsController.Instance.Fullscreen = value;
            GameOptionsController.Instance.UpdateScreenOptions();
            UpdateLabels();
        }

        private void OnMusic()
        {
            GameOptionsController.Instance.SetMusicVolume(NextVolume(GameOptionsController.Instance.GetMusicVolume()));
            GameOptionsController.Instance.UpdateAudioOptions();
            UpdateLabels();
        }

        private void OnSound()
        {
            GameOptionsController.Instance.SetSoundVolume(NextVolume(GameOptionsController.Instance.GetSoundVolume()));
            GameOptionsController.Instance.UpdateAudioOptions();
            UpdateLabels();
        }

        private void OnVoiceover()
        {
            GameOptionsController.Instance.SetVoiceoverVolume(NextVolume(GameOptionsController.Instance.GetVoiceoverVolume()));
            GameOptionsController.Instance.UpdateAudioOptions();
            UpdateLabels();
        }

        /// <summary>
        /// One step up; from 100 back to 0.
        /// </summary>
        private static string NextVolume(float volume)
        {
            // The cast drops fractions before rounding down to a step and adding one step. For
            // example, 47 becomes 4 * 10 + 10 = 50, and 95.5 becomes 95, then 100.
            int next = ((int)volume / VolumeStep + 1) * VolumeStep;
            // Starting from 100, the next value works out to 110, which wraps round to 0.
            if (next > 100)
            {
                next = 0;
            }

            // The volume setters are passed this string, not a number.
            return next.ToString();
        }

        private static string ResolutionStr(Resolution mode)
        {
            // For example, a 1920 by 1080 mode becomes "1920x1080", the form the stored Resolution
            // is compared against.
            return mode.width + "x" + mode.height;
        }

        private void UpdateLabels()
        {
            GameOptionsController options = GameOptionsController.Instance;
            _resolution.SetLabel(Lang.Transl("Resolution") + ": " + options.Resolution);
            // The stored "on" or "off" is itself used as a text key, so it shows translated.
            _fullscreen.SetLabel(Lang.Transl("Fullscreen") + ": " + Lang.Transl(options.Fullscreen));
            // The volume shows as GetMusicVolume returns it, with no unit added.
            _music.SetLabel(Lang.Transl("Music volume") + ": " + options.GetMusicVolume());
            _sound.SetLabel(Lang.Transl("Sound volume") + ": " + options.GetSoundVolume());
            _voiceover.SetLabel(Lang.Transl("Voice-over volume") + ": " + options.GetVoiceoverVolume());
            _back.SetLabel(Lang.Transl("Back"));
        }
    }
}
