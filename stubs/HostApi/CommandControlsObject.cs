// Stand-in for the CAD host's API: controls in memory, in order; a control added after or before a target goes there.
namespace Inventor
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class CommandControlsObject : CommandControls
    {
        internal readonly List<CommandControlObject> Controls = new List<CommandControlObject>();

        public int Count => Controls.Count;

        public CommandControl this[object Index] =>
            Index is int i ? Controls[i - 1]
            : Controls.FirstOrDefault(c => c.InternalName == (string)Index)
              ?? throw new ArgumentException("No control named " + Index);

        public IEnumerator GetEnumerator() => Controls.GetEnumerator();

        public CommandControl AddButton(ButtonDefinition ButtonDefinition, bool UseLargeIcon = false, bool ShowText = true,
            string TargetControlInternalName = "", bool InsertBeforeTargetControl = false)
        {
            var control = new CommandControlObject(ButtonDefinition, this) { UseLargeIcon = UseLargeIcon, ShowText = ShowText };
            int target = Controls.FindIndex(c => c.InternalName == TargetControlInternalName);
            Controls.Insert(target < 0 ? Controls.Count : InsertBeforeTargetControl ? target : target + 1, control);
            return control;
        }

        /// <summary>The panel whose controls (or slide-out controls) these are.</summary>
        public RibbonPanel Parent { get; internal set; }

        /// <summary>A split button that shows the last used of the given button definitions, the first one to begin with.</summary>
        public CommandControl AddSplitButtonMRU(ObjectCollection ButtonDefinitions, bool UseLargeIcon = false, bool ShowText = true,
            string TargetControlInternalName = "", bool InsertBeforeTargetControl = false)
        {
            var definitions = ButtonDefinitions.Cast<ButtonDefinition>().ToList();
            var control = (CommandControlObject)AddButton(definitions[0], UseLargeIcon, ShowText, TargetControlInternalName, InsertBeforeTargetControl);
            control.ControlType = CommandControlTypesEnum.kSplitButtonMRUCommandControl;
            foreach (ButtonDefinition definition in definitions)
                control.ChildControls.AddButton(definition);
            return control;
        }
    }
}
