/*
 * Sets the Inventor application's SilentOperation flag for the lifetime of a disposable scope and
 * restores the earlier value on Dispose, so a using block bounds the change.
 */
namespace Autodesk.iLogic.Common.InventorUtils
{
    using System;
    using Inventor;

    [System.CLSCompliant(false)]
    public sealed class SetSilentOperation : IDisposable
    {
        #region Fields

        private Application m_app;
        private readonly bool m_previousSetting;

        #endregion Fields

        #region Constructors

        public SetSilentOperation(Application app, bool silent)
        {
            this.m_app = app;
            // The prior value is captured before overwriting, so nested scopes disposed in reverse
            // order unwind back to the original setting.
            this.m_previousSetting = app.SilentOperation;
            app.SilentOperation = silent;
        }

        public SetSilentOperation(Application app)
            : this(app, true)
        {
        }

        #endregion Constructors

        public void Dispose()
        {
            this.m_app.SilentOperation = this.m_previousSetting;
            this.m_app = null;
        }
    }
}
