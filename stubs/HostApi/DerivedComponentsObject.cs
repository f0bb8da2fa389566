// Stand-in for the CAD host's API: what a part derives from other parts and assemblies: the definition names the
// source document, adding it makes the source a reference of the part (no geometry comes over).
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class DerivedComponentsObject : DerivedPartComponents, DerivedAssemblyComponents
    {
        private readonly DocumentObject m_part;
        private readonly List<DerivedComponentObject> m_components = new List<DerivedComponentObject>();

        internal DerivedComponentsObject(DocumentObject part)
        {
            m_part = part;
        }

        public DerivedPartUniformScaleDef CreateUniformScaleDef(string FullDocumentName) => new DerivedComponentObject(FullDocumentName);
        public DerivedAssemblyDefinition CreateDefinition(string FullDocumentName) => new DerivedComponentObject(FullDocumentName);

        public DerivedPartComponent Add(DerivedPartDefinition DerivedPartDefinition) => Add((DerivedComponentObject)DerivedPartDefinition);
        public DerivedAssemblyComponent Add(DerivedAssemblyDefinition DerivedAssemblyDefinition) => Add((DerivedComponentObject)DerivedAssemblyDefinition);

        private DerivedComponentObject Add(DerivedComponentObject component)
        {
            m_part.AddReference(component.FullDocumentName);
            m_components.Add(component);
            return component;
        }

        public IEnumerator GetEnumerator() => m_components.GetEnumerator();
    }
}
