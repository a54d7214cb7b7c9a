// Stand-in for the viewers' chat phrases of expanded mode: nothing here reads them, so Init does nothing.
namespace Assets.Scripts.Controllers.Game.Twitch
{
    public class TwitchPhraseController
    {
        public void Init()
        {
        }
    }
}
