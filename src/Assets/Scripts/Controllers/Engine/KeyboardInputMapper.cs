using System.Collections.Generic;
using Assets.Scripts.Controllers.Game;
using UnityEngine;

namespace Assets.Scripts.Controllers.Engine
{
    /// <summary>
    /// Reads the bound keys once a frame on the level's "KeyboardMapper" object. A mapping fires
    /// when its main or alt key is pressed this frame, or for a hold mapping is held; its action
    /// runs and GetAction tells the event fired until RemoveAction drops it.
    /// </summary>
    public class KeyboardInputMapper : MonoBehaviour
    {
        /// <summary>
        /// The bindings, with their default keys, shared by every level and the controls menus.
        /// </summary>
        public static List<KeyActionMapping> Mappings = CreateDefaultMappings();

        private readonly List<GameEventE> _firedEvents = new List<GameEventE>();
        private int _readFrame = -1;

        private static List<KeyActionMapping> CreateDefaultMappings()
        {
            return new List<KeyActionMapping>
            {
                new KeyActionMapping(GameEventE.MenuBack, KeyCode.Escape, KeyCode.None, OnMenuBack, false),
                new KeyActionMapping(GameEventE.Mute, KeyCode.M, KeyCode.None, OnMute, false)
            };
        }

        /// <summary>
        /// MenuBack is only read through GetAction.
        /// </summary>
        private static void OnMenuBack(GameEventE ev)
        {
        }

        private static void OnMute(GameEventE ev)
        {
            GameController.SwitchMute();
        }

        private void Update()
        {
            ReadKeys();
        }

        /// <summary>
        /// Whoever asks first in a frame (this Update or a reader running before it) reads the
        /// keys for that frame.
        /// </summary>
        private void ReadKeys()
        {
            if (_readFrame == Time.frameCount)
            {
                return;
            }

            _readFrame = Time.frameCount;
            _firedEvents.Clear();

            foreach (var mapping in Mappings)
            {
                bool fired;
                if (mapping.KeyHold())
                {
                    fired = Input.GetKey(mapping.GetMainKey()) || Input.GetKey(mapping.GetAltKey());
                }
                else
                {
                    fired = Input.GetKeyDown(mapping.GetMainKey()) || Input.GetKeyDown(mapping.GetAltKey());
                }

                if (fired)
                {
                    _firedEvents.Add(mapping.GetGameEvent());
                    mapping.Act();
                }
            }
        }

        public bool GetAction(GameEventE ev)
        {
            ReadKeys();
            return _firedEvents.Contains(ev);
        }

        public void RemoveAction(GameEventE ev)
        {
            ReadKeys();
            _firedEvents.Remove(ev);
        }
    }
}
