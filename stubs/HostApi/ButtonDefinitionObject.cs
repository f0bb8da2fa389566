// Stand-in for the CAD host's API: a button command; Execute does what a click in the host does.
namespace Inventor
{
    public partial class ButtonDefinitionObject : ButtonDefinition
    {
        internal ButtonDefinitionObject(string displayName, string internalName)
        {
            DisplayName = displayName;
            InternalName = internalName;
        }

        public string InternalName { get; }
        public string DisplayName { get; }
        public CommandTypesEnum Classification { get; internal set; }
        public object ClientId { get; internal set; }
        public string DescriptionText { get; internal set; }
        public string ToolTipText { get; internal set; }
        public ButtonDisplayEnum ButtonDisplay { get; internal set; }
        public bool Enabled { get; set; } = true;
        public bool Pressed { get; set; }
        public object StandardIcon { get; set; }
        public object LargeIcon { get; set; }
        public ProgressiveToolTip ProgressiveToolTip { get; } = new ProgressiveToolTipObject();
        public string IntroducedInVersion { get; set; } = "";
        public string LastUpdatedVersion { get; set; } = "";
        internal ControlDefinitionsObject Owner { get; set; }

        public void Execute() => Execute(new NameValueMapObject());

        public void Delete() => Owner?.Definitions.Remove(this);

        public event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;
        public event ButtonDefinitionSink_OnHelpEventHandler OnHelp;

        public void Execute(NameValueMap context) => OnExecute?.Invoke(context);

        /// <summary>F1 on the button: the add-in's handler, if any, says whether it handled it.</summary>
        public HandlingCodeEnum Help(NameValueMap context)
        {
            HandlingCodeEnum handlingCode = HandlingCodeEnum.kEventNotHandled;
            OnHelp?.Invoke(context, out handlingCode);
            return handlingCode;
        }
        public ControlDefinitionEvents ControlDefinitionEvents { get; } = new ControlDefinitionEventsObject();
    }
}
