namespace Autodesk.UIModel
{
    using Autodesk.UiaSupport;

    /// <summary>
    /// The wrapper class for Menu Item to wrap the helper css
    /// </summary>
    public class UIMMenuItem : System.Windows.Controls.MenuItem
    {
        /// <summary>
        /// While recording, an invoke event is raised and synced before base.OnClick. This places
        /// the recorded event ahead of the command's effects. Only submenu and checkable items get
        /// it.
        /// </summary>
        protected async override void OnClick()
        {
            if (UIASupport.IsUIARecordingEnabled)
            {
                // Raise the UIA invoke event for submenu items and for checkable menu items
                var uimItem = DataContext as UIMContextMenuItem;
                if (uimItem != null)
                {
                    if ((uimItem.Parent is UIMContextMenuItem) || (uimItem.IsCheckable == true))
                    {
                        UIASupport.RaiseUIAInvokeEvent(this);
                        await UIASupport.SyncRecordingEvent();
                    }
                }
            }

            base.OnClick();
        }
    }
}
