// Stand-in for the tweens of NPC targets: none run here, so the reset does nothing.
namespace Assets.Scripts.Controllers.TargetTween
{
    public class TargetTweenController
    {
        private static readonly TargetTweenController _instance = new TargetTweenController();

        public static TargetTweenController Instance
        {
            get { return _instance; }
        }

        public void ResetTargetTweenController()
        {
        }
    }
}
