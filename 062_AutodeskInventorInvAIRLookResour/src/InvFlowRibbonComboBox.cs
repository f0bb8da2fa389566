// The host's combo box on the ribbon: its items come from the host, the current one is selected by index.
using System.Linq;
using Autodesk.Ribbon.FlowRibbon;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class InvFlowRibbonComboBox : FlowRibbonCombo
    {
        public string UID { get; set; }

        public string Label { get; set; }

        public bool ShowLabel { get; set; }

        public double DropDownWidth { get; set; }

        /// <summary>The width the flow gives the combo; -1 when it has none of its own.</summary>
        public int FlowWidth { get; set; } = -1;

        /// <summary>The host is filling the combo: selection changes are not reported.</summary>
        public bool IsUpdating { get; set; }

        /// <summary>Selects the item at that index; -1 clears the selection.</summary>
        public void SetCurSel(int index)
        {
            Current = index >= 0 && index < Items.Count ? Items[index] : null;
        }

        /// <summary>The user picks the item of that text: it becomes the current one, and the host is told (not while it fills
        /// the combo).</summary>
        public void OnSelectionChanged(string name)
        {
            int index = Items.ToList().FindIndex(item => item.Text == name);
            SetCurSel(index);
            if (!IsUpdating)
            {
                InvFlowRibbonUtil.MessageDispatcher?.RibbonComboSelectionChanged(UID, Items.Select(item => item.Text).ToArray(), Items.Count, index, this);
            }
        }

        /// <summary>Shows the label in place of a selection.</summary>
        public void ShowLabelItem()
        {
            Current = null;
            Text = Label;
        }

        /// <summary>Asks the host for the items when the combo's content is out of date.</summary>
        public void DoIdleUpdateContent()
        {
            InvFlowRibbonUtil.MessageDispatcher?.InitializeRibbonCombo(this);
        }
    }
}
