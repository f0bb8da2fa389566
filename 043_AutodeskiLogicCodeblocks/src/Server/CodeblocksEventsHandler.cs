/*
 * Receives Inventor login-status notifications through ILoginEventsListener and is shared between
 * AppBridgeMgr and MessageHandler. AppBridgeMgr calls ShowConnectionFailed when the web server
 * cannot be created or started.
 */
using static AddinNETFramework.A360LoginManager;
using AddinNETFramework.InventorEventManager;
using System;
using System.Windows;
using AddinNETFramework;
using iLogic;

namespace Autodesk.iLogic.Codeblocks.Server
{
    internal class CodeblocksEventsHandler : ILoginEventsListener
    {
        public CodeblocksEventsHandler()
        {
        }

        /// <summary>
        /// WebServerRunner uses this constructor, which sets BInitializedWebSocketConnection to
        /// false.
        /// </summary>
        public CodeblocksEventsHandler(global::Inventor.Application app)
        {
            this.BInitializedWebSocketConnection = false;
        }

        public bool BInitializedWebSocketConnection { get; private set; }
        public bool SidePanelModeIsPlay { get; private set; }

        public bool Init()
        { 
            return true; 
        }

        public virtual void HandleEvent(PacketBase data)
        {
            try
            {
                var msgName = data.LwsEvent;
            }
            catch (Exception e)
            {
                WindowsAPIs.ShowErrorMessage(e);
            }
        }

        void ILoginEventsListener.OnAuthStatusChanged(AuthStatusChangeReason reason)
        {
        }

        internal void OnAuthStatusChanged()
        {
        }

        private void ShowErrorPage(string headline, string tagline)
        {
        }

        /// <summary>
        /// Virtual, so a subclass can provide the connection-failure display.
        /// </summary>
        public virtual void ShowConnectionFailed()
        {
        }

        internal void ShowGeneralError()
        {
        }

        public void Clear(bool bInventorIsExiting)
        {
        }

        /// <summary>
        /// Returns false without trying when no dialog is allowed, and true otherwise.
        /// </summary>
        public bool SaveActiveDocument(bool bAllowDialog)
        {
            if (!bAllowDialog)
            {
                return false;
            }

            try
            {
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
