// Stand-in for the CAD host's API: a drawing document whose borders, title blocks and sketched symbols are kept in
// its XML (<Border name=".." default="true">, <TitleBlock>, <SketchedSymbol>, each with <TextBox>/<Image> elements), with the
// general notes of its sheet (<GeneralNote>).
namespace Inventor
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public partial class DrawingDocumentObject : DocumentObject, DrawingDocument
    {
        private static readonly string[] s_kinds = { "Border", "TitleBlock", "SketchedSymbol" };
        private readonly Dictionary<string, DrawingListObject<DrawingResourceObject>> m_resources =
            s_kinds.ToDictionary(k => k, k => new DrawingListObject<DrawingResourceObject>());

        internal DrawingDocumentObject(DocumentsObject documents, string untitledName)
            : base(documents, DocumentTypeEnum.kDrawingDocumentObject, untitledName)
        {
        }

        public BorderDefinitions BorderDefinitions => m_resources["Border"];
        public TitleBlockDefinitions TitleBlockDefinitions => m_resources["TitleBlock"];
        public SketchedSymbolDefinitions SketchedSymbolDefinitions => m_resources["SketchedSymbol"];
        public bool IsInventorDWG => string.Equals(System.IO.Path.GetExtension(FullFileName), ".dwg", System.StringComparison.OrdinalIgnoreCase);
        public bool IsModifiable => OwnershipType != DocumentOwnershipEnum.kReadOnlyDocumentOwnership;
        public Sheets Sheets { get; } = new SheetsObject();

        // The stand-in writes its own format, not DWG: the drawing as it saves it, under that name.
        public void SaveAsInventorDWG(string FileName, bool SaveCopyAs) => SaveAs(FileName, SaveCopyAs);

        /// <summary>The sheet that holds the drawing's notes.</summary>
        public SheetObject FirstSheet => Sheets.Cast<SheetObject>().First();

        internal List<DrawingResourceObject> ListOf(string kind) => m_resources[kind].Items;

        protected override void ReadMore(XElement root)
        {
            foreach (string kind in s_kinds)
            {
                ListOf(kind).AddRange(root.Elements(kind).Select(DrawingResourceObject.FromXml));
            }
            FirstSheet.Notes.AddRange(root.Elements("GeneralNote").Select(GeneralNoteObject.FromXml));
        }

        protected override void WriteMore(XElement root)
        {
            root.Add(s_kinds.SelectMany(k => ListOf(k).Select(r => r.ToXml())));
            root.Add(FirstSheet.Notes.Select(n => n.ToXml()));
        }
    }
}
