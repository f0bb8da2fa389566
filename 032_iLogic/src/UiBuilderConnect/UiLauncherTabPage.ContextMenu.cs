using System.Windows.Forms;

namespace iLogic.UiBuilderConnect
{
    internal partial class UiLauncherTabPage
    {
        /// <summary>The launcher's buttons stop showing its context menu (before they are cleared away).</summary>
        private static void LayoutClearContextMenu(Control layoutControl)
        {
            if (layoutControl == null)
            {
                return;
            }

            foreach (Control control in layoutControl.Controls)
            {
                LayoutClearContextMenu(control);
                control.ContextMenuStrip = null;
            }
        }
    }
}
