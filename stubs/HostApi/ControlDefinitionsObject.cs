// Stand-in for the CAD host's API: the control definitions, found by one-based index or internal name. The host's own
// commands that add-ins look up (Parameters, Place Component, Projects) are found by name too, but are not listed with
// the add-ins' definitions; running one does nothing here but raise its events.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class ControlDefinitionsObject : ControlDefinitions
    {
        internal readonly List<ControlDefinition> Definitions = new List<ControlDefinition>();

        public int Count => Definitions.Count;

        private static readonly Dictionary<string, string> HostCommandNames = new Dictionary<string, string>
        {
            { "AppParametersCmd", "Parameters" },
            { "AssemblyPlaceComponentCmd", "Place Component" },
            { "AppProjectsCmd", "Projects" },
        };

        private readonly Dictionary<string, ButtonDefinitionObject> m_hostCommands = new Dictionary<string, ButtonDefinitionObject>();

        public ControlDefinition this[object Index] =>
            Index is int i ? Definitions[i - 1]
            : Definitions.FirstOrDefault(d => d.InternalName == (string)Index)
              ?? HostCommand((string)Index)
              ?? throw new ArgumentException("No control definition named " + Index);

        /// <summary>The host's own command of that name (made when first asked), or null.</summary>
        private ButtonDefinitionObject HostCommand(string name)
        {
            if (!m_hostCommands.TryGetValue(name, out ButtonDefinitionObject command) && HostCommandNames.TryGetValue(name, out string displayName))
            {
                m_hostCommands[name] = command = new ButtonDefinitionObject(displayName, name) { Classification = CommandTypesEnum.kQueryOnlyCmdType };
            }
            return command;
        }

        public IEnumerator GetEnumerator() => Definitions.GetEnumerator();

        /// <summary>A second definition under an internal name that exists is refused, as the host does.</summary>
        public ButtonDefinition AddButtonDefinition(string DisplayName, string InternalName, CommandTypesEnum Classification,
            object ClientId = null, string DescriptionText = "", string ToolTipText = "",
            object StandardIcon = null, object LargeIcon = null,
            ButtonDisplayEnum ButtonDisplay = ButtonDisplayEnum.kDisplayTextInLearningMode)
        {
            if (Definitions.Any(d => d.InternalName == InternalName))
            {
                throw new ArgumentException("A control definition named " + InternalName + " exists");
            }
            var button = new ButtonDefinitionObject(DisplayName, InternalName)
            {
                Classification = Classification,
                ClientId = ClientId,
                DescriptionText = DescriptionText,
                ToolTipText = ToolTipText,
                StandardIcon = StandardIcon,
                LargeIcon = LargeIcon,
                ButtonDisplay = ButtonDisplay,
                Owner = this,
            };
            Definitions.Add(button);
            return button;
        }
    }
}
