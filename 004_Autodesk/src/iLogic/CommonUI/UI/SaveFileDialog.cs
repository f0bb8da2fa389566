/*
 * Wraps the Inventor FileDialog held in m_fileDialog behind a save-dialog API shaped like
 * WinForms. The file name, filter, filter index, initial directory and title properties pass
 * straight through to it, and ShowDialog maps the outcome of ShowSave to a DialogResult. Adding
 * and removing OptionsClicked handlers switches the dialog's Options button on and off, and
 * FileDialogEvents_OnOptions forwards an Options press to those handlers through OnOptionsClicked.
 * Dispose raises Disposed and then clears both dialog references, so no member that reaches
 * m_fileDialog may be called afterwards.
 */
using System;
using Inventor;

namespace Autodesk.iLogic.CommonUI.UI
{
	/// <summary>
	/// CLASS: SaveFileDialog
	/// 
	/// DESCRIPTION: Handles saving a file.
	///	</summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1407:AvoidDllReferencesForSimpleTypes", MessageId = "Inventor.ControlCategoriesFilterEnum.kLocalCategories")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1407:AvoidDllReferencesForSimpleTypes", MessageId = "Inventor.ControlCategoriesFilterEnum.kRemoteCategories")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Interoperability", "CA1407:AvoidDllReferencesForSimpleTypes", MessageId = "Inventor.HandlingCodeEnum.kEventCanceled")]
    public partial class SaveFileDialog : IDisposable
    {
        #region Construction/Destruction


        #endregion

        #region Members

        #region Members/Dialog



		#endregion

        #region Protected Constructors

        /// <summary>
        /// Runs the constructor that takes only the application first, so m_fileDialog must exist
        /// by the time the flag is applied here. Adding or removing OptionsClicked handlers later
        /// overrides this flag.
        /// </summary>
        [CLSCompliant(false)]
        protected SaveFileDialog(Application application, bool optionsEnabled) : this(application)
        {
            m_fileDialog.OptionsEnabled = optionsEnabled;
        }

        #endregion
        #region Members/Forms
        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// These properties keep no copy of their own: every get and set goes to m_fileDialog, so
        /// values live only as long as that object does.
        /// </summary>
        public string FileName
        {
            get { return m_fileDialog.FileName; }
            set { m_fileDialog.FileName = value; }
        }

        public string Filter
        {
            get { return m_fileDialog.Filter; }
            set { m_fileDialog.Filter = value; }
        }

        public int FilterIndex
        {
            get { return m_fileDialog.FilterIndex; }
            set { m_fileDialog.FilterIndex = value; }
        }

        public string InitialDirectory
        {
            get { return m_fileDialog.InitialDirectory; }
            set { m_fileDialog.InitialDirectory = value; }
        }

        public string Title
        {
            // Title is exposed under the WinForms name but stored in the Inventor dialog's
            // DialogTitle.
            get { return m_fileDialog.DialogTitle; }
            set { m_fileDialog.DialogTitle = value; }
        }

        /// <summary>
        /// Show default UI & handling for save file 
        /// </summary>
        public System.Windows.Forms.DialogResult ShowDialog()
        {
            // A normal return from ShowSave counts as OK. Every COMException counts as Cancel,
            // because the exception is not inspected, so other COM failures also come back as
            // Cancel.
            try
            {
                // Show default UI for save file
                m_fileDialog.ShowSave();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                // Not an error, user cancelled or similar
                return System.Windows.Forms.DialogResult.Cancel;
            }

            // Save successfully
            return System.Windows.Forms.DialogResult.OK;
        }
        #endregion

        #region Events
        /// <summary>
        /// Custom accessors tie the Options button to the handler list. Adding any handler enables
        /// the button, even if it is already enabled.
        /// </summary>
        public event EventHandler OptionsClicked
        {
            add
            {
                m_optionsClickedHandler += value;
                m_fileDialog.OptionsEnabled = true;
            }
            remove
            {
                m_optionsClickedHandler -= value;
                // Removing the last handler leaves the delegate null. The invocation-list check
                // also covers a non-null list that has no targets, and either case disables the
                // button.
                if (m_optionsClickedHandler == null || m_optionsClickedHandler.GetInvocationList().Length == 0)
                {
                    m_fileDialog.OptionsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Raise the OptionsClicked event.
        /// </summary>
        /// <param name="e">An EventArgs that contains no event data.</param>
        protected virtual void OnOptionsClicked(EventArgs e)
        {
            // With no handlers attached, nothing is raised and no exception occurs.
            m_optionsClickedHandler?.Invoke(this, e);
        }
        #endregion

        #region Event Method Overrides

        /// <summary>
        /// Process the Options event of the file dialog
        /// </summary>
        private void FileDialogEvents_OnOptions(NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // Call event for user
            OnOptionsClicked(EventArgs.Empty);

            // Don't show the default UI
            HandlingCode = HandlingCodeEnum.kEventCanceled;
        }
        #endregion

        #region "IDisposable Support"
        #region Nested Types

        #endregion

        #region Constants

        #endregion

        #region Members

        /// <summary>
        /// Only Dispose clears these references; after that, every pass-through member dereferences
        /// null.
        /// </summary>
        private FileDialog m_fileDialog;
        private FileDialogEvents m_fileDialogEvents;

        /// <summary>
        /// Backing delegate for OptionsClicked. Its null or non-null state drives OptionsEnabled.
        /// </summary>
        private EventHandler m_optionsClickedHandler;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Raised when disposed.
        /// </summary>
        public event EventHandler Disposed;
        #endregion

        /// <summary>
        /// Disposed handlers run before the fields are cleared, so they can still reach the dialog.
        /// Copying the handler to a local before the null check guards against it changing in
        /// between. When disposing is false, nothing is done.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                EventHandler disposedHandler = Disposed;
                if (disposedHandler != null)
                    disposedHandler(this, EventArgs.Empty);
                m_fileDialogEvents = null;
                m_fileDialog = null;
            }
        }

        /// <summary>
        /// Suppressing finalization follows the standard pattern once managed cleanup has run.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
