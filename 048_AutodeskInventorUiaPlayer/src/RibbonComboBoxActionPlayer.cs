/*
 * Replays a click selection in a ribbon combo box by calling OnSelectionChanged, with the selected
 * item's name, on combo boxes matched by parent id and parent name.
 */
namespace Autodesk.Inventor.UiaPlayer
{
    using System.Collections.ObjectModel;

    using Autodesk.Inventor.InvAIRLookContent;
    using Autodesk.Inventor.InvAIRLookResources;
    using Autodesk.Inventor.UiaModel;
    using Autodesk.Windows;

    [UISource(AutomationObjectSource.RibbonComboBox)]
    class RibbonComboBoxActionPlayer : ActionPlayerBase
    {
        public RibbonComboBoxActionPlayer()
            : base("RibbonComboBox")
        {
        }

        /// <summary>
        /// Toggle actions get a Skip status, but the return value still depends only on whether the
        /// parent id, parent name and name are all non-empty.
        /// </summary>
        protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
        {
            if (action is UserActionToggle)
                ctx.Status = ActionStatus.Skip;

            return !(string.IsNullOrEmpty(action.ParentAutomationId) || string.IsNullOrEmpty(action.ParentName) || string.IsNullOrEmpty(action.Name));
        }

        protected override void _Play(UserActionSelection action)
        {
            if (action.SelectionType != SelectionType.Click)
                return;

            // Quick access toolbar combos are tried first, and only the first visible match is
            // updated. If none matches, every ribbon item with that id and parent name is updated,
            // visible or not.
            Collection<RibbonItem> riQatCombos = new Collection<RibbonItem>();
            QATUtil.FindAllQATComboByID(action.ParentAutomationId, ref riQatCombos);
            foreach (RibbonItem ri in riQatCombos)
            {
                if (ri.IsVisible && ri.AutomationName == action.ParentName)
                {
                    (ri as InvFlowRibbonComboBox).OnSelectionChanged(action.Name);
                    return;
                }
            }

            foreach (RibbonItem ri in InvFlowRibbonControl.FindAllRibbonItemsByID(action.ParentAutomationId, true))
            {
                if (ri.AutomationName == action.ParentName)
                {
                    (ri as InvFlowRibbonComboBox).OnSelectionChanged(action.Name);
                }
            }
        }
    }
}
