using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Entry script of the "cutscene" scene. The cutscene's art is missing: the view is a blank
    /// placeholder that names the cutscene until a key is pressed, then the scene goes where
    /// AppLoaderMainMenu.appLoaderAction says.
    /// </summary>
    public class EnterPointCutscene : MonoBehaviour
    {
        public static CutsceneController.CutscenesEn Cutscene = CutsceneController.CutscenesEn.Intro;

        private void Start()
        {
            GameObject view = GOManager.LoadFromResources("cutscene/Cutscene");
            GOManager.SetParent(gameObject, view);
            new TKText(GOManager.GetChildByName(view, "Name"), false).SetText(Cutscene.ToString());
        }

        private void Update()
        {
            if (!Input.anyKeyDown)
            {
                return;
            }

            // The cutscenes menu returns to the title screen; a new game, a level's end and a
            // board return go on through the main menu scene.
            if (AppLoaderMainMenu.appLoaderAction == AppLoaderMainMenu.AppLoaderAction.CutsceneMenu)
            {
                AppLoaderMainMenu.appLoaderAction = AppLoaderMainMenu.AppLoaderAction.OpenTitleMenu;
            }

            Application.LoadLevel("MainMenu");
        }
    }
}
