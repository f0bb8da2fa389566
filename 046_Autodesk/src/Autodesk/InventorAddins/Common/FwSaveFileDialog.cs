using System;
using System.Windows.Forms;
using Inventor;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// Custom save file dialog supporting extended Inventor options.
    /// </summary>
    public partial class FwSaveFileDialog : IDisposable
    {
        /// <summary>
        /// Constructs a FwSaveFileDialog setting whether the Options button is enabled.
        /// </summary>
        /// <param name="optionsEnabled"></param>
        protected FwSaveFileDialog(bool optionsEnabled)
            : this()
        {
            // This runs after this(), so m_fileDialog already exists. Any later OptionsClicked
            // subscribe or unsubscribe overrides this flag.
            m_fileDialog.OptionsEnabled = optionsEnabled;
        }

        /// <summary>
        /// Retrieves and sets the selected file name.
        /// </summary>
        public string FileName
        {
            get
            {
                return m_fileDialog.FileName;
            }

            set
            {
                m_fileDialog.FileName = value;
            }
        }

        /// <summary>
        /// Retrieves and sets the filename filter string, which determines the choices that appear 
        /// directly under the file name text box. Individual filter elements are separated with a 
        /// vertical pipe symbol “ | .” The filter strings appear in the Type drop-down in the order they were added.
        /// </summary>
        public string Filter
        {
            get
            {
                return m_fileDialog.Filter;
            }

            set
            {
                m_fileDialog.Filter = value;
            }
        }

        /// <summary>
        /// Retrieves and sets the index of the currently selected filter.
        /// </summary>
        public int FilterIndex
        {
            get
            {
                return m_fileDialog.FilterIndex;
            }

            set
            {
                m_fileDialog.FilterIndex = value;
            }
        }

        /// <summary>
        /// Retrieves and sets the initial directory displayed by the file dialog when using ShowSave.
        /// </summary>
        public string InitialDirectory
        {
            get
            {
                return m_fileDialog.InitialDirectory;
            }

            set
            {
                m_fileDialog.InitialDirectory = value;
            }
        }

        /// <summary>
        /// Retrieves and sets the title of a file dialog box.
        /// </summary>
        public string Title
        {
            get
            {
                return m_fileDialog.DialogTitle;
            }

            set
            {
                m_fileDialog.DialogTitle = value;
            }
        }

        /// <summary>
        /// Displays the save file dialog.
        /// </summary>
        /// <returns>OK if a file was chosen; Cancel if the user cancelled.</returns>
        public System.Windows.Forms.DialogResult ShowDialog()
        {
            try
            {
                // Cancelling ShowSave raises a COMException. The catch below treats every
                // COMException as Cancel.
                m_fileDialog.ShowSave();
            }
            catch (System.Runtime.InteropServices.COMException)
            { //user cancelled
                return System.Windows.Forms.DialogResult.Cancel;
            }

            // Reaching this line means ShowSave returned without throwing.
            return System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Occurs when the user clicks the Options button displayed in the file dialog box.
        /// </summary>
        public event EventHandler OptionsClicked
        {
            add
            {
                m_optionsClickedHandler += value;
                // Adding any handler turns the Options button on, even if the constructor passed
                // false.
                m_fileDialog.OptionsEnabled = true;
            }

            remove
            {
                m_optionsClickedHandler -= value;

                // Delegate removal leaves null once the last handler is gone, so the button turns
                // off only when nobody is listening.
                if (m_optionsClickedHandler == null)
                {
                    m_fileDialog.OptionsEnabled = false;
                }
            }
        }

        /// <summary>
        /// The handlers subscribed to the OptionsClicked event.
        /// </summary>
        private EventHandler m_optionsClickedHandler = null;

        /// <summary>
        /// Raises the OptionsClicked event
        /// </summary>
        /// <param name="e">An System.EventArgs that contains the event data.</param>
        protected virtual void OnOptionsClicked(EventArgs e)
        {
            // The local copy keeps the null check and the call on the same delegate if handlers
            // change in between.
            EventHandler handler = m_optionsClickedHandler;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// The internal instance of the Inventor's file save dialog.
        /// </summary>
        private Inventor.FileDialog m_fileDialog;

        /// <summary>
        /// The internal instance of the <see cref="m_fileDialog"/> events object.
        /// </summary>
        private FileDialogEvents m_fileDialogEvents;

        #region File Dialog Handlers


        /// <summary>
        /// Handles the Options clicked event generated by the <see cref="m_fileDialog"/>
        /// </summary>
        /// <param name="Context"></param>
        /// <param name="HandlingCode"></param>
        private void FileDialogEvents_OnOptions(NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // Subscribers run synchronously, before the handling code is set.
            OnOptionsClicked(System.EventArgs.Empty);

            //Prevent Inventor from showing its own dialog.
            HandlingCode = HandlingCodeEnum.kEventCanceled;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Occurs when the dialog is disposed.
        /// </summary>
        public event EventHandler Disposed;

        /// <summary>
        /// Releases the resources used by the <b>FwSaveFileDialog</b>.
        /// </summary>
        /// <param name="disposing">
        /// true when called from the public Dispose() method; the Disposed event is raised and the 
        /// references to the Inventor file dialog and its events object are released.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path does any work. Disposed fires before the fields are cleared,
            // so its handlers can still read FileName and the other properties.
            if (disposing)
            {
                EventHandler eh = Disposed;

                if (eh != null)
                {
                    eh(this, System.EventArgs.Empty);
                }

                m_fileDialogEvents = null;
                m_fileDialog = null;
            }
        }

        /// <summary>
        /// Releases all resources used by the <see cref="FwSaveFileDialog"/>
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Nothing is left for a finalizer to do once Dispose has run.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
