namespace Autodesk.iLogic.Core.ForRuleCode
{
    using System;
    using Inventor;

    /// <summary>
    /// The content center family of a document: its family name from the document's content library properties; the
    /// family's table row is the content center library's, which is reached only when a library is connected (here none
    /// is, so the row stays unset).
    /// </summary>
    public class ContentCenterProvider
    {
        private const string ContentPropertySet = "Content Library Component Properties";
        private readonly InventorServerObject m_server;

        public ContentCenterProvider(InventorServerObject server)
        {
            m_server = server;
        }

        /// <summary>Fills in the family name and row of a content center member; a document that is none leaves them.</summary>
        public void GetDocumentCCFamilyRow(Document doc, ref string familyName, ref ContentTableRow row)
        {
            PropertySet set = null;
            foreach (PropertySet candidate in doc.PropertySets)
                if (candidate.Name == ContentPropertySet)
                    set = candidate;
            if (set == null)
                return;
            foreach (Property property in set)
                if (property.Name == "Family")
                    familyName = Convert.ToString(property.Value);
        }
    }
}
