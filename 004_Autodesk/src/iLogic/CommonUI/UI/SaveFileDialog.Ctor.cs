using System;
using Inventor;

namespace Autodesk.iLogic.CommonUI.UI
{
    public partial class SaveFileDialog
    {
        /// <summary>
        /// Creates the host's file dialog and listens to its Options button.
        /// </summary>
        [CLSCompliant(false)]
        public SaveFileDialog(Application application)
        {
            application.CreateFileDialog(out m_fileDialog);
            m_fileDialogEvents = m_fileDialog.FileDialogEvents;
            m_fileDialogEvents.OnOptions += FileDialogEvents_OnOptions;
        }
    }
}
