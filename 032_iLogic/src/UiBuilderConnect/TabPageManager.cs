/*
 * Manages the two launcher tab pages of a tab control: one for forms stored in the current
 * document and one for global forms stored in a directory. Launchers load lazily. A new document
 * only reloads the pages once launchers have been shown or a launcher tab is selected. Otherwise
 * it sets a flag so that the first selection of either tab loads them. Active-project and
 * application-option changes recheck the global forms directory; a change reloads the global page
 * and raises a forms-list-changed event.
 */
using System;
using Autodesk.iLogic.Core.UiBuilderStorage;
using DevExpress.XtraTab;
using Inventor;

namespace iLogic.UiBuilderConnect
{
    internal partial class TabPageManager : IDisposable
    {
        internal readonly Application Application;

        private ApplicationEvents applicationEvents;

        /// <summary>
        /// Last directory seen by CheckGlobalFormsDirectoryChanged, used to detect a change.
        /// </summary>
        private string currentGlobalFormsDirectory;

        private readonly XtraTabControl parentTabControl;

        private const string GlobalPageKey = "GlobalPage";

        private const string InternalPageKey = "InternalPage";

        /// <summary>
        /// Set on every document assignment; together with launchersHaveBeenShown it decides
        /// whether a tab selection triggers the first load.
        /// </summary>
        private bool anotherDocumentSelected;

        /// <summary>
        /// Becomes true after the first ShowCurrentDocument; from then on ShouldUpdateContent is
        /// true and each document change reloads the pages.
        /// </summary>
        private bool launchersHaveBeenShown;

        private bool disposed;

        /// <summary>
        /// Creates a new UiFileStorage on every read, so the value follows the application's
        /// current settings.
        /// </summary>
        private string GlobalFormsDirectory
        {
            get
            {
                UiFileStorage storage = new UiFileStorage(Application);
                return storage.DirectoryName;
            }
        }

        private readonly XtraTabPage tabPageInternal;

        private readonly XtraTabPage tabPageGlobal;

        private Document document;

        internal Document Document
        {
            get
            {
                return document;
            }
            set
            {
                // The field is assigned before SetDocument runs, so the storage built in
                // ShowCurrentDocument reads the new document.
                document = value;
                SetDocument();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            | System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
        private void SetDocument()
        {
            if (ShouldUpdateContent())
            {
                this.ShowCurrentDocument(true);
            }
            // The flag is set even when the pages were just reloaded.
            anotherDocumentSelected = true;
        }

        private bool ShouldUpdateContent()
        {
            // True once launchers have been shown, or while either launcher tab is the selected
            // page.
            return launchersHaveBeenShown
                || parentTabControl.SelectedTabPage == tabPageInternal || parentTabControl.SelectedTabPage == tabPageGlobal;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            | System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
        private void ShowCurrentDocument(bool refreshGlobal)
        {
            // The internal page is always restored from the document's attribute storage; the
            // global page only when refreshGlobal is true.
            UiAttributeStorage storage = new UiAttributeStorage(Document);
            uiPageInternal.RestoreLauncher(storage);
            if (refreshGlobal)
            {
                RefreshGlobalTabPage();
            }
            launchersHaveBeenShown = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            | System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
        private void RefreshGlobalTabPage()
        {
            UiFileStorage storage = new UiFileStorage(Application);
            // With no global forms in storage, the global launcher is not reconnected.
            if (!storage.ContainsForms)
            {
                return;
            }
            uiPageGlobal.ReconnectLauncher(storage);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            | System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
        internal void ReloadInternalPage()
        {
            // Does nothing before the first load; afterwards it reloads only the internal page.
            if (launchersHaveBeenShown)
            {
                ShowCurrentDocument(false);
            }
        }

        internal void ReloadInternalPageIfRequired()
        {
            uiPageInternal.RestoreLauncherIfRequired();
        }

        private UiLauncherTabPage uiPageInternal;

        private UiLauncherTabPage uiPageGlobal;

        internal void ClearTabPage(UiLauncherTabPage uiPage)
        {
            uiPage.ClearLauncherIfLoaded();
        }

        internal void AddForm(bool globalFormWanted, string formName)
        {
            if (globalFormWanted)
            {
                // The matching tab is selected before the form is added. If AddAndEditForm returns
                // the DialogResult.None value, that page's loaded launcher is cleared.
                parentTabControl.SelectedTabPage = uiPageGlobal.TabPage;
                if (uiPageGlobal.AddAndEditForm(formName) == (int)System.Windows.Forms.DialogResult.None)
                {
                    ClearTabPage(uiPageGlobal);
                }
            }
            else
            {
                parentTabControl.SelectedTabPage = uiPageInternal.TabPage;
                if (uiPageInternal.AddAndEditForm(formName) == (int)System.Windows.Forms.DialogResult.None)
                {
                    ClearTabPage(uiPageInternal);
                }
            }
        }

        internal void ApplyTheme()
        {
            uiPageInternal.ApplyContextMenuTheme();
            uiPageGlobal.ApplyContextMenuTheme();
        }

        private void parentTabControl_Selected(object sender, TabPageChangedEventArgs e)
        {
            // Loads the pages on the first selection of a launcher tab, but only if a document has
            // been assigned and they are not loaded yet.
            if (e.Page == tabPageInternal || e.Page == tabPageGlobal)
            {
                if (!launchersHaveBeenShown && anotherDocumentSelected)
                {
                    ShowCurrentDocument(true);
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining
            | System.Runtime.CompilerServices.MethodImplOptions.NoOptimization)]
        private void CheckGlobalFormsDirectoryChanged()
        {
            string newDirectory = GlobalFormsDirectory;
            // For example, if the stored directory is null and the storage now reports a path,
            // that counts as a change. The new value is stored whatever the outcome.
            if (currentGlobalFormsDirectory != newDirectory)
            {
                if (ShouldUpdateContent())
                {
                    // The global page is reloaded only when its content is in use; the forms-list
                    // event is raised in either case.
                    uiPageGlobal.RestoreLauncher(new UiFileStorage(Application));
                }
                GlobalFormsEvents.OnFormsListChanged(true);
            }
            currentGlobalFormsDirectory = newDirectory;
        }

        private void applicationEvents_OnActiveProjectChanged(DesignProject ProjectObject,
            EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
            // Both project and option changes are checked only after they have taken effect.
            if (BeforeOrAfter != EventTimingEnum.kAfter)
                return;
            CheckGlobalFormsDirectoryChanged();
        }

        private void applicationEvents_OnApplicationOptionChange(EventTimingEnum BeforeOrAfter, NameValueMap Context,
            out HandlingCodeEnum HandlingCode)
        {
            HandlingCode = HandlingCodeEnum.kEventNotHandled;
            if (BeforeOrAfter != EventTimingEnum.kAfter)
                return;
            CheckGlobalFormsDirectoryChanged();
        }

        public void Dispose()
        {
            // Standard dispose pattern; the finalizer is suppressed after Dispose(true) runs.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
