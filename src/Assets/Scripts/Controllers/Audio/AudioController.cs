using System.Collections.Generic;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Controllers.Game.SaveGame;
using UnityEngine;

namespace Assets.Scripts.Controllers.Audio
{
    /// <summary>
    /// Plays the game's sounds on channels. A sound is a string[] of clip paths. There is no
    /// speaker here: each channel keeps what it plays, looped or not, at what volume, and every
    /// play and stop is logged.
    /// </summary>
    public class AudioController
    {
        public enum ChannelTypeE
        {
            Menu,
            Music,
            Effects,
            Ambients
        }

        private class Channel
        {
            public string[] sound;
            public bool loop;
            public float volume = 1f;
        }

        private static AudioController instance = new AudioController();

        // Title-screen soundtrack: the third '/' segment of each first path is the title shown.
        private static List<string[]> originalPlayerList = new List<string[]>
        {
            new[] { "Audio/Original/Night Shift" },
            new[] { "Audio/Original/Basement Beat" },
            new[] { "Audio/Original/Last Call" }
        };

        private static List<string[]> remasteredPlayerList = new List<string[]>
        {
            new[] { "Audio/Remastered/Night Shift Redux" },
            new[] { "Audio/Remastered/Basement Beat Redux" },
            new[] { "Audio/Remastered/Last Call Redux" },
            new[] { "Audio/Remastered/Sirens" }
        };

        public string[] M_MAIN_MENU = { "Audio/Music/MainMenu" };
        public string[] S_POLICERADIO = { "Audio/Sounds/PoliceRadio" };
        public string[] M_PSYCHO = { "Audio/Music/Psycho" };

        private Dictionary<ChannelTypeE, Channel> channels = new Dictionary<ChannelTypeE, Channel>();

        public static AudioController Instance
        {
            get { return instance; }
        }

        private AudioController()
        {
            foreach (ChannelTypeE type in System.Enum.GetValues(typeof(ChannelTypeE)))
            {
                channels.Add(type, new Channel());
            }
        }

        /// <summary>
        /// The soundtrack of the mode the options hold: remastered when streaming sounds are on,
        /// original when off.
        /// </summary>
        public static List<string[]> GetCurrentPlayerList()
        {
            if (GameOptionsController.Instance.StreamSoundModeEnable())
            {
                return remasteredPlayerList;
            }
            return originalPlayerList;
        }

        /// <summary>
        /// Puts the sound's first clip on the channel in place of what it played. No caller here
        /// asks for a random clip or a fade-in, so both flags stay unread.
        /// </summary>
        public void PlayAudio(string[] sound, ChannelTypeE channelType, bool loop, bool random = false, bool fadeIn = false)
        {
            Channel channel = channels[channelType];
            if (channel.sound != null)
            {
                Stop(channelType);
            }

            channel.sound = sound;
            channel.loop = loop;
            Debug.Log("AudioController::PlayAudio " + channelType + " " + sound[0] + (loop ? " loop" : string.Empty) + " volume=" + channel.volume);
        }

        /// <summary>
        /// Stops the sound on every channel that plays it.
        /// </summary>
        public void StopAudio(string[] sound)
        {
            foreach (KeyValuePair<ChannelTypeE, Channel> pair in channels)
            {
                if (pair.Value.sound == sound)
                {
                    Stop(pair.Key);
                }
            }
        }

        public void StopAllAudio()
        {
            foreach (KeyValuePair<ChannelTypeE, Channel> pair in channels)
            {
                if (pair.Value.sound != null)
                {
                    Stop(pair.Key);
                }
            }
        }

        /// <summary>
        /// Ends the sound wherever it plays. With no speaker the fade takes no time. No caller
        /// here asks to pause instead of stop, so that flag stays unread.
        /// </summary>
        public void FadeOutChannel(string[] sound, bool pause, float speed)
        {
            Debug.Log("AudioController::FadeOutChannel speed=" + speed);
            StopAudio(sound);
        }

        public void SetAudioVolumeAll(ChannelTypeE channelType, float volume)
        {
            channels[channelType].volume = volume;
            Debug.Log("AudioController::SetAudioVolumeAll " + channelType + " volume=" + volume);
        }

        /// <summary>
        /// Stops every channel, as when a level or the title screen goes.
        /// </summary>
        public void ResetController()
        {
            StopAllAudio();
        }

        /// <summary>
        /// Applies the option volumes (0..100): music to the music and menu channels, sound to
        /// the effects and ambients.
        /// </summary>
        public void ChangeAudioVolume()
        {
            float music = GameOptionsController.Instance.GetMusicVolume() / 100f;
            float sound = GameOptionsController.Instance.GetSoundVolume() / 100f;
            SetAudioVolumeAll(ChannelTypeE.Music, music);
            SetAudioVolumeAll(ChannelTypeE.Menu, music);
            SetAudioVolumeAll(ChannelTypeE.Effects, sound);
            SetAudioVolumeAll(ChannelTypeE.Ambients, sound);
        }

        public string[] GetMusicAcordingLevel(int level)
        {
            return new[] { "Audio/Music/Level" + level };
        }

        public string[] GetAmbientAcordingLevel()
        {
            return new[] { "Audio/Ambients/Level" + SaveGameController.Instance.GetSaveGameData().PlayedLevelNum };
        }

        private void Stop(ChannelTypeE channelType)
        {
            Channel channel = channels[channelType];
            Debug.Log("AudioController::StopAudio " + channelType + " " + channel.sound[0]);
            channel.sound = null;
            channel.loop = false;
        }
    }
}
