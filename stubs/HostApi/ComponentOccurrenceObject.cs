// Stand-in for the CAD host's API: a component placed in an assembly: its name ("<document>:<n>"), the placed
// document's definition and bodies, its transformation.
namespace Inventor
{
    public class ComponentOccurrenceObject : ComponentOccurrence
    {
        private readonly Document m_document;

        internal ComponentOccurrenceObject(Document document, string name, Matrix position)
        {
            m_document = document;
            Name = name;
            Transformation = position;
        }

        public string Name { get; set; }
        public bool Suppressed => false;
        public ComponentDefinition Definition => (m_document as PartDocument)?.ComponentDefinition ?? (ComponentDefinition)(m_document as AssemblyDocument)?.ComponentDefinition;
        public string ActiveModelState { get; set; } = "";
        public Matrix Transformation { get; }
        public SurfaceBodies SurfaceBodies => (m_document as PartDocument)?.ComponentDefinition.SurfaceBodies ?? new SurfaceBodiesObject();

        // A top-level occurrence of an assembly made here: its path is itself.
        public ComponentOccurrencesEnumerator OccurrencePath => new ComponentOccurrencesEnumeratorObject(this);

        /// <summary>The key that finds the occurrence again: its name's bytes.</summary>
        public void GetReferenceKey(ref byte[] ReferenceKey, int KeyContext) => ReferenceKey = System.Text.Encoding.UTF8.GetBytes(Name);

        public void CreateGeometryProxy(object Geometry, out object Result) =>
            throw new System.NotSupportedException("The host stand-in makes no geometry proxies.");
        // Occurrences are placed one by one (no patterns) and not imported.
        public bool IsPatternElement => false;
        public bool IsAssociativelyImported => false;
        public DocumentDescriptor ReferencedDocumentDescriptor { get; internal set; }
        public AssemblyComponentDefinition Parent { get; internal set; }
    }
}
