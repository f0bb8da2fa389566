// Stand-in for the CAD host's API: a button on a toolbar.
namespace Inventor
{
    public class CommandBarControlObject : CommandBarControl
    {
        private readonly CommandBarControlsObject m_owner;

        internal CommandBarControlObject(CommandBarControlsObject owner, ControlDefinition definition)
        {
            m_owner = owner;
            ControlDefinition = definition;
        }

        public ControlDefinition ControlDefinition { get; }

        public void Delete() => m_owner.Items.Remove(this);
    }
}
