namespace iLogic.CaptureCurrentState
{
    using System.Linq;
    using System.Text;
    using Autodesk.iLogic.Core.ManagedDrawing;

    /// <summary>The variable names and Dim statements that captured drawing code uses.</summary>
    public static class CaptureStateUtils
    {
        private const int MaxVariableLength = 20;

        /// <summary>A VB variable name made from a name: letters, digits and underscores, not starting with a digit, at most maxLength long.</summary>
        public static string GetVariableName(string name, int maxLength)
        {
            var builder = new StringBuilder();
            foreach (char c in name ?? "")
                builder.Append(char.IsLetterOrDigit(c) ? c : '_');
            string result = builder.ToString().Trim('_');
            if (result.Length > 0 && char.IsDigit(result[0]))
                result = "_" + result;
            return result.Length > maxLength ? result.Substring(0, maxLength) : result;
        }

        /// <summary>The statement that gets the sheet, and its variable.</summary>
        public static (string, string) GetSheetStatement(string sheetName)
        {
            string variable = Prefixed("sheet_", GetVariableName(sheetName, MaxVariableLength), 5);
            return ($"Dim {variable} = ThisDrawing.Sheets.ItemByName({CaptureCurrentStateBase.Quote(sheetName)})", variable);
        }

        /// <summary>The statement that gets the view of the sheet's variable, and its variable.</summary>
        public static (string, string) GetDrawingViewStatement(string viewName, string sheetVariableName)
        {
            string variable = Prefixed("view_", GetVariableName(viewName, MaxVariableLength), 5);
            return ($"Dim {variable} = {sheetVariableName}.DrawingViews.ItemByName({CaptureCurrentStateBase.Quote(viewName)})", variable);
        }

        /// <summary>The statement that gets the intent of the finder's named entity in the view's variable, and its variable.</summary>
        public static (string, string) GetIntentStatement(ModelEntityFinder finder, string viewVariableName)
        {
            string variable = Prefixed("intent_", GetVariableName(finder.ModelEntityName, MaxVariableLength), 3);
            string path = finder.ModelEntityContext.ComponentOccurrencePath;
            string args = (string.IsNullOrEmpty(path) ? "" : path + ", ") + CaptureCurrentStateBase.Quote(finder.ModelEntityName);
            return ($"Dim {variable} = {viewVariableName}.GetIntent({args})", variable);
        }

        private static string Prefixed(string prefix, string name, int minLength) => name.Length < minLength ? prefix + name : name;
    }
}
