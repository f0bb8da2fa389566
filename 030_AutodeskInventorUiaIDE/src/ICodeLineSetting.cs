namespace Autodesk.Inventor.UiaIDE
{
    /// <summary>
    /// Debugger state of one line, as the player reads it.
    /// </summary>
    public interface ICodeLineSetting
    {
        bool HasBreakPoint { get; }
    }
}
