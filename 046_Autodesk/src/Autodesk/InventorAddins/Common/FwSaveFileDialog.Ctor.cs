namespace Autodesk.InventorAddins.Common
{
    public partial class FwSaveFileDialog
    {
        /// <summary>Creates the host's file dialog and listens to its Options button.</summary>
        public FwSaveFileDialog()
        {
            FwGlobalUtils.InventorApplication.CreateFileDialog(out m_fileDialog);
            m_fileDialogEvents = m_fileDialog.FileDialogEvents;
            m_fileDialogEvents.OnOptions += FileDialogEvents_OnOptions;
        }
    }
}
