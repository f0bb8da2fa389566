using System;
using System.Windows.Forms;

using Autodesk.Electrical.SharedControl;
using Autodesk.Electrical.SharedControl.Resources;
using Autodesk.Electrical.Database;

using Inventor;

namespace Autodesk.Electrical.AceInvAddIn
{
    internal class CatalogBrowserHost
    {
        #region Attributes
        /// <summary>
        /// Key under which the visibility flag is stored between sessions. It must match for Create
        /// and OnAddinDeactivate.
        /// </summary>
        private const string HostSettingsId = "CatalogBrowserHostSettings";

        /// <summary>
        /// A central single point of access to the CatalogBrowserHost class.
        /// </summary>
        private static CatalogBrowserHost m_hostInstance;
        private Inventor.DockableWindow m_catalogBrowser;
        private CatalogControlForm m_catalogControlForm;
        private PersistSettings m_persistSettings;
        private InsertComponentCmd m_insertCompCmd;
        #endregion

        /// <summary>
        /// The constructor.
        /// </summary>
        private CatalogBrowserHost()
        {
        }

        /// <summary>
        /// Gets the single instance of class CatalogBrowserHost.
        /// </summary>
        /// <returns>The CatalogBrowserHost singleton.</returns>
        public static CatalogBrowserHost Instance
        {
            // Null until Create runs and again after OnAddinDeactivate, so callers must check for
            // null.
            get { return m_hostInstance; }
        }

        /// <summary>
        /// Gets a reference to the command used to insert part symbols from this catalog browser
        /// instance.
        /// </summary>
        /// <returns>The command corresponding to drag and drop inserts.</returns>
        public InsertComponentCmd InsertComponentCommand
        {
            get { return m_insertCompCmd; }
        }

        /// <summary>
        /// Create a dockable window if it has not been created.
        /// </summary>
        /// <param name="ivApp">The Inventor.Application object.</param>
        /// <returns>The catalog browser host instance.</returns>
        public static CatalogBrowserHost Create(Inventor.Application ivApp, InsertComponentCmd insertCompCmd)
        {
            if (m_hostInstance == null)
            {
                m_hostInstance = new CatalogBrowserHost();

                m_hostInstance.m_catalogBrowser =
                    ivApp.UserInterfaceManager.DockableWindows.Add(StandardAddInServer.CLSIDString,
                                                                   "CatalogBrowser",
                                                                   Resources.StringResource.CatalogBrowserTitle);

                m_hostInstance.m_catalogBrowser.SetMinimumSize(300, 340);
                m_hostInstance.m_catalogBrowser.ShowVisibilityCheckBox = true;
                m_hostInstance.m_insertCompCmd = insertCompCmd;

                m_hostInstance.m_catalogControlForm = new CatalogControlForm(ivApp,
                                                                             m_hostInstance.m_catalogBrowser,
                                                                             insertCompCmd);
                (m_hostInstance.m_catalogBrowser as DockableWindow).AddChild(m_hostInstance.m_catalogControlForm.Handle);

                m_hostInstance.m_persistSettings = ExtAppPersistObjectManager.GetPersistObject<PersistSettings>(StandardAddInServer.CLSIDString,
                                                                                                                     HostSettingsId);
                // With no stored settings, the flag defaults to false, so the browser starts
                // hidden.
                if (m_hostInstance.m_persistSettings == null)
                {
                    m_hostInstance.m_persistSettings = new PersistSettings();
                }

                // Default placement is applied only while the user has not moved or docked the
                // window. For example, frame extents with left 0 and top 0 put it at (185, 360).
                if (m_hostInstance.m_catalogBrowser.IsCustomized == false)
                {
                    int dblwidth = 675;
                    int dblheight = 370;
                    int left, top, right, bottom; 
                    ivApp.GetAppFrameExtents(out left, out top, out right, out bottom);

                    int catalogLeftBase = left + 185;
                    int catalogTopBase = top + 360;
                    
                    m_hostInstance.m_catalogBrowser.Move(catalogLeftBase, catalogTopBase, dblheight, dblwidth);

                }

                // Goes through the setter, so nothing is shown while the visibility checkbox is
                // disabled or the database driver is missing.
                m_hostInstance.Visible = m_hostInstance.m_persistSettings.IsHostWindowVisible;
            }

            return m_hostInstance;
        }

        /// <summary>
        /// Gets a value indicating if the catalog browser host is visible.
        /// </summary>
        public Boolean Visible
        {
            // Reports hidden whenever the visibility checkbox is disabled, that is, outside the
            // active environment, even if the window itself is flagged visible.
            get
            {
                if (m_catalogBrowser == null)
                {
                    return false;
                }
                return (m_catalogBrowser.VisibilityControl.Enabled && m_catalogBrowser.Visible);
            }

            // Silently ignored without a window, while the checkbox is disabled, when nothing
            // changes, or without the driver. The form's visibility is set before the window's,
            // and an uncustomized window is forced to float before it is shown.
            protected set
            {
                if (m_catalogBrowser == null)
                {
                    return;
                }

                if (m_catalogBrowser.VisibilityControl.Enabled != true)
                {
                    return;
                }

                if (value == m_catalogBrowser.Visible)
                {
                    return;
                }

                if(!StandardAddInServer.IsAceDriverInstalled())
                {
                    // do not show the catalog in this case.
                    return;
                }
                m_catalogControlForm.Visible = value;

                //Workaround for Inventor issue regarding default location of catalog control
                if (value && (m_hostInstance.m_catalogBrowser.IsCustomized == false))
                {
                    m_hostInstance.m_catalogBrowser.DockingState = DockingStateEnum.kFloat;
                }
                m_catalogBrowser.Visible = value;

                // A second assignment is made only when the first did not take effect.
                if (value != m_catalogBrowser.Visible)
                {
                    m_catalogBrowser.Visible = value;
                }
            }
        }

        /// <summary>
        /// Inventor environment event handler to notify that AceHost environment has been activated.
        /// </summary>
        public void OnEnvironmentActivate()
        {
            if (m_catalogBrowser == null)
            {
                return;
            }

            // Enable the VisibilityControl checkbox.
            m_catalogBrowser.VisibilityControl.Enabled = true;

            if (m_persistSettings.IsHostWindowVisible)
            {
                ShowHost(true);
            }
        }

        /// <summary>
        /// Inventor environment event handler to notify that AceHost environment has been deactivated.
        /// </summary>
        public void OnEnvironmentDeactivate()
        {
            if (m_catalogBrowser == null)
            {
                return;
            }

            // The visibility is captured before the window is hidden; reversing these lines would
            // always store false. After the checkbox is disabled, Visible requests are ignored
            // until OnEnvironmentActivate.
            m_persistSettings.IsHostWindowVisible = m_catalogBrowser.Visible;
            m_catalogBrowser.Visible = false;

            // Disable the VisibilityControl checkbox.
            m_catalogBrowser.VisibilityControl.Enabled = false;
        }

        /// <summary>
        /// Called by Inventor to notify that AceHost AddIn is being deactivated. Reset all members.
        /// </summary>
        public void OnAddinDeactivate()
        {

            // Saves the flag as last captured by OnEnvironmentDeactivate, or as loaded in Create,
            // then tears down. After this, Instance is null and a new Create is needed.
            ExtAppPersistObjectManager.SetPersistObject<PersistSettings>(StandardAddInServer.CLSIDString,
                                                                         HostSettingsId,
                                                                         m_persistSettings);
            m_catalogControlForm.Close();
            m_catalogControlForm = null;
            m_catalogBrowser = null;
            m_hostInstance = null;
        }

        /// <summary>
        /// This method is used to show the database driver missing error.
        /// </summary>
        public static void ShowDBDriverMissingDialog()
        {
            String msg = SharedStringResource.taskDlgMissingDBEngineMessage;
            TaskDialogHost.Popup(IntPtr.Zero, msg, TaskDialogHost.TaskDialogType.ERROR);
        }

        /// <summary>
        /// This method is used to show the database missing error.
        /// </summary>
        public static void ShowDBMissingDialog()
        {
            // Don't autopopup help in Inventor; we'll provide some "help" within the message via the help file name
            String msg =
                SharedStringResource.taskDlgMissingDBCatDbHeader
                + SharedStringResource.taskDlgCellButtonKeyword
                + SharedStringResource.taskDlgMissingDBCatDbMessage + "\n" +"\n" + SharedStringResource.taskDlgINVHelpMessage;
            TaskDialogHost.Popup(IntPtr.Zero, msg, TaskDialogHost.TaskDialogType.WARNING);
        }

        /// <summary>
        /// Determine whether the mdb file exist or not.
        /// </summary>        
        /// <returns>true - mdb is exist; false - mdb is not exist. </returns>
        public bool GetDatabaseExist(ref bool outIsDBvalid)
        {
            outIsDBvalid = false;
            bool returnVal = m_catalogControlForm.GetDatabaseExist();
            if (returnVal)
            {
                outIsDBvalid = m_catalogControlForm.ValidateDatabase();
                
            }
            return returnVal;
        }

        /// <summary>
        /// Show or Hide a CatalogBrowserDockableWindow.
        /// </summary>
        public void ShowHost(bool bShow)
        {            
            // The dialogs only warn: the window is still shown afterwards. An existing but invalid
            // database is reported only in ACCESS mode.
            if (bShow) {
                if (m_catalogControlForm.GetDatabaseExist()) {
                    if (!m_catalogControlForm.ValidateDatabase() && CatalogStoreFactory.Instance.DbMode == DbStoreMode.ACCESS) {
                        ShowDBMissingDialog();
                    }
                } else {
                    ShowDBMissingDialog();
                }                
            }

            Visible = bShow;            
        }


        #region Inner classes

        /// <summary>
        /// Used internally as the data needed to persist default settings. 
        /// </summary>
        private class PersistSettings
        {
            public bool IsHostWindowVisible { get; set; }
        }
        #endregion  Inner classes
    }
}
