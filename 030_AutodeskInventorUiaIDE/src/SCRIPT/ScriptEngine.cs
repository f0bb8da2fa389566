using System;
using System.Threading;

namespace Autodesk.Inventor.UiaIDE.SCRIPT
{
    /// <summary>
    /// Steps the host through a transcript (.tf) in the debugger: the debugger shows the file and holds
    /// the execution point and the breakpoints; the host reads the next line to play (GetNextScript),
    /// which waits for the user's step or run, and stops again at a breakpoint.
    /// </summary>
    public class ScriptEngine : IIDEEventInterface
    {
        private static readonly ScriptEngine _instance = new ScriptEngine();
        public static ScriptEngine Instance => _instance;

        // AutoReset: one command from the debugger lets one wait go.
        private readonly AutoResetEvent _instruction = new AutoResetEvent(false);
        private bool _running;
        private bool _terminated;

        /// <summary>
        /// Opens the transcript in the debugger, with its lines' types, and puts the execution point on
        /// its first executable line.
        /// </summary>
        public void Initialize(string fileName)
        {
            _running = false;
            _terminated = false;
            _instruction.Reset();
            ModuleInterface.DebuggerEvent = this;
            IIDEInterface debugger = ModuleInterface.Debugger;
            debugger.Initialize();
            debugger.LoadFile(fileName);
            debugger.ConnectSource(ScriptCodeParser.ParseFile(fileName));
            debugger.SetIPToFirstExecutable();
        }

        /// <summary>
        /// The type, text and number of the line at the execution point, which then moves on; waits for
        /// the user's command first, unless running and the line has no breakpoint. EndOfFile when no
        /// line is left or the debugger was closed.
        /// </summary>
        public Tuple<ECodeLineType, string, int> GetNextScript()
        {
            IIDEInterface debugger = ModuleInterface.Debugger;
            ICodeLineSetting ip = debugger.GetIPSetting();
            if (ip != null && !_terminated && (!_running || ip.HasBreakPoint))
            {
                debugger.OnWaitingInstructions();
                _instruction.WaitOne();
            }

            if (!_terminated && debugger.GetIP() is ScriptSource line)
            {
                return Tuple.Create(line.CodeLineType, line.Code, line.Index);
            }

            debugger.OnDone();
            return Tuple.Create(ECodeLineType.EndOfFile, string.Empty, 0);
        }

        /// <summary>
        /// The host could not play the line it read last: the debugger marks it and waits.
        /// </summary>
        public void OnScriptEngineAbortOnLast()
        {
            _running = false;
            ModuleInterface.Debugger.OnScriptEngineAbortOnLast();
        }

        #region IIDEEventInterface Members

        // The host's thread waits in GetNextScript for the step: no focus call can be sent to it first.
        public bool CanActivateApplicationWindow => false;

        /// <summary>
        /// The debugger holds the execution point: any executable line may take it.
        /// </summary>
        public object MoveIPTo(object source)
        {
            return source;
        }

        public void Run()
        {
            _running = true;
            _instruction.Set();
        }

        public void StepInto()
        {
            _running = false;
            _instruction.Set();
        }

        /// <summary>
        /// Back to the first executable line; the host's next read waits there.
        /// </summary>
        public void Restart()
        {
            _running = false;
            ModuleInterface.Debugger.SetIPToFirstExecutable();
        }

        /// <summary>
        /// The debugger is closed: the waiting read and the ones after it end the transcript.
        /// </summary>
        public void Terminate()
        {
            _terminated = true;
            _instruction.Set();
        }

        #endregion
    }
}
