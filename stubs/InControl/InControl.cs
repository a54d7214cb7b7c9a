// Stand-in for the InControl gamepad library: one device whose controls a test or the host presses for the
// next frame.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public class InputControl
    {
        private int pressedFrame = -1;

        public bool WasPressed
        {
            get { return pressedFrame == Time.frameCount; }
        }

        public void Press()
        {
            pressedFrame = Time.frameCount + 1;
        }
    }

    public class InputDevice
    {
        public readonly InputControl Action1 = new InputControl();
        public readonly InputControl Action2 = new InputControl();
        public readonly InputControl DPadUp = new InputControl();
        public readonly InputControl DPadDown = new InputControl();
        public readonly InputControl Menu = new InputControl();

        public bool MenuWasPressed
        {
            get { return Menu.WasPressed; }
        }
    }

    public static class InputManager
    {
        public static InputDevice ActiveDevice = new InputDevice();
    }
}
