// Stand-in for the CAD host's API: the definition of a part or assembly document made here: a factory once it has more states than the primary, never a member.
namespace Inventor
{
    public class ComponentDefinitionObject : PartComponentDefinition, AssemblyComponentDefinition
    {
        private readonly ModelStatesObject m_modelStates;

        internal ComponentDefinitionObject(Document document, string primaryName)
        {
            FactoryDocument = document;
            m_modelStates = new ModelStatesObject(primaryName);
        }

        public bool IsModelStateFactory => m_modelStates.Count > 1;
        public bool IsModelStateMember => false;
        public ModelStates ModelStates => m_modelStates;
        public Document FactoryDocument { get; }
    }
}
