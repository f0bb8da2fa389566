namespace Autodesk.Inventor.UiaIDE
{
    /// <summary>
    /// A line source that tells the debugger its line type.
    /// </summary>
    public interface ITypedSourceObject
    {
        ECodeLineType CodeLineType { get; }
    }
}
