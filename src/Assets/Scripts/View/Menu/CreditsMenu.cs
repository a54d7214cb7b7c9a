using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using UnityEngine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// The credits text from the Resources asset "credits"; Back returns to the title menu.
    /// </summary>
    public class CreditsMenu : TitleSubMenu
    {
        protected override string ViewPath()
        {
            return "menu/CreditsMenu";
        }

        protected override void InitButtons()
        {
            TextAsset credits = Resources.Load("credits") as TextAsset;
            new TKText(GOManager.GetChildByName(Clip, "Text"), false).SetText(credits.text);
            AddButton("Back", Lang.Transl("Back").ToUpper(), Back);
        }
    }
}
