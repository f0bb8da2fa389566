// Stand-in for the CAD host's API: a component placed in an assembly made here: its name ("<document>:<n>"), the
// definition of the document it places, its flags (suppressed, visible, grounded, enabled, transparent, BOM
// structure), its own property sets (off until turned on), the occurrences of a placed assembly; no geometry.
namespace Inventor
{
    using System.Collections.Generic;
    using System.IO;

    public class ComponentOccurrenceObject : ComponentOccurrence
    {
        private readonly Document m_document;
        private readonly ComponentOccurrenceObject m_parent;
        private PropertySetsObject m_propertySets;

        internal ComponentOccurrenceObject(Document document, string name, Matrix position, ComponentOccurrenceObject parent = null)
        {
            m_document = document;
            Name = name;
            Transformation = position;
            m_parent = parent;
        }

        public string Name { get; }
        public ObjectTypeEnum Type => ObjectTypeEnum.kComponentOccurrenceObject;
        public ComponentDefinition Definition => (m_document as PartDocument)?.ComponentDefinition ?? (ComponentDefinition)(m_document as AssemblyDocument)?.ComponentDefinition;
        public DocumentTypeEnum DefinitionDocumentType => m_document.DocumentType;
        public string ActiveModelState { get; set; } = "";
        public Matrix Transformation { get; }
        public bool Suppressed { get; private set; }
        public void Suppress(bool SkipDocumentSave = false) => Suppressed = true;
        public void Unsuppress() => Suppressed = false;
        public bool Visible { get; set; } = true;
        public bool Grounded { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Transparent { get; set; }
        public bool Excluded => false;
        public BOMStructureEnum BOMStructure { get; set; } = BOMStructureEnum.kDefaultBOMStructure;
        public Asset Appearance { get; set; }

        public bool OccurrencePropertySetsEnabled
        {
            get => m_propertySets != null;
            set => m_propertySets = value ? m_propertySets ?? PropertySetsObject.ForOccurrence() : null;
        }

        public PropertySets OccurrencePropertySets => m_propertySets;

        /// <summary>The occurrences inside a placed assembly, as seen from this one.</summary>
        public ComponentOccurrencesEnumerator SubOccurrences
        {
            get
            {
                var subs = new ComponentOccurrencesObject();
                if (m_document is AssemblyDocument assembly)
                {
                    foreach (ComponentOccurrenceObject occurrence in assembly.ComponentDefinition.Occurrences)
                    {
                        subs.Items.Add(new ComponentOccurrenceObject(occurrence.m_document, occurrence.Name, occurrence.Transformation, this));
                    }
                }
                return subs;
            }
        }

        /// <summary>From the top-level occurrence down to this one.</summary>
        public ComponentOccurrencesEnumerator OccurrencePath
        {
            get
            {
                var path = new ComponentOccurrencesObject();
                for (var occurrence = this; occurrence != null; occurrence = occurrence.m_parent)
                {
                    path.Items.Insert(0, occurrence);
                }
                return path;
            }
        }

        public string ActiveLevelOfDetailRepresentation => "";
        public string ActivePositionalRepresentation => "";
        public string ActivePositionalState => "";
        public string ActiveDesignViewRepresentation => "";
        public bool IsPatternElement => false;
        public bool Adaptive => false;
        public bool Reference => false;
        public bool Flexible => false;
        public bool IsAssociativelyImported => false;
        public bool IsiAssemblyMember => false;
        public bool IsiPartMember => false;
        public bool IsSubstituteOccurrence => false;
        public DocumentDescriptor ReferencedDocumentDescriptor => null;
        public FileDescriptor ReferencedFileDescriptor => null;

        public void CreateGeometryProxy(object Geometry, out object Result) =>
            throw new System.NotSupportedException("The host stand-in makes no geometry proxies.");
    }
}
