namespace iLogic
{
    using System;
    using System.Collections.Generic;
    using Inventor;

    /// <summary>iProperties as rules name them: the short set names that rule code uses stand for the host's property sets.</summary>
    public static class CadPropertiesInRule
    {
        private static readonly Dictionary<string, string> SetNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Summary", "Inventor Summary Information" },
            { "Document Summary", "Inventor Document Summary Information" },
            { "Project", "Design Tracking Properties" },
            { "Status", "Design Tracking Properties" },
            { "Custom", "Inventor User Defined Properties" },
        };

        /// <summary>The host's name of the property set that a rule names (a name that is no short name stays).</summary>
        public static string GetBetterPropertySetName(string setName, ref string propertyName) =>
            setName != null && SetNames.TryGetValue(setName, out var better) ? better : setName;

        /// <summary>The materials of a part or assembly; null for other documents.</summary>
        public static Materials DocMaterials(Document doc) =>
            (doc as PartDocument)?.Materials ?? (doc as AssemblyDocument)?.Materials;
    }
}
