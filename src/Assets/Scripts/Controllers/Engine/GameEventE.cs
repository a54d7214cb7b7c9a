namespace Assets.Scripts.Controllers.Engine
{
    /// <summary>
    /// The game events that keys are bound to (see KeyboardInputMapper).
    /// </summary>
    public enum GameEventE
    {
        MenuBack,
        Mute
    }
}
