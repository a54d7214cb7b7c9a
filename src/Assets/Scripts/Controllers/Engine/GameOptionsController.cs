/*
 * Persists the game's settings in Unity PlayerPrefs and applies the screen and audio ones to the
 * engine. Three small wrappers each bind one PlayerPrefs key to an in-memory int, string or
 * "on"/"off" toggle. Their Load reads the stored value or writes a default, and their Save writes
 * the in-memory value back. The singleton GameOptionsController owns one wrapper per setting and
 * loads them all once in LoadGameOptions. Menus change values through its setters, which touch
 * memory only until SaveGameOptions or an Update* method writes them back; the Update* methods
 * also reapply the resolution or audio volume.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers.Audio;
using UnityEngine;
using App.Model;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.Controllers.Engine
{
    /// <summary>
    /// Binds one PlayerPrefs key to an int held in memory. Load must run before Save so that
    /// optionKey is set.
    /// </summary>
    public class GameOptionInt
    {
        private string optionKey;
        private int value; 
        
        /// <summary>
        /// Reads the int stored under key into value. A key that exists and reads cleanly is kept.
        /// If the read throws, the key is deleted and treated as missing. A missing key gets
        /// defaultValue written to PlayerPrefs and used. Example: with no stored key and
        /// defaultValue 100, PlayerPrefs gets 100 and GetValue returns 100.
        /// </summary>
        public void Load(string key, int defaultValue)
        {
            // isSuccess stays false when GetInt throws, which is how the code after the try block
            // tells a broken entry from a good one.
            bool isSuccess = false;
            bool keyExist = false;

            optionKey = key;

            try
            {
                if (PlayerPrefs.HasKey(optionKey))
                {
                    keyExist = true;

                    value = PlayerPrefs.GetInt(optionKey);

                    isSuccess = true;
                }
            }
            catch (Exception e)
            {
                Debug.Log("GameOptionToggle Error " + e);
            }

            // A key that exists but could not be read is removed so the default below replaces it.
            if (keyExist && !isSuccess)
            {
                PlayerPrefs.DeleteKey(optionKey);
                keyExist = false;
            }

            if (!keyExist)
            {
                PlayerPrefs.SetInt(optionKey, defaultValue);
                value = defaultValue;
            }
        }   

        public int GetValue()
        {
            return value;
        }

        public void SetValue(int val)
        {
            value = val;
        }

        /// <summary>
        /// Int32.Parse throws FormatException on text like "abc" and OverflowException on numbers
        /// outside the int range, leaving value unchanged. "75" sets 75.
        /// </summary>
        public void SetValue(string val)
        {
            value = Int32.Parse(val);
        }

        /// <summary>
        /// Writes the in-memory value to the key that Load received.
        /// </summary>
        public void Save()
        {
            PlayerPrefs.SetInt(optionKey, value);
        }
    }

    /// <summary>
    /// Same load-or-default rule as GameOptionInt, for a string value.
    /// </summary>
    public class GameOptionStr
    {
        private string optionKey;
        private string value;

        /// <summary>
        /// Uses the stored string if the key exists; otherwise it writes defaultValue to
        /// PlayerPrefs and uses that. A key whose read throws is deleted first and then handled the
        /// same way.
        /// </summary>
        public void Load(string key, string defaultValue)
        {
            bool isSuccess = false;
            bool keyExist = false;

            optionKey = key;

            try
            {
                if (PlayerPrefs.HasKey(optionKey))
                {
                    keyExist = true;

                    value = PlayerPrefs.GetString(optionKey);

                    isSuccess = true;
                }
            }
            catch (Exception e)
            {
                Debug.Log("GameOptionToggle Error " + e);
            }

            if (keyExist && !isSuccess)
            {
                PlayerPrefs.DeleteKey(optionKey);
                keyExist = false;
            }

            if (!keyExist)
            {
                PlayerPrefs.SetString(optionKey, defaultValue);
                value = defaultValue;
            }
        }
        
        public string GetValue()
        {
            return value;
        }

        public void Save()
        {
            PlayerPrefs.SetString(optionKey, value);
        }

        public void SetValue(string val)
        {
            value = val;
        }

    }

    /// <summary>
    /// Boolean option stored in PlayerPrefs as the string "on" or "off". value holds the parsed
    /// bool and valueStr the text that Save writes.
    /// </summary>
    public class GameOptionToggle
    {
        private string optionKey;
        private bool value;
        private string valueStr;

        /// <summary>
        /// Reads the stored string and keeps it only if ParseValue recognises it. Any other stored
        /// text makes ParseValue return false; the exception thrown below is caught, and the key is
        /// deleted and replaced with defaultValue. Example: a stored "yes" is dropped, defaultValue
        /// "off" is written, and IsEnabled returns false.
        /// </summary>
        public void Load(string key, string defaultValue)
        {
            bool isSuccess = false;
            bool keyExist = false;

            optionKey = key;

            try
            {
                if (PlayerPrefs.HasKey(optionKey))
                {
                    keyExist = true;

                    valueStr = PlayerPrefs.GetString(optionKey);
                    if (!ParseValue(valueStr))
                    {
                        throw new ArgumentException("Parameter cannot be null", "original");
                    }

                    isSuccess = true;
                }
            }
            catch (Exception e)
            {
                Debug.Log("GameOptionToggle Error " + e);
            }

            if (keyExist && !isSuccess)
            {
                PlayerPrefs.DeleteKey(optionKey);
                keyExist = false;
            }

            if (!keyExist)
            {
                PlayerPrefs.SetString(optionKey, defaultValue);
                // Sets the bool from the default string so that IsEnabled matches what was just
                // written.
                ParseValue(defaultValue);

                valueStr = defaultValue;
            }
        }

        /// <summary>
        /// Matches exactly and case-sensitively: "on" gives true and "off" gives false, and both
        /// return true. Null returns false without touching value. Any other text sets value to
        /// false and returns false.
        /// </summary>
        private bool ParseValue(string val)
        {
            Debug.Log("ParseValue "+optionKey+" "+val);
            if (val == null)
            {
                return false;
            }

            value = false;
            if (val.Equals("on"))
            {
                value = true;
                return true;
            }
            if (val.Equals("off"))
            {
                value = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sets the bool and keeps valueStr in step, so the next Save writes "on" for true and
        /// "off" for false.
        /// </summary>
        private void ParseValue(bool val)
        {
            value = val;
            valueStr = "off";
            if (value)
            {
                valueStr = "on";
            }
        }

        public bool IsEnabled()
        {
            return value;
        }

        public string GetValue()
        {
            return valueStr;
        }

        /// <summary>
        /// valueStr changes only when val is "on" or "off", so this path cannot put other text into
        /// what Save writes.
        /// </summary>
        public void SetValue(string val)
        {
            if (ParseValue(val))
            {
                valueStr = val;
            }
        }

        public void SetValue(bool val)
        {
            ParseValue(val);
        }

        /// <summary>
        /// Stores valueStr rather than the bool, so the stored form stays the "on"/"off" text that
        /// Load parses.
        /// </summary>
        public void Save()
        {
            PlayerPrefs.SetString(optionKey, GetValue());
        }

    }

    /// <summary>
    /// Eager singleton that owns every option wrapper with its PlayerPrefs key and default, and
    /// pushes screen and audio settings to the engine.
    /// </summary>
    public class GameOptionsController
    {
        public enum LanguageE
        {
            en = 0,
            ru = 1,
            de = 2,
            ro = 3
        }

        /// <summary>
        /// Initialised with the class and shared by every caller through Instance.
        /// </summary>
        private static GameOptionsController instance = new GameOptionsController();

        /// <summary>
        /// PlayerPrefs key names. Renaming one makes Load miss the stored value and fall back to
        /// its default.
        /// </summary>
        private const string RESOLUTION_KEY = "resolution";
        private const string SCREEN_WIDTH_KEY = "screen_width"; 
        private const string SCREEN_HEIGHT_KEY = "screen_height"; 
        private const string FULLSCREEN_KEY = "fullscreen";

        private const string MUSIC_VOLUME_KEY = "musicVolume";
        private const string SOUND_VOLUME_KEY = "soundVolume";
        private const string VOICEOVER_VOLUME_KEY = "voiceoverVolume";

        private const string STREAM_SOUNDS_KEY = "StreamSounds";

        private const string LANGUAGE_KEY = "language";


        private const string TWITCH_KEY = "twitch";
        private const string TWITCH_OFFLINE_KEY = "twitch_offline";
        private const string TWITCH_EXPANDED_MODE_KEY = "twitch_expanded_mode";
        private const string TWITCH_OAUTH_KEY = "twitch_oauth";
        private const string TWITCH_NICKNAME_KEY = "twitch_nickname";
        private const string TWITCH_CHAT_KEY = "twitch_chat";
        private const string TWITCH_VOTE_DURATION_KEY = "twitch_vote_duration";
        private const string TWITCH_PAUSE_DURATION_KEY = "twitch_pause_duration";


        /// <summary>
        /// Set near the end of LoadGameOptions, so later calls return at once without reloading or
        /// reapplying settings.
        /// </summary>
        private bool isLoaded;
        /// <summary>
        /// Set once CheckValidResolution has fallen back to the first listed display mode; from
        /// then on that check is skipped.
        /// </summary>
        private bool isResolutionForsed;

        private GameOptionInt screenWidth = new GameOptionInt();
        private GameOptionInt screenHeight = new GameOptionInt();
        /// <summary>
        /// Text form "widthxheight" for menus, rebuilt from screenWidth and screenHeight by
        /// SetResolutionStr during load.
        /// </summary>
        private string resolution = "1280x720";
        private GameOptionToggle fullscreen = new GameOptionToggle();

        private GameOptionInt musicVolume = new GameOptionInt();
        private GameOptionInt soundVolume = new GameOptionInt();
        private GameOptionInt voiceoverVolume = new GameOptionInt();

        private GameOptionToggle streamSoundsMode = new GameOptionToggle();

        private GameOptionStr language = new GameOptionStr();

        private GameOptionToggle twitch = new GameOptionToggle();
        private GameOptionToggle twitchOffline = new GameOptionToggle();
        private GameOptionToggle twitchExpandedMode = new GameOptionToggle();
        private GameOptionToggle twitchChat = new GameOptionToggle();
        /// <summary>
        /// Not read from PlayerPrefs. LoadGameOptions sets it to true, and SaveGameOptions does not
        /// write it.
        /// </summary>
        private GameOptionToggle twitchPositionTop = new GameOptionToggle();
        private GameOptionStr twitchOauth = new GameOptionStr();
        private GameOptionStr twitchNickname = new GameOptionStr();
        private GameOptionInt twitchVoteDuration = new GameOptionInt();
        private GameOptionInt twitchPauseDuration = new GameOptionInt();

        private int defWidth = 1280;
        private int defHeight = 720;
        /// <summary>
        /// Toggle defaults must be "on" or "off" for GameOptionToggle.ParseValue to accept them.
        /// </summary>
        private string defFullscreen = "off";

        private string defStreamSoundsMode = "on";

        private int defMusicVolume = 100;
        private int defSoundVolume = 100;
        private int defVoiceoverVolume = 100;

        /// <summary>
        /// "platform" is a marker value: reading Language then derives the code from the operating
        /// system language instead of returning the stored text.
        /// </summary>
        private string defLanguage = "platform";

        private string defTwitch = "off";
        private string defTwitchExpandedMode = "off";
        private string defTwitchOffline = "off";
        private string defTwitchPositionTop = "on";
        private string defTwitchChat = "off";
        private string defTwitchOauth = "";
        private string defTwitchNickname = "";
        /// <summary>
        /// Twitch durations are stored as whole seconds; 60 is shown as "01:00".
        /// </summary>
        private int defTwitchVoteDuration = 60;
        private int defTwitchPauseDuration = 60;

        public Dictionary<string, bool> IgnoreDictionary = new Dictionary<string, bool>();


        private bool isGOG = true;

        public bool IsGOG
        {
            get
            {
                return isGOG;
            }
        }

        public static GameOptionsController Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Setting "1920x1080" stores the text and updates screenWidth and screenHeight to 1920 and
        /// 1080. The display does not change until UpdateScreenOptions runs.
        /// </summary>
        public string Resolution
        {
            get
            {
                return resolution;
            }
            set
            {
                resolution = value;
                ParseResolution(resolution);
            }
        }

        /// <summary>
        /// Passes "on"/"off" text through to the fullscreen toggle; any other text does not change
        /// the stored string.
        /// </summary>
        public string Fullscreen
        {
            get
            {

                return fullscreen.GetValue();  
            }
            set 
            {
                fullscreen.SetValue(value); 
            }
        }

        public string StreamSoundsMode
        {
            get
            {
                return streamSoundsMode.GetValue();
            }
            set 
            {
                streamSoundsMode.SetValue(value);
            }
        }

        /// <summary>
        /// Reading resolves the "platform" marker to a language code. Writing stores the given text
        /// as is, including "platform" itself.
        /// </summary>
        public string Language
        {
            get
            {
                return GetLanguageFromPlatformOrOptions();
            }
            set
            {
                language.SetValue(value);
            }
        }

        /// <summary>
        /// Volume setters take menu text and parse it with Int32.Parse, so non-numeric input throws
        /// before the value changes.
        /// </summary>
        public void SetMusicVolume(string vol)
        {
            Debug.Log("SetMusicVolume b=" + vol);
            musicVolume.SetValue(vol);
            Debug.Log("SetMusicVolume a=" + musicVolume.GetValue());
        }

        /// <summary>
        /// Returns the stored int widened to float. No range is enforced here; the default is 100.
        /// </summary>
        public float GetMusicVolume()
        {
            return (musicVolume.GetValue());
        }

        public void SetSoundVolume(string vol)
        {
            soundVolume.SetValue(vol);
        }

        public float GetSoundVolume()
        {
            return (soundVolume.GetValue());
        }

        public void SetVoiceoverVolume(string vol)
        {
            voiceoverVolume.SetValue(vol);
        }

        public float GetVoiceoverVolume()
        {
            return (voiceoverVolume.GetValue());
        }

        public void SetStreamingSoundsMode(bool enable)
        {
            streamSoundsMode.SetValue(enable);
        }

        public void SetTwitchEnable(bool enable)
        {
            twitch.SetValue(enable);
        }

        public void SetTwitchOfflineEnable(bool enable)
        {
            twitchOffline.SetValue(enable);
        }

        public void SetTwitchPositionTop(bool enable)
        {
            twitchPositionTop.SetValue(enable);
        }

        public bool IsTwitchEnable()
        {
            return twitch.IsEnabled();
        }

        public bool IsTwitchExpandedMode()
        {
            return twitchExpandedMode.IsEnabled();
        }

        public void SetTwitchExpandedMode(bool enable)
        {
            twitchExpandedMode.SetValue(enable);
        }

        public bool IsTwitchOfflineEnable()
        {
            return twitchOffline.IsEnabled();
        }

        public bool IsTwitchPositionTopEnable()
        {
            return twitchPositionTop.IsEnabled();
        }

        public void SetTwitchChatEnable(bool enable)
        {
            twitchChat.SetValue(enable);
        }

        public bool IsTwitchChatEnable()
        {
            return twitchChat.IsEnabled();
        }

        public string TwitchOauth
        {
            get { return twitchOauth.GetValue(); }
            set { twitchOauth.SetValue(value); }
        }

        public string TwitchNickName
        {
            get { return twitchNickname.GetValue(); }
            set { twitchNickname.SetValue(value); }
        }

        /// <summary>
        /// Converts "mm:ss" text to seconds: "01:30" gives 1*60+30 = 90. The text needs a colon
        /// with a number on each side, or the indexing or parsing throws.
        /// </summary>
        public void SetTwitchVoteDuration(string value)
        {
            string[] arr = value.Split(':');
            if (arr.Length > 0)
            {
                int duration = Int32.Parse(arr[0]) * 60 + Int32.Parse(arr[1]);
                twitchVoteDuration.SetValue(duration);
            }
        }

        public void SetTwitchPauseDuration(string value)
        {
            string[] arr = value.Split(':');
            if (arr.Length > 0)
            {
                int duration = Int32.Parse(arr[0]) * 60 + Int32.Parse(arr[1]);
                twitchPauseDuration.SetValue(duration);
            }
        }

        /// <summary>
        /// Formats the stored seconds as text, with one "0" placed before the minutes and the
        /// seconds padded to two digits. 75 gives min 1, sec 15 and "01:15"; 60 gives "01:00".
        /// </summary>
        public string GetTwitchVoteDuration()
        {
            int min = twitchVoteDuration.GetValue() / 60;
            int sec = twitchVoteDuration.GetValue() - min * 60;
            string secStr = sec + "";
            if (sec < 10)
            {
                secStr = "0" + sec;
            }

            return "0" + min + ":" + secStr;
        }

        public int GetTwitchVoteDurationInt()
        {
            return twitchVoteDuration.GetValue();
        }

        public string GetTwitchPauseDuration()
        {
            int min = twitchPauseDuration.GetValue() / 60;
            int sec = twitchPauseDuration.GetValue() - min*60;
            string secStr = sec + "";
            if (sec < 10)
            {
                secStr = "0" + sec;
            }

            return "0" + min + ":" + secStr;
        }

        public int GetTwitchPauseDurationInt()
        {
            return twitchPauseDuration.GetValue();
        }


        /// <summary>
        /// Loads every option once, in an order the code relies on. Width, height and fullscreen
        /// must be loaded before CheckValidResolution and ChangeScreenResolution read them. The
        /// resolution text is built only afterwards, from the possibly corrected size. The method
        /// ends by saving all values back and by calling the audio controller once the volumes are
        /// loaded.
        /// </summary>
        public void LoadGameOptions()
        {
            if (isLoaded)
            {
                return;
            }

            // Without a stored size, the default is the display's current resolution.
            screenWidth.Load(SCREEN_WIDTH_KEY, Screen.currentResolution.width);
            screenHeight.Load(SCREEN_HEIGHT_KEY, Screen.currentResolution.height);
        
            fullscreen.Load(FULLSCREEN_KEY, defFullscreen);
            streamSoundsMode.Load(STREAM_SOUNDS_KEY, defStreamSoundsMode);

            CheckValidResolution(screenWidth.GetValue(), screenHeight.GetValue());

            ChangeScreenResolution();

            SetResolutionStr(screenWidth.GetValue(), screenHeight.GetValue());

            musicVolume.Load(MUSIC_VOLUME_KEY, defMusicVolume);
            soundVolume.Load(SOUND_VOLUME_KEY, defSoundVolume);
            voiceoverVolume.Load(VOICEOVER_VOLUME_KEY, defVoiceoverVolume);

            language.Load(LANGUAGE_KEY, defLanguage);

            twitch.Load(TWITCH_KEY, defTwitch);
            twitchOffline.Load(TWITCH_OFFLINE_KEY, defTwitchOffline);
            twitchExpandedMode.Load(TWITCH_EXPANDED_MODE_KEY, defTwitchExpandedMode);
            twitchOauth.Load(TWITCH_OAUTH_KEY, defTwitchOauth); 
            twitchNickname.Load(TWITCH_NICKNAME_KEY, defTwitchNickname); 
            twitchChat.Load(TWITCH_CHAT_KEY, defTwitchChat);
            
            twitchVoteDuration.Load(TWITCH_VOTE_DURATION_KEY, defTwitchVoteDuration);
            twitchPauseDuration.Load(TWITCH_PAUSE_DURATION_KEY, defTwitchPauseDuration);

            // Forced on at every load.
            twitchPositionTop.SetValue(true);

            isLoaded = true;

			// Writes all loaded and corrected values back to PlayerPrefs.
			UpdateGameOptions();
            ChangeAudioSetting();
        }

        /// <summary>
        /// Writes each wrapper's in-memory value to its PlayerPrefs key. The resolution text and
        /// twitchPositionTop are not written here.
        /// </summary>
        public void SaveGameOptions()
        {
            screenWidth.Save();
            screenHeight.Save();

            fullscreen.Save();

            streamSoundsMode.Save();

            musicVolume.Save();
            soundVolume.Save();
            voiceoverVolume.Save();

            language.Save();

            twitch.Save();
            twitchOffline.Save();
            twitchExpandedMode.Save();
            twitchOauth.Save();
            twitchNickname.Save();
            twitchChat.Save();
            twitchVoteDuration.Save();
            twitchPauseDuration.Save();
        }

        public void UpdateGameOptions()
        {
            SaveGameOptions();
        }

        /// <summary>
        /// Saves first, then applies the stored width, height and fullscreen flag to the display.
        /// </summary>
        public void UpdateScreenOptions()
        {
            SaveGameOptions();
            ChangeScreenResolution();
        }

        /// <summary>
        /// Saves first, then calls AudioController.ChangeAudioVolume.
        /// </summary>
        public void UpdateAudioOptions()
        {
            SaveGameOptions();
            ChangeAudioSetting();
        }

        /// <summary>
        /// Expects "widthxheight" with a lowercase x, for example "1280x720". Text without the x,
        /// or with non-numeric parts, throws from indexing or Int32.Parse before either size is
        /// changed.
        /// </summary>
        private void ParseResolution(string resolutionInput)
        {
            string[] resolutionArr = resolutionInput.Split('x');
            int width = Int32.Parse(resolutionArr[0]);
            int height = Int32.Parse(resolutionArr[1]);

            screenWidth.SetValue(width);
            screenHeight.SetValue(height);
        }

        private void SetResolutionStr(int width, int height)
        {
             resolution = width + "x" + height;
        }

        /// <summary>
        /// True only when the toggle text is exactly "on".
        /// </summary>
        private bool ParseFullscreen()
        {
            if (fullscreen.GetValue().Equals("on"))
            {
                return true;
            }

            return false;
        }

        private string GetLanguageFromPlatformOrOptions()
        {
            if (language.GetValue().Equals("platform"))
            {
                return GetLanguageFromPlatform();
            }
            return language.GetValue();
        }

        /// <summary>
        /// Maps Application.systemLanguage by its enum name to a short code; for example,
        /// SystemLanguage.German gives "de". Any language not listed falls back to "en". This
        /// mapping returns more codes than the four in LanguageE.
        /// </summary>
        private string GetLanguageFromPlatform()
        {
            string sysLang = Application.systemLanguage.ToString();

            if (sysLang.Equals("English"))
            {
                return "en";
            }
            if (sysLang.Equals("Russian"))
            {
                return "ru";
            }
            if (sysLang.Equals("German"))
            {
                return "de";
            }
            if (sysLang.Equals("Romanian"))
            {
                return "ro";
            }
            if (sysLang.Equals("Spanish"))
            {
                return "es";
            }
            if (sysLang.Equals("French"))
            {
                return "fr";
            }
            if (sysLang.Equals("Ukrainian"))
            {
                return "ua";
            }
            if (sysLang.Equals("Japanese"))
            {
                return "jp";
            }
            if (sysLang.Equals("Turkish"))
            {
                return "tr";
            }

            return "en";
        }

        /// <summary>
        /// Only moves the option toward fullscreen. If the engine reports fullscreen while the
        /// option is off, it sets "on" and saves all options; a windowed screen leaves the option
        /// as it is.
        /// </summary>
        public void CheckFullscreen()
        {
            if (Screen.fullScreen)
            {
                if (!ParseFullscreen())
                {
                    Fullscreen = "on";
                    UpdateGameOptions();
                }
            }
        }

        public bool StreamSoundModeEnable()
        {
            return streamSoundsMode.IsEnabled();
        }
        
        /// <summary>
        /// Keeps the stored size only if it exactly matches an entry in Screen.resolutions.
        /// Otherwise it switches to the first listed mode, windowed, applies it and saves those
        /// three options at once. It then sets isResolutionForsed so later calls skip the check.
        /// Example: a stored 1366x768 missing from the list is replaced by resolutions[0].
        /// </summary>
        private void CheckValidResolution(int width, int height)
        {
            if (isResolutionForsed)
            {
            	return;
            }
            Resolution[] resolutions = Screen.resolutions;
            foreach (Resolution res in resolutions)
            {
                if (res.width == width && res.height == height)
                {
                    return;
                }
            }
            screenWidth.SetValue(resolutions[0].width);
            screenHeight.SetValue(resolutions[0].height);
            fullscreen.SetValue(false);

            ChangeScreenResolution();
            screenWidth.Save();
            screenHeight.Save();
            fullscreen.Save();

            isResolutionForsed = true;
        }

        /// <summary>
        /// Pushes the in-memory width, height and fullscreen flag to the engine without saving
        /// them.
        /// </summary>
        private void ChangeScreenResolution()
        {
            Screen.SetResolution(screenWidth.GetValue(), screenHeight.GetValue(),
                fullscreen.IsEnabled());
        }

        private void ChangeAudioSetting()
        {
            AudioController.Instance.ChangeAudioVolume();
        }

    }

}
