// Stand-in for the EasyTouch mouse and touch library: a tap that the host's `click PATH` command (Engine.Click)
// makes on an object reaches the listeners of the simple tap.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public GameObject pickedObject;
    }

    public static class EasyTouch
    {
        public static event Action<Gesture> On_SimpleTap;

        internal static void Tap(GameObject go)
        {
            if (On_SimpleTap != null)
            {
                On_SimpleTap(new Gesture { pickedObject = go });
            }
        }
    }
}
