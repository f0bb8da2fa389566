namespace iLogic
{
    using iLogic.RuleStorage;
    using Inventor;

    /// <summary>Which documents iLogic works in: those that can hold rules, and those that hold some.</summary>
    public static class DocOfInterest
    {
        /// <summary>A part, assembly or drawing that may be edited (not an iPart's row, not a content library part).</summary>
        public static bool DocCanHaveIlogicObjects(Document doc)
        {
            if (doc == null)
                return false;
            var type = doc.DocumentType;
            return (type == DocumentTypeEnum.kPartDocumentObject || type == DocumentTypeEnum.kAssemblyDocumentObject || type == DocumentTypeEnum.kDrawingDocumentObject)
                && !CadDocUtil.IsiPartMember(doc) && !CadDocUtil.IsStandardContentCenterMember(doc);
        }

        /// <summary>The document holds rules or rules run by its events.</summary>
        public static bool DocumentHasiLogic(Document doc) =>
            doc != null && (new DocumentRuleList(doc).HasRules || new Autodesk.iLogic.Core.EventsFireRules.DocumentTriggers(doc).HasAnyRules);
    }
}
