using Assets.Scripts.Core.ScreensController;

namespace App.View.Screens
{
    /// <summary>
    /// The dimming layer a popup shows under itself.
    /// </summary>
    public class ShadowScreen : ScreenComponent
    {
        public ShadowScreen() : base("Shadow", 10)
        {
        }

        public override void PreInit()
        {
            SetBundlPrefab("screen", "Shadow");
        }
    }
}
