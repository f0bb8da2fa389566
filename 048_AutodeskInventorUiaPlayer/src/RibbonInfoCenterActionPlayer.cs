namespace Autodesk.Inventor.UiaPlayer
{
    using Autodesk.Inventor.UiaModel;
    using Autodesk.UiaSupport;

    using UIAutomationClient;


    [UISource(AutomationObjectSource.RibbonInfoCenter)]
    class RibbonInfoCenterActionPlayer : UiaActionPlayer
    {
        public RibbonInfoCenterActionPlayer()
            : base("RibbonInfoCenter")
        {
        }

        protected override IUIAutomationElement _FindTarget(UserActionBase action)
        {
            // the root level Window/InfoCenter automation element is not set as "Foreground" and it is shadowed by other windows so we need to select it manually
            IUIAutomationElement infoCenter = UiaContext.FindInventor()?.FindByAutomationId("InfoCenter", TreeScope.TreeScope_Descendants);
            if (infoCenter == null)
            {
                return null;
            }

            return infoCenter.FindByAutomationId(action.AutomationId, TreeScope.TreeScope_Descendants);
        }

        /// <summary>
        /// Invoked with a real left click at the clickable point instead of the UIA Invoke pattern.
        /// </summary>
        protected override void _Play(UserActionInvoke action)
        {
            tagPOINT pt;
            Target.GetClickablePoint(out pt);
            UiaPlayer.InventorDispatcher.Invoke(
                () =>
                {
                    // the system uses DevEx.PopupMenu left mouse button down to Invoke tooltips associated with some buttons
                    InputHelper.SimulateMouseClick(pt.x, pt.y, System.Windows.Input.MouseButton.Left.ToWindowsInputMouseButton());
                });
        }
    }
}
