using Assets.Scripts.Core.FrameManager;
using Assets.Scripts.View.Menu;
using InControl;
using UnityEngine;

namespace Assets.Scripts.Controllers.Engine
{
    /// <summary>
    /// Hands the menu keys to the current menu each frame: up and down move the selection,
    /// Return (Action1) presses it, Escape (Action2) goes back. A null menu takes no input.
    /// </summary>
    public class MenuInputManager
    {
        private static MenuInputManager _instance = new MenuInputManager();

        private MenuContext _context;
        private int _contextFrame = -1;

        public static MenuInputManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Starts reading input every frame.
        /// </summary>
        public void Init()
        {
            FrameCreator.RemoveNormal(ReadInput);
            FrameCreator.AddNormal(ReadInput);
        }

        public void SetMenuContext(MenuContext context)
        {
            _context = context;
            _contextFrame = Time.frameCount;
        }

        public MenuContext GetMenuContext()
        {
            return _context;
        }

        private void ReadInput()
        {
            // A menu set earlier in this frame waits for the next one, so the press that opened
            // it is not handled a second time.
            MenuContext context = _context;
            if (context == null || _contextFrame == Time.frameCount)
            {
                return;
            }

            InputDevice device = InputManager.ActiveDevice;
            bool hasDevice = device != null;

            if (Input.GetKeyDown(KeyCode.Escape) || (hasDevice && device.Action2.WasPressed))
            {
                context.Back();
            }
            else if (Input.GetKeyDown(KeyCode.Return) || (hasDevice && device.Action1.WasPressed))
            {
                context.PressSelected();
            }
            else if (Input.GetKeyDown(KeyCode.UpArrow) || (hasDevice && device.DPadUp.WasPressed))
            {
                context.MoveSelection(-1);
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow) || (hasDevice && device.DPadDown.WasPressed))
            {
                context.MoveSelection(1);
            }
        }
    }
}
