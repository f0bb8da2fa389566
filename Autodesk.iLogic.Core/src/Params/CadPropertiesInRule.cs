namespace iLogic
{
    using Inventor;

    /// <summary>
    /// The document properties that rules read.
    /// </summary>
    public static class CadPropertiesInRule
    {
        /// <summary>The materials of a part or assembly; null for other documents.</summary>
        public static Materials DocMaterials(Document doc) =>
            (doc as PartDocument)?.Materials ?? (doc as AssemblyDocument)?.Materials;
    }
}
