namespace Autodesk.iLogic.Core.RuleProcessing
{
    using System;
    using System.Text.RegularExpressions;
    using global::iLogic;

    /// <summary>
    /// Where in the user's rule text a run-time error happened, when the stack trace tells a line of the rule's
    /// code: the exception's text with those lines given as the user's.
    /// </summary>
    public class RuntimeExceptionLineInfo
    {
        private static readonly Regex RuleLine = new Regex(@"iLogicRule\.0\.vb:line (\d+)");

        internal RuntimeExceptionLineInfo(Exception ex, RuleCode code)
        {
            string text = ex.ToString();
            var match = RuleLine.Match(text);
            if (match.Success && code != null)
                UserLine = code.UserLine(int.Parse(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture));
            AdjustedExceptionToString = code == null ? text : RuleLine.Replace(text, m => "rule line " + code.UserLine(int.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>The user's line, 0 when the trace tells none.</summary>
        public int UserLine { get; }

        /// <summary>The user's line of the innermost rule frame of the trace (the line that failed), 0 when none.</summary>
        public int TopUserLineNumber => UserLine;
        public string AdjustedExceptionToString { get; }
    }
}
