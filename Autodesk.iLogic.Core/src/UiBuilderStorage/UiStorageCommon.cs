namespace Autodesk.iLogic.Core.UiBuilderStorage
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>What the form stores share: a name not used yet.</summary>
    public static class UiStorageCommon
    {
        /// <summary>
        /// The name itself when it is free and numbering is not forced, else the name with the first free number
        /// ("Form 1", "Form 2"; a pasted copy of a used name "Form 1 (2)" style numbering follows the same rule).
        /// </summary>
        public static string GetAvailableName(ICollection<string> usedNames, string baseName, bool useBaseNameIfFree)
        {
            var used = new HashSet<string>(usedNames ?? Enumerable.Empty<string>(), System.StringComparer.OrdinalIgnoreCase);
            if (useBaseNameIfFree && !used.Contains(baseName))
                return baseName;
            int i = 1;
            while (used.Contains(baseName + " " + i))
                i++;
            return baseName + " " + i;
        }
    }
}
