using App.View;
using Assets.Scripts.Controllers.Engine;

namespace Assets.Scripts.View.Menu
{
    /// <summary>
    /// A menu that takes the title menu's place and the menu input, as TitleScreen does for its
    /// continue and multiplayer menus; Back gives them back.
    /// </summary>
    public abstract class TitleSubMenu : MenuContext
    {
        public void Open()
        {
            MenuInputManager.Instance.SetMenuContext(this);

            Gui.TitleScrn.titleScreenMenu.Hide();
            Show();
            SelectFirstActive();
        }

        public override void Back()
        {
            MenuInputManager.Instance.SetMenuContext(Gui.TitleScrn.titleScreenMenu);

            Gui.TitleScrn.titleScreenMenu.Show();
            Hide();
            DeselectButtons();
        }
    }
}
