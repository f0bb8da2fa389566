// Stand-in for the CAD host's API: the controls of a toolbar, one-based; a button goes before the control of the
// one-based index Before (0 or none: at the end).
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;

    public class CommandBarControlsObject : CommandBarControls
    {
        internal readonly List<CommandBarControl> Items = new List<CommandBarControl>();

        public int Count => Items.Count;

        public CommandBarControl this[object Index] => Items[(int)Index - 1];

        public CommandBarControl AddButton(ButtonDefinition ButtonDefinition, object Before = null)
        {
            var control = new CommandBarControlObject(this, ButtonDefinition);
            int before = System.Convert.ToInt32(Before ?? 0);
            Items.Insert(before > 0 && before <= Items.Count ? before - 1 : Items.Count, control);
            return control;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();

        /// <summary>A control that opens another command bar (a submenu).</summary>
        public CommandBarControl AddPopup(CommandBar CommandBar, object Before = null)
        {
            var control = new CommandBarControlObject(this, null) { Popup = CommandBar };
            int before = System.Convert.ToInt32(Before ?? 0);
            Items.Insert(before > 0 && before <= Items.Count ? before - 1 : Items.Count, control);
            return control;
        }
    }
}
