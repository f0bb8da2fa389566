namespace Autodesk.iLogic.Core.LogWrapper
{
    using System.Collections.Generic;
    using Inventor;

    /// <summary>
    /// The contexts that rules run in, for the log: a form's change of a parameter opens one (the rules that it
    /// triggers run in it) until it is closed; each is logged at its entry and exit, at the rule entry/exit level.
    /// </summary>
    public static class RuleContextLogger
    {
        private static readonly Stack<string> s_contexts = new Stack<string>();

        public static int Depth => s_contexts.Count;

        public static void EnterParameterChange(Document doc, Parameter param) =>
            Enter("Parameter change: " + param.Name + " in " + doc.DisplayName);

        /// <summary>Closes the innermost context (none open: nothing happens).</summary>
        public static void ExitCurrentContext()
        {
            if (s_contexts.Count > 0)
                Log("Exiting " + s_contexts.Pop());
        }

        private static void Enter(string context)
        {
            s_contexts.Push(context);
            Log("Entering " + context);
        }

        private static void Log(string message)
        {
            var level = LoggerFactory.LogControl.RuleEntryExitMessageLevel;
            if (level != Interfaces.LogLevel.None)
                LoggerFactory.GetLogger("iLogic").Log(LoggerFactory.ToNLog(level), message);
        }
    }
}
