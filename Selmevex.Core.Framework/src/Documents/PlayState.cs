namespace Selmevex.Core.Framework.Documents
{
    /// <summary>
    /// Whether an animation sequence plays, or another one does. Playing and PlayingOther are the names the
    /// play-state converters use for the same states.
    /// </summary>
    public enum PlayState
    {
        NotPlaying,
        IsPlaying,
        OtherIsPlaying,
        Playing = IsPlaying,
        PlayingOther = OtherIsPlaying,
    }
}
