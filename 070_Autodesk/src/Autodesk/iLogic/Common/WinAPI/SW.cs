namespace Autodesk.iLogic.Common.WinAPI
{
    /// <summary>
    /// The show commands of ShowWindow.
    /// </summary>
    public enum SW
    {
        Restore = 9,
    }
}
