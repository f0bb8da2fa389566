// Stand-in for the CAD host's API: the controls of a toolbar; a button goes before the control at the one-based index
// given (0 or 1: first), else last.
namespace Inventor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class CommandBarControlsObject : CommandBarControls
    {
        internal readonly List<CommandBarControl> Items = new List<CommandBarControl>();

        public int Count => Items.Count;

        public CommandBarControl this[object Index] =>
            Index is int i ? Items[i - 1] : Items.First(c => c.ControlDefinition.InternalName == (string)Index);

        public CommandBarControl AddButton(ButtonDefinition ButtonDefinition, object Before = null)
        {
            var control = new CommandBarControlObject(this, ButtonDefinition);
            Items.Insert(Before is int index ? System.Math.Min(System.Math.Max(index - 1, 0), Items.Count) : Items.Count, control);
            return control;
        }

        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }
}
