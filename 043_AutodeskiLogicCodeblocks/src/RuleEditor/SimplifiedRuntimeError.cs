using iLogic;
using Autodesk.iLogic.Core.RuleProcessing;
using System;

namespace Autodesk.iLogic.Codeblocks.RuleEditor
{
    // simplifications of classes in Autodesk.iLogic.Core.RuleProcessing
    internal class SimplifiedRuntimeError
    {
        /// <summary>
        /// Json.NET writes these public properties for the editor.
        /// </summary>
        public int LineNumber { get; private set; }
        public string Message { get; private set; }

        internal SimplifiedRuntimeError( RuleErrorWithLineNumbersEventArgs e )
        {
            if (e.LineInfo != null)
            {
                LineNumber = e.LineInfo.TopUserLineNumber;
            }
            else
            {
                LineNumber = 1; // yeah, we should at least get to this being the first line
            }
            // e.Exception must be non-null.
            Message = e.Exception.Message;
        }
    }
}
