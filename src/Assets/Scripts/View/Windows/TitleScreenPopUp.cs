using App.View;
using Assets.Scripts.Controllers.Engine;
using Assets.Scripts.Core;
using Assets.Scripts.Core.GameObjectManager;
using Assets.Scripts.Core.Localization;
using Assets.Scripts.View.Menu;

namespace Assets.Scripts.View.Windows
{
    /// <summary>
    /// A Yes/No question over the title menu, with the shadow under it. No (or Escape) closes it
    /// and gives the input back to the title menu.
    /// </summary>
    public abstract class TitleScreenPopUp : MenuContext
    {
        protected abstract string Question();

        protected abstract void OnYes();

        protected override void InitButtons()
        {
            new TKText(GOManager.GetChildByName(Clip, "Question"), false).SetText(Lang.Transl(Question()));
            AddButton("Yes", Lang.Transl("Yes").ToUpper(), OnYes);
            AddButton("No", Lang.Transl("No").ToUpper(), Back);
        }

        public override void Show()
        {
            Gui.Shadow.Show();
            base.Show();
            SelectFirstActive();
            MenuInputManager.Instance.SetMenuContext(this);
        }

        public override void Back()
        {
            Close();
            MenuInputManager.Instance.SetMenuContext(Gui.TitleScrn.titleScreenMenu);
        }

        protected void Close()
        {
            Hide();
            DeselectButtons();
            Gui.Shadow.Hide();
        }
    }
}
