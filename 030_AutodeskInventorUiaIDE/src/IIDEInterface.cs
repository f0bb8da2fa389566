/*
 * ScriptEngine drives this contract in a fixed order: Initialize, LoadFile, ConnectSource with the
 * parsed line sources, SetIPToFirstExecutable. Then it loops on GetIPSetting,
 * OnWaitingInstructions and GetIP, and ends with OnDone.
 */
using System.Collections.Generic;

namespace Autodesk.Inventor.UiaIDE
{
    /// <summary>
    /// The debugger as the player drives it (ModuleInterface.Debugger).
    /// </summary>
    public interface IIDEInterface
    {
        void Initialize();
        bool Initialized { get; }
        void LoadFile(string filePath);
        void ConnectSource(SortedDictionary<int, object> lineInfo);
        ICodeLineSetting GetDebuggerSetting(object source);
        ICodeLineSetting GetIPSetting();
        void SetIP(object source);
        void SetIPToFirstExecutable();
        object GetIP();
        void OnWaitingInstructions();
        void OnError(object source);
        void OnScriptEngineAbortOnLast();
        void OnDone();
    }
}
