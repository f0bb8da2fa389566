// Stand-in for the CAD host's API: a component placed in an assembly made here: its name ("<file>:<n>"), the file it
// places (the document is opened when its definition is asked for) and its bodies, grounding, transform (a value: no
// solver moves it), model state; its constraints, sub-occurrences and path; replacing its file. Degrees of freedom come from grounding
// only: none when grounded, else three translations along the axes and three rotations about them.
namespace Inventor
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public partial class ComponentOccurrenceObject : ComponentOccurrence
    {
        internal ComponentOccurrenceObject(ComponentOccurrencesObject owner, string file, string name, Matrix position, ComponentOccurrenceObject parent = null)
        {
            Owner = owner;
            File = file;
            Name = name;
            Transformation = position;
            ParentOccurrence = parent;
        }

        internal ComponentOccurrencesObject Owner { get; }
        internal string File { get; private set; }

        public string Name { get; set; }
        public virtual ObjectTypeEnum Type => ObjectTypeEnum.kComponentOccurrenceObject;
        public Matrix Transformation { get; set; }
        public bool Grounded { get; set; }
        public bool Suppressed { get; private set; }
        public string ActiveModelState { get; set; } = LanguageToolsObject.PrimaryModelStateName;
        public bool ShowDegreesOfFreedom { get; set; }
        public ComponentOccurrence ParentOccurrence { get; }

        internal Document ReferencedDocument => Owner.Document.Referenced(File);
        public ComponentDefinition Definition => ((ModelDocumentObject)ReferencedDocument).ComponentDefinition;
        public DocumentTypeEnum DefinitionDocumentType => ReferencedDocument.DocumentType;
        public DocumentDescriptor ReferencedDocumentDescriptor => new DocumentDescriptorObject(this);

        public bool Adaptive => false;
        public bool Flexible => false;
        public bool IsAssociativelyImported => false;
        public bool IsMirrorPatternMirroredOccurrence => false;
        public bool IsSubstituteOccurrence => false;
        public bool IsiAssemblyMember => false;

        public AssemblyConstraintsEnumerator Constraints => Owner.Definition.Constraints.Involving(this);

        /// <summary>The occurrences of a placed assembly, as seen from this one.</summary>
        public ComponentOccurrencesEnumerator SubOccurrences
        {
            get
            {
                var subs = new ComponentOccurrencesObject();
                if (ReferencedDocument is AssemblyDocumentObject assembly)
                {
                    subs.Items.AddRange(assembly.ComponentDefinition.OccurrencesObject.Items.Select(o => new ComponentOccurrenceProxyObject((ComponentOccurrenceObject)o, this)));
                }
                return subs;
            }
        }

        /// <summary>From the top-level occurrence down to this one.</summary>
        public ComponentOccurrencesEnumerator OccurrencePath
        {
            get
            {
                var path = new List<ComponentOccurrence>();
                for (ComponentOccurrence occurrence = this; occurrence != null; occurrence = occurrence.ParentOccurrence)
                {
                    path.Insert(0, occurrence);
                }
                return new ComponentOccurrencesEnumeratorObject(path.ToArray());
            }
        }

        public SurfaceBodies SurfaceBodies => (ReferencedDocument as PartDocument)?.ComponentDefinition.SurfaceBodies ?? new SurfaceBodiesObject();

        /// <summary>The key that finds the occurrence again: its name's bytes.</summary>
        public void GetReferenceKey(ref byte[] ReferenceKey, int KeyContext) => ReferenceKey = System.Text.Encoding.UTF8.GetBytes(Name);

        public void SetTransformWithoutConstraints(Matrix Matrix) => Transformation = Matrix;

        public void GetDegreesOfFreedom(out int TranslationDegreesCount, out ObjectsEnumerator TranslationDegreesVectors,
            out int RotationDegreesCount, out ObjectsEnumerator RotationDegreesVectors, out Point DOFCenter)
        {
            var axes = Grounded ? new object[0] : new object[] { new VectorObject(1, 0, 0), new VectorObject(0, 1, 0), new VectorObject(0, 0, 1) };
            TranslationDegreesCount = RotationDegreesCount = axes.Length;
            TranslationDegreesVectors = new ObjectsEnumeratorObject(axes);
            RotationDegreesVectors = new ObjectsEnumeratorObject(axes);
            DOFCenter = new PointObject(Transformation.get_Cell(1, 4), Transformation.get_Cell(2, 4), Transformation.get_Cell(3, 4));
        }

        public void CreateGeometryProxy(object Geometry, out object Result)
        {
            Result = new WorkPlaneProxyObject((WorkPlane)Geometry, this);
        }

        public void Delete()
        {
            Owner.Definition.Constraints.Remove(this);
            Owner.Items.Remove(this);
            Owner.Document.RemoveReference(File);
        }

        /// <summary>
        /// Places another file instead (in every occurrence of the same file with ReplaceAll); an occurrence named
        /// after its file is named after the new one.
        /// </summary>
        public void Replace2(string FileName, bool ReplaceAll, bool SaveDocument, bool KeepAdaptivity)
        {
            string oldFile = File;
            foreach (ComponentOccurrenceObject occurrence in ReplaceAll ? Owner.Items.Cast<ComponentOccurrenceObject>().Where(o => o.File == oldFile).ToList() : new List<ComponentOccurrenceObject> { this })
            {
                occurrence.File = Path.GetFullPath(FileName);
                Owner.Document.RemoveReference(oldFile);
                Owner.Document.AddReference(occurrence.File);
                if (occurrence.Name.StartsWith(Path.GetFileNameWithoutExtension(oldFile) + ":", StringComparison.Ordinal))
                {
                    occurrence.Name = Owner.NextName(occurrence.File);
                }
            }
        }

        internal XElement ToXml() => new XElement("Occurrence", new XAttribute("name", Name), new XAttribute("file", Owner.Document.CopyName(File)),
            new XAttribute("grounded", Grounded), new XAttribute("modelState", ActiveModelState),
            new XAttribute("transform", string.Join(" ", Enumerable.Range(0, 16).Select(k => System.Xml.XmlConvert.ToString(Transformation.get_Cell(k / 4 + 1, k % 4 + 1))))));

        internal static ComponentOccurrenceObject FromXml(ComponentOccurrencesObject owner, XElement element) =>
            new ComponentOccurrenceObject(owner, (string)element.Attribute("file"), (string)element.Attribute("name"),
                new MatrixObject(((string)element.Attribute("transform")).Split(' ').Select(System.Xml.XmlConvert.ToDouble).ToArray()))
            {
                Grounded = (bool)element.Attribute("grounded"),
                ActiveModelState = (string)element.Attribute("modelState"),
            };
    }
}
