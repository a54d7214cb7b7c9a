/*
 * Binds one game event to a main key, an alternate key, a hold-or-press flag and a callback. Act
 * runs the callback with the bound event.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.Engine
{
    [Serializable]
    public class KeyActionMapping
    {
        private GameEventE gameEvent;
        private KeyCode mainKey;
        private KeyCode altKey;

        private bool keyHold;

        private Action<GameEventE> action;

        /// <summary>
        /// hold defaults to true. KeyPress returns its negation, so every mapping is either a hold
        /// action or a press action.
        /// </summary>
        public KeyActionMapping(GameEventE ev, KeyCode mk, KeyCode ak, Action<GameEventE> act, bool hold = true)
        {
            gameEvent = ev;
            mainKey = mk;
            altKey = ak;

            keyHold = hold;

            action = act;
        }

        public void SetMainKey(KeyCode mk)
        {
            mainKey = mk;
        }

        public void SetAltKey(KeyCode ak)
        {
            altKey = ak;
        }

        public bool CompareToAction(GameEventE a)
        {
            return (gameEvent == a);
        }

        public GameEventE GetGameEvent()
        {
            return gameEvent;
        }

        public KeyCode GetMainKey()
        {
            return mainKey;
        }

        public KeyCode GetAltKey()
        {
            return altKey;
        }

        public Action<GameEventE> GetAction()
        {
            return action;
        }

        public bool KeyHold()
        {
            return keyHold;
        }

        public bool KeyPress()
        {
            return !keyHold;
        }

        /// <summary>
        /// Invokes the callback with this mapping's event; a null callback throws
        /// NullReferenceException.
        /// </summary>
        public void Act()
        {
            action(gameEvent);
        }

        /// <summary>
        /// Uses Unity rich-text color tags so the parts stand out in the console.
        /// </summary>
        public override string ToString()
        {
            return "Event: MKey:<color=orange>" + gameEvent +
                                      "</color> MKey:<color=yellow>" + mainKey +
                                      "</color> AKey:<color=yellow>" + altKey +
                                      "</color> Act: " + action;
        }

    }
}
