// Stand-in for the level's trigger listeners: keeps whether listeners were made and the events it received (the Twitch vote winners).
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.Game
{
    public class TriggerController
    {
        private static readonly TriggerController _instance = new TriggerController();

        public bool ListenersCreated;

        /// <summary>
        /// The event names received by FireEvent, oldest first.
        /// </summary>
        public readonly List<string> FiredEvents = new List<string>();

        public static TriggerController Instance
        {
            get { return _instance; }
        }

        public void CreateTriggerListenersAccordinglyToLevel()
        {
            ListenersCreated = true;
        }

        public void FireEvent(string eventName)
        {
            FiredEvents.Add(eventName);
        }

        public static void Clear()
        {
            _instance.ListenersCreated = false;
            _instance.FiredEvents.Clear();
        }
    }
}
