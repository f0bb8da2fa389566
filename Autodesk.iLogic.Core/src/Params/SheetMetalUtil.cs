namespace iLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using Inventor;

    /// <summary>
    /// The parameters of a sheet metal part: the reference parameters that its sheet metal rule drives.
    /// </summary>
    public static class SheetMetalUtil
    {
        public const string SheetMetalSubType = "{9C464203-9BAE-11D3-8BAD-0060B0CE6BB4}";

        /// <summary>The sheet metal parameters (none for a part of another kind).</summary>
        public static ICollection<Parameter> GetSheetMetalParameters(Document doc)
        {
            if (doc.SubType != SheetMetalSubType || doc.Parameters.ReferenceParameters == null)
                return new List<Parameter>();
            return doc.Parameters.ReferenceParameters.Cast<Parameter>().ToList();
        }

        /// <summary>The reference parameters without the sheet metal ones.</summary>
        public static ICollection<Parameter> GetReferenceParameters(Parameters parameters, ICollection<Parameter> sheetMetalParameters) =>
            parameters.ReferenceParameters.Cast<Parameter>().Where(p => !sheetMetalParameters.Contains(p)).ToList();
    }
}
