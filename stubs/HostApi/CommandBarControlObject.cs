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
        public bool GroupBegins { get; set; }
        public string InternalName => ControlDefinition?.InternalName ?? Popup?.InternalName;
        /// <summary>The command bar that a popup control opens.</summary>
        public CommandBar Popup { get; internal set; }
    }
}
