// Stand-in for the CAD host's API: the definition of a part or assembly document made here: a factory once it has more states than the primary, never a member; its work points and user coordinate systems.
namespace Inventor
{
    public partial class ComponentDefinitionObject : PartComponentDefinition, AssemblyComponentDefinition
    {
        private readonly ModelStatesObject m_modelStates;

        internal ComponentDefinitionObject(Document document, string primaryName)
        {
            FactoryDocument = document;
            m_modelStates = new ModelStatesObject(primaryName) { Document = document };
            ((ComponentOccurrencesObject)Occurrences).Owner = document as DocumentObject;
            ((ReferenceComponentsObject)ReferenceComponents).Owner = this;
        }

        public bool IsModelStateFactory => m_modelStates.Count > 1;
        /// <summary>
        /// IsModelStateMember is always false in this stub, whereas the host gives true for the
        /// definition of a model state member document.
        /// </summary>
        public bool IsModelStateMember => false;
        public ModelStates ModelStates => m_modelStates;
        public Document FactoryDocument { get; }
        /// <summary>
        /// Both iPart flags are always false here, unlike the host, which gives true for the
        /// definition of an iPart factory or member.
        /// </summary>
        public bool IsiPartFactory => false;
        public bool IsiPartMember => false;
        public bool IsiAssemblyMember => false;
        public iPartFactory iPartFactory => null;
        public bool IsiAssemblyFactory => false;
        public iAssemblyFactory iAssemblyFactory => null;
        public WorkPointsObject WorkPoints { get; } = new WorkPointsObject();
        public UserCoordinateSystemsObject UserCoordinateSystems { get; } = new UserCoordinateSystemsObject();
        public ComponentOccurrences Occurrences { get; } = new ComponentOccurrencesObject();
        public ReferenceComponents ReferenceComponents { get; } = new ReferenceComponentsObject();
        public ImportedComponents ImportedComponents { get; } = new ImportedComponentsObject();
        WorkPoints PartComponentDefinition.WorkPoints => WorkPoints;
        WorkPoints AssemblyComponentDefinition.WorkPoints => WorkPoints;
        UserCoordinateSystems PartComponentDefinition.UserCoordinateSystems => UserCoordinateSystems;
        UserCoordinateSystems AssemblyComponentDefinition.UserCoordinateSystems => UserCoordinateSystems;
        public object Document => FactoryDocument;
        // The stand-in models no features, patterns, constraints or joints.
        PartFeatures PartComponentDefinition.Features => EmptyCollection.Instance;
        Features AssemblyComponentDefinition.Features => EmptyCollection.Instance;
        public OccurrencePatterns OccurrencePatterns => EmptyCollection.Instance;
        public AssemblyJoints Joints => EmptyCollection.Instance;
        public ClientGraphicsCollection ClientGraphicsCollection { get; } = new ClientGraphicsCollectionObject();
    }
}
