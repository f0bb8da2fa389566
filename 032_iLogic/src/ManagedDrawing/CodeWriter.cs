/*
 * Builds iLogic drawing code that looks up a sheet, a view on that sheet, and an entity intent in
 * that view, and appends it to the text held by CodeClipboard. AddItem writes a Dim line for each
 * of the three and skips any line already present in the stored text. If the intent line is
 * already there, AddItem stores nothing. AddText appends raw text as one more line. FilterCode
 * drops from new code the lines that a rule's text already contains, ignoring case, leading spaces
 * and trailing comments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.iLogic.Core.ManagedDrawing;

namespace iLogic.ManagedDrawing
{
    internal class CodeWriter
    {
        private const string SheetAccessor = "ThisDrawing.Sheets.ItemByName";
        private const string ViewAccessor = "DrawingViews.ItemByName";
        private const string GetIntentName = "GetIntent";
        /// <summary>
        /// Passed to GetVariableName as its length limit, and also reused as spare capacity for the
        /// line list in FilterCode.
        /// </summary>
        private const int MaxVariableLength = 20;

        public static string ExistingCode
        {
            get { return CodeClipboard.GetUsefulTextIfOurCode(); }
        }

        internal static void AddItem(ModelEntityFinder item)
        {
            // An item with no entity name produces no code at all.
            if (String.IsNullOrEmpty(item.ModelEntityName))
            {
                return;
            }

            var existingCode = CodeClipboard.GetTextIfOurCode();
            if (existingCode == null)
            {
                existingCode = String.Empty;
            }
            var newCode = new StringBuilder();
            newCode.Append(existingCode);

            //sheet
            var sheetName = item.Sheet.Name;
            var sheetVarName = CaptureCurrentState.CaptureStateUtils.GetVariableName(sheetName, MaxVariableLength);
            // A variable name shorter than five characters gets a prefix, so a name such as S1
            // becomes sheet_S1.
            if (sheetVarName.Length < 5)
            {
                sheetVarName = "sheet_" + sheetVarName;
            }
            var accessSheet = $"Dim {sheetVarName} = {SheetAccessor}(\"{sheetName}\")";
            // Contains checks for the line anywhere in the stored text, so a sheet already looked
            // up is not declared a second time.
            if (!existingCode.Contains(accessSheet))
            {
                newCode.AppendLine(accessSheet);
            }
            //view
            var viewName = item.DrawingView.Name;
            var viewVarName = CaptureCurrentState.CaptureStateUtils.GetVariableName(viewName, MaxVariableLength);
            if (viewVarName.Length < 5)
            {
                viewVarName = "view_" + viewVarName;
            }
            var accessView = $"Dim {viewVarName} = {sheetVarName}.{ViewAccessor}(\"{viewName}\")";
            if (!existingCode.Contains(accessView))
            {
                newCode.AppendLine(accessView);
            }
            //intent
            var modelEntityName = item.ModelEntityName;
            var intentVarName = CaptureCurrentState.CaptureStateUtils.GetVariableName(modelEntityName, MaxVariableLength);
            // Intent names use a lower threshold of three characters, so a name such as H becomes
            // intent_H.
            if (intentVarName.Length < 3)
            {
                intentVarName = "intent_" + intentVarName;
            }

            var componentPath = item.ModelEntityContext.ComponentOccurrencePath;
            // The component path is inserted without quotes, so it must already be code text,
            // giving for example: Dim hole = view_V.GetIntent(path, "Hole1").
            var code = String.IsNullOrEmpty(componentPath) ? $"Dim {intentVarName} = {viewVarName}.{GetIntentName}(\"{modelEntityName}\")" : $"Dim {intentVarName} = {viewVarName}.{GetIntentName}({componentPath}, \"{modelEntityName}\")";
            if (existingCode.Contains(code))
            {
                // Returning here stores nothing, so any sheet or view lines built above are
                // discarded as well.
                return;
            }

            newCode.AppendLine(code);

            CodeClipboard.SetCode(newCode.ToString());
        }

        internal static string FilterCode(string newCode, string existingRuleText)
        {
            // Splitting on the line feed alone leaves a trailing carriage return on each CRLF
            // line, and the comparisons below rely on this.
            var existingLines = existingRuleText.Split('\n');
            var newLines = newCode.Split('\n');

            var lines = new List<string>(existingLines.Length + MaxVariableLength);
            foreach (var existingLine in existingLines)
            {
                var line = existingLine.TrimStart();
                lines.Add(line);

                var index = line.LastIndexOf('\'');
                if (index >= 0)
                {
                    // Adds a second form of the line, with the part after the last apostrophe
                    // removed and a carriage return appended. This lets the new line "Dim a = b\r"
                    // match an existing "Dim a = b ' note".
                    line = line.Substring(0, index).Trim() + '\r';
                    lines.Add(line);
                }
            }
            
            var uniqueCodeLines = new List<string>();
            foreach (var newCodeLine in newLines)
            {
                // The match is on whole lines and ignores case, and the new lines are compared
                // untrimmed.
                if (!lines.Contains(newCodeLine, StringComparer.OrdinalIgnoreCase))
                {
                    uniqueCodeLines.Add(newCodeLine);
                }
            }

            var sb = new StringBuilder();
            foreach (var uniqueCodeLine in uniqueCodeLines)
            {
                sb.Append(uniqueCodeLine);
                // Empty pieces get no separator. For example, "A\r\nB\r\n" splits into "A\r",
                // "B\r" and "", and if all three are new the result is "A\r\nB\r\n" again.
                if (uniqueCodeLine.Length > 0)
                {
                    sb.Append('\n');
                }
            }
            return sb.ToString();
        }


        internal static void AddText(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            var existingCode = CodeClipboard.GetTextIfOurCode();
            if (existingCode == null) { existingCode = string.Empty; }

            var newCode = new StringBuilder();
            newCode.Append(existingCode);
            // AppendLine ends the added text with the platform newline, so the next addition
            // starts on its own line.
            newCode.AppendLine(text);

            CodeClipboard.SetCode(newCode.ToString());
        }

    }
}
