namespace iLogic
{
    using System;
    using System.IO;
    using System.Linq;
    using Inventor;

    /// <summary>
    /// Document helpers of the core: a document's parameters, the document being edited, open documents by name.
    /// </summary>
    public static class CadDocUtil
    {
        public static Parameters DocGetParams(Document doc) => doc?.Parameters;

        public static Document GetActiveEditDoc(Application app) => app?.ActiveEditDocument;

        /// <summary>The display name with the file's extension (a new document has none).</summary>
        public static string DisplayNameExt(Document doc)
        {
            string extension = Path.GetExtension(doc.FullFileName);
            return doc.DisplayName.EndsWith(extension, StringComparison.OrdinalIgnoreCase) ? doc.DisplayName : doc.DisplayName + extension;
        }

        /// <summary>An open document by its full file name or its display name.</summary>
        public static Document FindOpenDoc(InventorServer app, string name) =>
            app?.Documents.Cast<Document>().FirstOrDefault(d => string.Equals(d.FullFileName, name, StringComparison.OrdinalIgnoreCase)
                || string.Equals(d.DisplayName, name, StringComparison.OrdinalIgnoreCase));

        public static Document FindOpenDocFile(Application app, string fullFileName) =>
            app?.Documents.Cast<Document>().FirstOrDefault(d => string.Equals(d.FullFileName, fullFileName, StringComparison.OrdinalIgnoreCase));

        /// <summary>The document whose parameters hold the parameter.</summary>
        public static Document ParamGetDoc(Parameter param)
        {
            var app = Autodesk.iLogic.Core.iLogicCentral.Instance?.Application;
            return app?.Documents.Cast<Document>().FirstOrDefault(d => d.Parameters.Cast<Parameter>().Contains(param));
        }

        public static void UpdateDoc(Document doc)
        {
            if (doc.RequiresUpdate)
                doc.Update();
        }

        /// <summary>Updates the document; with force, even when it does not say that it needs it.</summary>
        public static void UpdateDoc(Document doc, Application app, bool force)
        {
            if (force)
                doc.Update();
            else
                UpdateDoc(doc);
        }

        public static Autodesk.iLogic.Core.InventorEvents.InventorDocType GetInventorDocType(Document doc) =>
            Autodesk.iLogic.Core.InventorEvents.InventorDocTypeUtil.FromDocument(doc);

        /// <summary>An iPart: a part that is an iPart's table (factory) or one of its rows (member).</summary>
        public static bool IsiPart(Document doc) =>
            doc is PartDocument part && (part.ComponentDefinition.IsiPartFactory || part.ComponentDefinition.IsiPartMember);

        public static bool IsiPartMember(Document doc) => doc is PartDocument part && part.ComponentDefinition.IsiPartMember;

        /// <summary>An iAssembly's table (factory).</summary>
        public static bool IsiAssembly(Document doc) => doc is AssemblyDocument assembly && assembly.ComponentDefinition.IsiAssemblyFactory;

        /// <summary>A part placed from the content library (it holds the library's property set); such parts are not edited.</summary>
        public static bool IsStandardContentCenterMember(Document doc) =>
            doc is PartDocument && doc.PropertySets.PropertySetExists(ContentLibraryPropertySet, out _);

        internal const string ContentLibraryPropertySet = "Content Library Component Properties";

        /// <summary>The documents that the document references (an assembly's components, a drawing's models).</summary>
        public static System.Collections.Generic.IEnumerable<Document> ReferencedDocuments(Document doc) =>
            doc.ReferencedDocuments.Cast<Document>();
    }
}
