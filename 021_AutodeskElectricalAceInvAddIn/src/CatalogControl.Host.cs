using Autodesk.Electrical.SharedControl;

namespace Autodesk.Electrical.AceInvAddIn
{
    /// <summary>
    /// The catalog control in its window: it follows the host's active project and inserts through the insert command.
    /// </summary>
    internal partial class CatalogControl
    {
        public CatalogControl(Inventor.Application application, ICatalogControlHost host, InsertComponentCmd insertCompCmd, Mode modeType = Mode.BROWSER)
            : base(host, modeType)
        {
            m_application = application;
            m_insertCompCmd = insertCompCmd;
            m_Application_OnActiveProjectChanged_Delegate = ApplicationEvent_OnActiveProjectChanged;
            m_application.ApplicationEvents.OnActiveProjectChanged += m_Application_OnActiveProjectChanged_Delegate;
            ApplyActiveProjectSettings();
        }

        /// <summary>
        /// The control alone, without a window that it could close.
        /// </summary>
        public CatalogControl(Inventor.Application application, InsertComponentCmd insertCompCmd)
            : this(application, null, insertCompCmd)
        {
        }
    }
}
