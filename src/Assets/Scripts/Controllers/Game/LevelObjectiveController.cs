/*
 * Shows the level's objective line: Init binds the child named "Text" and must run first, then
 * ShowObjectiveText fills that text and makes the object visible.
 */
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    /// <summary>
    /// The level's objective line ("Gui/LevelObjective").
    /// </summary>
    public class LevelObjectiveController : MonoBehaviour
    {
        private TKText _text;

        public void Init()
        {
            _text = new TKText(gameObject.GetChildByName("Text"), false);
        }

        public void ShowObjectiveText(string text)
        {
            _text.SetText(text);
            gameObject.SetActive(true);
        }
    }
}
