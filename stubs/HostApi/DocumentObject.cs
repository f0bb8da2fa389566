// Stand-in for the CAD host's API: a document with property sets, parameters and attribute sets, saved and read as the
// stand-in's own plain XML.
namespace Inventor
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public partial class DocumentObject : _Document
    {
        private readonly DocumentsObject m_documents;
        private readonly PropertySetsObject m_propertySets;
        private string m_untitledName;

        internal DocumentObject(DocumentsObject documents, DocumentTypeEnum type, string untitledName)
        {
            m_documents = documents;
            DocumentType = type;
            m_untitledName = untitledName;
            m_propertySets = new PropertySetsObject();
            m_propertySets.AddDefaults(untitledName);
            m_parameters.Changed = parameter => documents.Application.ModelingEvents.ParameterChanged(this, parameter);
            m_attributeSets.Changed = () => Dirty = true;
            m_parameters.Document = this;
        }

        public DocumentTypeEnum DocumentType { get; }
        public string FullFileName { get; private set; } = "";
        public string DisplayName => FullFileName.Length == 0 ? m_untitledName : Path.GetFileName(FullFileName);
        public PropertySets PropertySets => m_propertySets;
        public virtual string ModelStateName => "";
        public UnitsOfMeasure UnitsOfMeasure { get; } = new UnitsOfMeasureObject();
        public bool Dirty { get; set; }
        public bool RequiresUpdate { get; set; }
        // The stand-in's documents are of no subtype (no sheet metal); they have no render styles.
        public string SubType => "";
        public RenderStyles RenderStyles => EmptyCollection.Instance;

        /// <summary>
        /// Update here only clears RequiresUpdate and recomputes nothing, unlike the host, whose
        /// update rebuilds the model.
        /// </summary>
        public void Update()
        {
            RequiresUpdate = false;
        }

        /// <summary>
        /// Parts and assemblies are made with their model states, drawings with their resources; other documents are plain.
        /// </summary>
        internal static DocumentObject Create(DocumentsObject documents, DocumentTypeEnum type, string untitledName)
        {
            switch (type)
            {
                case DocumentTypeEnum.kPartDocumentObject: return new PartDocumentObject(documents, untitledName);
                case DocumentTypeEnum.kAssemblyDocumentObject: return new AssemblyDocumentObject(documents, untitledName);
                case DocumentTypeEnum.kDrawingDocumentObject: return new DrawingDocumentObject(documents, untitledName);
                default: return new DocumentObject(documents, type, untitledName);
            }
        }

        public void Save()
        {
            if (FullFileName.Length == 0)
            {
                throw new InvalidOperationException(DisplayName + " has no file name yet: use SaveAs.");
            }
            SaveAs(FullFileName, false);
        }

        /// <summary>The application's save events come before and after (not for a copy).</summary>
        public void SaveAs(string FileName, bool SaveCopyAs)
        {
            string fullName = Path.GetFullPath(FileName);
            if (!SaveCopyAs)
            {
                FullFileName = fullName;
                m_documents.Application.Events.SaveDocument(this, EventTimingEnum.kBefore);
                DocumentEventsObject.Save(EventTimingEnum.kBefore);
            }
            Write(fullName);
            if (!SaveCopyAs)
            {
                FileSaveCounter++;
                m_documents.Application.Events.SaveDocument(this, EventTimingEnum.kAfter);
                DocumentEventsObject.Save(EventTimingEnum.kAfter);
            }
        }

        public void Activate() => m_documents.Activated(this);

        /// <summary>
        /// This Close ignores SkipSave and never writes the document, unlike the host, where
        /// SkipSave decides whether changes are saved before closing.
        /// </summary>
        public void Close(bool SkipSave = false)
        {
            m_documents.Closed(this);
        }

        // What a kind of document keeps beyond its property sets and references (a drawing: its resources).
        protected virtual void ReadMore(XElement root) { }

        protected virtual void WriteMore(XElement root) { }

        private readonly ParametersObject m_parameters = new ParametersObject();
        private readonly AttributeSetsObject m_attributeSets = new AttributeSetsObject();
        public Parameters Parameters => m_parameters;
        public AttributeSets AttributeSets => m_attributeSets;

        /// <summary>The root of a file that is one of the stand-in's documents, else null.</summary>
        internal static XElement ReadRoot(string fullName)
        {
            try
            {
                XElement root = XDocument.Load(fullName).Root;
                return root?.Name == "Document" ? root : null;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        internal static DocumentObject Load(DocumentsObject documents, string fullName)
        {
            XElement root = XDocument.Load(fullName).Root;
            if (root == null || root.Name != "Document")
            {
                throw new InvalidDataException(fullName + " is not a document of the host stand-in.");
            }
            var type = (DocumentTypeEnum)Enum.Parse(typeof(DocumentTypeEnum), (string)root.Attribute("type"));
            var document = Create(documents, type, Path.GetFileNameWithoutExtension(fullName));
            document.m_propertySets.ReadFrom(root.Elements("PropertySet"));
            document.m_parameters.ReadFrom(root.Elements("Parameter"));
            document.m_attributeSets.ReadFrom(root.Elements("AttributeSet"));
            document.ReadReferences(root);
            document.ReadMore(root);
            document.FullFileName = fullName;
            document.FileSaveCounter = 1;
            return document;
        }

        private void Write(string fullName)
        {
            var root = new XElement("Document", new XAttribute("type", DocumentType), m_propertySets.ToXml(), ReferencesToXml(),
                m_parameters.ToXml(), m_attributeSets.ToXml());
            WriteMore(root);
            new XDocument(root).Save(fullName);
        }
    }
}
