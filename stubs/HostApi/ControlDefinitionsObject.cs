// Stand-in for the CAD host's API: the control definitions, found by one-based index or internal name.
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

        public ControlDefinition this[object Index] =>
            Index is int i ? Definitions[i - 1]
            : Definitions.FirstOrDefault(d => d.InternalName == (string)Index)
              ?? throw new ArgumentException("No control definition named " + Index);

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
