// Stand-in for the CAD host's API: a definition's document and kind, origin work planes, constraints and
// representations, and its model states, occurrences and constraints in the document's XML. Nothing is edited in
// place and there are no iAssemblies.
namespace Inventor
{
    using System.Linq;
    using System.Xml.Linq;

    public partial class ComponentDefinitionObject
    {
        private WorkPlanesObject m_workPlanes;
        private AssemblyConstraintsObject m_constraints;
        private RepresentationsManagerObject m_representations;

        public ObjectTypeEnum Type => FactoryDocument.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject
            ? ObjectTypeEnum.kAssemblyComponentDefinitionObject : ObjectTypeEnum.kPartComponentDefinitionObject;

        public WorkPlanes WorkPlanes => m_workPlanes ?? (m_workPlanes = new WorkPlanesObject(this));
        public ComponentOccurrence ActiveOccurrence => null;
        public AssemblyConstraintsObject Constraints => m_constraints ?? (m_constraints = new AssemblyConstraintsObject(this));
        AssemblyConstraints AssemblyComponentDefinition.Constraints => Constraints;
        public RepresentationsManager RepresentationsManager => m_representations ?? (m_representations = new RepresentationsManagerObject(this));

        internal ComponentOccurrencesObject OccurrencesObject => (ComponentOccurrencesObject)Occurrences;

        internal void WriteTo(XElement root)
        {
            root.Add(m_modelStates.ToXml(), OccurrencesObject.Items.Select(o => ((ComponentOccurrenceObject)o).ToXml()), Constraints.ToXml());
        }

        internal void ReadFrom(XElement root)
        {
            m_modelStates.ReadFrom(root.Elements("ModelState"));
            OccurrencesObject.ReadFrom(root.Elements("Occurrence"));
            Constraints.ReadFrom(root.Elements("Constraint"));
        }
    }
}
