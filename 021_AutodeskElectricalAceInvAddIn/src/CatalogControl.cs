/*
 * Specializes the shared catalog grid host for Inventor. It routes help requests to Inventor's
 * help manager, inserts chosen or browsed part files through InsertComponentCmd, and fills
 * CatalogGridEnv with Inventor settings. Those settings include the active project's library
 * paths, an optional database path read from the registry, and a template database located beside
 * this assembly. It reapplies project settings after the active project changes and removes that
 * handler in OnClosing.
 */
using System;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Threading;

using Inventor;

using Autodesk.Electrical.SharedControl;
using Autodesk.Electrical.SharedControl.Resources;

namespace Autodesk.Electrical.AceInvAddIn
{
    internal partial class CatalogControl : CatalogGridHostControl
    {
        /// <summary>
        /// Passed as the help file name to every help hook below.
        /// </summary>
        private static string m_helpFile = "DummyHelpFile";
        /// <summary>
        /// Used as the dictionary key for the database path; GetInstalledConfigData stores the
        /// registry value under this key.
        /// </summary>
        private static string m_iniKey_MDBPath = "MDBPATH";
        /// <summary>
        /// Forms the registry subkey name read by GetInstalledConfigData.
        /// </summary>
        private static string m_productName = "CatalogBrowserAddin2027";

        /// <summary>
        /// Local reference of the current instance of Inventor application
        /// </summary>
        private Inventor.Application m_application = null;
        /// <summary>
        /// Kept so OnClosing can remove the same handler from ApplicationEvents.
        /// </summary>
        private ApplicationEventsSink_OnActiveProjectChangedEventHandler m_Application_OnActiveProjectChanged_Delegate;
        private InsertComponentCmd m_insertCompCmd;

        public void ApplicationEvent_OnActiveProjectChanged(DesignProject ProjectObject, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            // Inventor raises this event both before and after the switch; settings are reapplied
            // only afterwards, once the new project is active. HandlingCode is still set in both
            // cases.
            if (BeforeOrAfter == EventTimingEnum.kAfter)
            {
                ApplyActiveProjectSettings();
            }

            // Return the default handling code
            HandlingCode = HandlingCodeEnum.kEventHandled;
        }

        public override void OnClosing()
        {
            // The handler is removed before the base closing logic, so no later project change
            // reaches a closing control.
            m_application.ApplicationEvents.OnActiveProjectChanged -= m_Application_OnActiveProjectChanged_Delegate;

            // call base method
            base.OnClosing();
        }

        #region Overriden Events
        
        protected override void OnHelp(object sender, EventArgs e)
        {
            // Each help hook opens m_helpFile at its own fixed context ID: 5555 here, then 5556
            // for edit, 5557 for options and 5558 for global search.
            m_application.HelpManager.DisplayHelpContext(m_helpFile, 5555);
        }

        protected override void OnEditHelp(object sender, EventArgs e)
        {
            m_application.HelpManager.DisplayHelpContext(m_helpFile, 5556);
        }

        protected override void OnOptionsHelp(object sender, EventArgs e)
        {
            m_application.HelpManager.DisplayHelpContext(m_helpFile, 5557);
        }

        protected override void OnGlobalSearchHelp(object sender, EventArgs e)
        {
            m_application.HelpManager.DisplayHelpContext(m_helpFile, 5558);
        }

        protected override void OnInsertSymbol(SymbolData button, RowInfo catalogItemInfo)
        {

        // Nothing happens when the symbol has no image path or there is no insert command. In edit
        // mode the dialog is closed as not cancelled before the insert runs.
        if (string.IsNullOrEmpty(button.ImagePath) == false && m_insertCompCmd != null)
            {
                if (ModeType == Mode.EDIT)
                {
                    CloseDialog(false);
                }

                m_insertCompCmd.Execute(button.ImagePath, catalogItemInfo);
            }
        
        }

        protected override void OnBrowseInsertSymbol(BrowseCmdData data, RowInfo catalogItemInfo)
        {
            // A cancelled or empty file selection does nothing.
            string fname = FileDialogHost.BrowseFile(false, true, true, Resources.StringResource.OpenFileDlgTitle,
                                                     SharedStringResource.browsePartFileDialogFilter, false, null);
            if (string.IsNullOrEmpty(fname) == false && m_insertCompCmd != null)
            {
                System.Data.DataView gridContext = GetCatalogGridCtrl().GetOldDataGridContext();

                //we now always want to associate a symbol with the catalog item
                if (!AssociateSymbolHost.Associate(catalogItemInfo, new InvSymbolData(fname), data, gridContext, false))
                {
                    // The insert runs only if the association succeeds; on failure the dialog
                    // stays open and nothing is inserted.
                    return;
                }

                if (ModeType == Mode.EDIT)
                {
                    CloseDialog(false);
                }
                m_insertCompCmd.Execute(fname, catalogItemInfo);
            }
        }

        protected override void GetCatalogGridEnv(CatalogGridEnv cgEnv)
        {
            if (cgEnv == null)
            {
                return;
            }

            // The base fills its defaults first, so the assignments after this call take
            // precedence for the same properties.
            base.GetCatalogGridEnv(cgEnv);

            cgEnv.MiscCatPreference = CatalogGridEnv.MiscCatMode.DONTCARE; //Ignore MiscCat preference for Inventor.
            cgEnv.MiscCatChanged = true;
            cgEnv.IsInventorMode = true;
            cgEnv.IsDisplay2DSymbols = false; //we always want 3D symbols for Inventor.
            cgEnv.DwgFileSearchMode = CatalogGridEnv.FileSearchMode.SUBDIRECTORIES;

            // Fetch plugin paths and set in cgEnv
            cgEnv.LibraryFullPaths = new System.Collections.ObjectModel.Collection<string>();
            // Without an application the library path list stays empty.
            if (m_application != null)
            {
                DesignProject activeProject = m_application.DesignProjectManager.ActiveDesignProject;
                ProjectPaths activePaths = activeProject.LibraryPaths;
                string projectPath = System.IO.Path.GetDirectoryName(activeProject.FullFileName);
                // The project folder is given a trailing separator so it combines as a directory,
                // for example "C:\Proj" becomes "C:\Proj\".
                if (projectPath[projectPath.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                    projectPath = projectPath + System.IO.Path.DirectorySeparatorChar;

                foreach (ProjectPath p in activePaths)
                {
                    String path = p.Path;
                    // Relative search paths are resolved against the folder of the project file.
                    if (path.StartsWith(".", StringComparison.Ordinal) && !string.IsNullOrWhiteSpace(projectPath))
                    {
                        // For example, with the project file at C:\Proj\a.ipj and a library path
                        // of ".\Lib", Combine gives "C:\Proj\.\Lib", GetFullPath gives
                        // "C:\Proj\Lib", and the separator check below turns it into
                        // "C:\Proj\Lib\".
                        path = System.IO.Path.GetFullPath(System.IO.Path.Combine(projectPath, path));
                    }
                    if (path[path.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                        path = path + System.IO.Path.DirectorySeparatorChar;

                    cgEnv.LibraryFullPaths.Add(path);
                }
            }

            System.Collections.Generic.Dictionary<string, string> installedConfigData = GetInstalledConfigData();
            if (installedConfigData != null)
            {
                string vaultBinderTarget;
                if (installedConfigData.TryGetValue(m_iniKey_MDBPath, out vaultBinderTarget))
                {
                    // The registry path is used only if that file exists; otherwise
                    // DefaultDbFullPath keeps whatever value it already has.
                    if (System.IO.File.Exists(vaultBinderTarget))
                    {
                        cgEnv.DefaultDbFullPath = vaultBinderTarget;
                    }
                }
            }

            //Template database
            cgEnv.TemplateDbFullPath = (AssemblyDirectory + System.IO.Path.DirectorySeparatorChar + "default_cat.mdb");
        }

        protected override void CloseDialog(bool bCancel)
        {
            base.CloseDialog(bCancel);
        }
        #endregion

        /// <summary>
        /// Read config info from registry
        /// </summary>
        /// <returns>key data on success, null on failure</returns>
        private System.Collections.Generic.Dictionary<string, string> GetInstalledConfigData()
        {
            RegistryKey rkLocalMachine = Registry.LocalMachine;
            // If the key is absent, OpenSubKey returns null and this method returns null, so
            // GetCatalogGridEnv skips the database path.
            RegistryKey rkProductInfo = rkLocalMachine.OpenSubKey("SOFTWARE\\Autodesk\\" + m_productName);
            if (rkProductInfo != null)
            {
                Dictionary<string, string> configData = new System.Collections.Generic.Dictionary<string, string>();
                // The "as string" cast treats a value of any other registry type like a missing
                // value, which leaves an empty dictionary.
                String mdbPath = rkProductInfo.GetValue("MDBPATH") as string;
                if (mdbPath != null)
                {
                    configData[m_iniKey_MDBPath] = mdbPath;
                }
                return configData;
            }
            else
            {
                return null;
            }

        }

        private static string AssemblyDirectory
        {
            get
            {
                System.UriBuilder uri = new System.UriBuilder(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // The location goes through UriBuilder and UnescapeDataString so percent-escapes
                // such as %20 are decoded before the directory is taken.
                return System.IO.Path.GetDirectoryName(System.Uri.UnescapeDataString(uri.Path));
            }
        }
    }
}
