using DevExpress.XtraTab;
using Inventor;

namespace iLogic.UiBuilderConnect
{
    internal partial class TabPageManager
    {
        /// <summary>
        /// The launchers of the rule browser's forms tabs: the document's forms and the global ones. The global forms'
        /// folder is followed through project and option changes.
        /// </summary>
        internal TabPageManager(Application application, XtraTabControl parentTabControl, XtraTabPage tabPageInternal, XtraTabPage tabPageGlobal)
        {
            Application = application;
            this.parentTabControl = parentTabControl;
            this.tabPageInternal = tabPageInternal;
            this.tabPageGlobal = tabPageGlobal;
            uiPageInternal = new UiLauncherTabPage(tabPageInternal, this, false);
            uiPageGlobal = new UiLauncherTabPage(tabPageGlobal, this, true);
            // Recorded now so that a project or option change can be compared with the folder the
            // global tab was built from.
            currentGlobalFormsDirectory = GlobalFormsDirectory;

            applicationEvents = application.ApplicationEvents;
            // Each of these three subscriptions is removed in Dispose.
            applicationEvents.OnActiveProjectChanged += applicationEvents_OnActiveProjectChanged;
            applicationEvents.OnApplicationOptionChange += applicationEvents_OnApplicationOptionChange;
            parentTabControl.SelectedPageChanged += parentTabControl_Selected;
        }

        private void Dispose(bool disposing)
        {
            // A second Dispose does nothing.
            if (disposed)
            {
                return;
            }

            // Events and pages are released only on an explicit dispose, not on the finalizer
            // path, where these objects may already be gone.
            if (disposing)
            {
                applicationEvents.OnActiveProjectChanged -= applicationEvents_OnActiveProjectChanged;
                applicationEvents.OnApplicationOptionChange -= applicationEvents_OnApplicationOptionChange;
                parentTabControl.SelectedPageChanged -= parentTabControl_Selected;
                uiPageInternal.Dispose();
                uiPageGlobal.Dispose();
            }
            disposed = true;
        }
    }
}
