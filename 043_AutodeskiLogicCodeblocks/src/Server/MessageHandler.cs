/*
 * Acts as the IMessageHandler that AppBridgeMgr registers as the web app's service receiver.
 * Incoming messages and command requests are written to the console, and a ready connection
 * triggers sending user parameters. It keeps the events handler it shares with AppBridgeMgr.
 */
using System; // Console
using AddinNETFramework;
using Autodesk.iLogic.Codeblocks.Client;
using Autodesk.iLogic.Codeblocks.RuleEditor;
using iLogic;
using WebAppBridge.Data;
using WebAppBridge.Messaging;

namespace Autodesk.iLogic.Codeblocks.Server
{
    internal class MessageHandler : IMessageHandler
    {
        internal readonly CodeblocksEventsHandler eventsHandler;

        internal MessageHandler(CodeblocksEventsHandler eventsHandler) 
        {
            this.eventsHandler = eventsHandler;
        }

        /// <summary>
        /// Called once the web connection is ready.
        /// </summary>
        public void OnConnectionReady()
        {
            SendUserParams();
        }

        public void OnMessageReceived(IMessage message)
        {
            Console.WriteLine($"Message received {message}");
        }

        public void OnCommand(string commandId, string args)
        {
            Console.WriteLine("Command requested " + commandId);
        }

        private void SendLocale(string code)
        {
        }

        private void SendUserSettings(string userName)
        {
        }

        private void SendUserParams()
        {
        }
    }
}
