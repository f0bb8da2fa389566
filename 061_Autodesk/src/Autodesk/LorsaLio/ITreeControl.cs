namespace Autodesk.LorsaLio
{
    /// <summary>
    /// A tree control that tells whether it behaves like the host's browser (a click selects), so its
    /// accessible reports the user's selections instead of the mouse clicks.
    /// </summary>
    public interface ITreeControl
    {
        bool LikeBrowserTree { get; }
    }
}
