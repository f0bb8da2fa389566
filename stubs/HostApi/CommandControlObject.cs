// Stand-in for the CAD host's API: a control that shows a control definition.
namespace Inventor
{
    /// <summary>
    /// Control held in memory: Delete drops it from its owner's list, and its names come from its
    /// definition.
    /// </summary>
    public class CommandControlObject : CommandControl
    {
        private readonly CommandControlsObject m_owner;

        internal CommandControlObject(ControlDefinition definition, CommandControlsObject owner)
        {
            ControlDefinition = definition;
            m_owner = owner;
        }

        public string InternalName => ControlDefinition.InternalName;
        public ControlDefinition ControlDefinition { get; }
        public string KeyTip { get; set; } = "";
        public bool UseLargeIcon { get; internal set; }
        public bool ShowText { get; internal set; }
        public CommandControls ChildControls { get; } = new CommandControlsObject();

        public void Delete() => m_owner.Controls.Remove(this);
        public CommandControlTypesEnum ControlType { get; internal set; } = CommandControlTypesEnum.kButtonControl;
        public string DisplayName => ControlDefinition?.DisplayName ?? "";
        public bool Visible { get; set; } = true;
    }
}
