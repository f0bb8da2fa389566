namespace Autodesk.Inventor.UiaIDE
{
    /// <summary>
    /// Kind of a line in the debugger. EXECUTABLE is 0, the type every line starts with: lines of a
    /// case (.uic) are connected to actions, not to typed sources, and keep it, so that the execution
    /// point can stop on them; lines of a transcript (.tf) take their type from their ScriptSource.
    /// EndOfFile and EndOfHeader are sent to the host in place of a line's (one-based) number, so they
    /// are below 1 and fixed.
    /// </summary>
    public enum ECodeLineType
    {
        EXECUTABLE = 0,
        EMPTY = 1,
        COMMENT = 2,
        SCRIPT = 3,
        SCRIPT_BLOCK = 4,
        WORKFLOW = 5,
        EndOfFile = -1,
        EndOfHeader = -2,
    }
}
