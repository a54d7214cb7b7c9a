using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Controllers.Game
{
    /// <summary>
    /// The status bar of the level's GUI: its sign asks for a key to restart the level.
    /// </summary>
    public class StatusBarController : MonoBehaviour
    {
        public void ShowReloadLevelSign(string text)
        {
            var sign = gameObject.GetChildByName("Sign");
            new TKText(sign, false).SetText(text);
            sign.SetActive(true);
        }

        public void HideIteractionSign()
        {
            gameObject.GetChildByName("Sign").SetActive(false);
        }
    }
}
