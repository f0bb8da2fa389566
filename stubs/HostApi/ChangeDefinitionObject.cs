// Stand-in for the CAD host's API: a change that an add-in makes to documents; its processors run it.
namespace Inventor
{
    public class ChangeDefinitionObject : ChangeDefinition
    {
        private readonly ChangeDefinitionsObject m_owner;

        internal ChangeDefinitionObject(ChangeDefinitionsObject owner, string internalName, string displayName)
        {
            m_owner = owner;
            InternalName = internalName;
            DisplayName = displayName;
        }

        public string InternalName { get; }
        public string DisplayName { get; }

        public ChangeProcessor CreateChangeProcessor() => new ChangeProcessorObject(this);

        public void Delete() => m_owner.Definitions.Remove(InternalName);
    }
}
