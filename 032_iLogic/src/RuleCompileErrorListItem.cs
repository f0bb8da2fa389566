/*
 * Wraps a RuleCompileError for a bound list, with Message formatted in the current culture from
 * the error's line number and message text.
 */
using System.Globalization;
using iLogic.My.Resources;

namespace iLogic
{
    internal class RuleCompileErrorListItem
    {
        public const string ErrorPropertyName = "Error";

        public RuleCompileErrorListItem(RuleCompileError err)
        {
            Error = err;
            Message = string.Format(CultureInfo.CurrentCulture, ExceptionMsgs.RuleCompileErrorOnLine, err.lineNum, err.message);
        }

        public string Message { get; }

        public RuleCompileError Error { get; }
    }
}
