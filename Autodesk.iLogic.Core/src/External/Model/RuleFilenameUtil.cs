namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    using System;
    using System.IO;
    using System.Linq;

    /// <summary>Which files are external rules: a rule's file ends in one of the rule extensions.</summary>
    public static class RuleFilenameUtil
    {
        public static readonly string[] RuleExtensions = { ".iLogicVb", ".vb", ".txt" };

        public static bool IsValidRuleName(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || filePath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            string name = Path.GetFileNameWithoutExtension(filePath);
            return name.Length > 0 && RuleExtensions.Any(e => string.Equals(Path.GetExtension(filePath), e, StringComparison.OrdinalIgnoreCase));
        }
    }
}
