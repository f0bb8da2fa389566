namespace Autodesk.iLogic.Core.RuleProcessing
{
    using System.IO;
    using System.Linq;

    /// <summary>A rule's name made into a file name (for a rule copied out to a file).</summary>
    public static class RuleNameToFilename
    {
        /// <summary>Each character that a file name cannot hold becomes '_'.</summary>
        public static string ReplaceInvalidChars(string ruleName)
        {
            var invalid = Path.GetInvalidFileNameChars();
            return new string((ruleName ?? string.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }
    }
}
