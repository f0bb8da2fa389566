/*
 * Subscribes to the shared error-event instance for global event triggers when constructed, and
 * turns each configuration or file error into an exception dialog unless a silent-operation flag
 * is set. The two handlers differ only in which resource message they pass. Detach removes the
 * same two handlers from the same instance; until it is called, that instance's events keep
 * referencing this object and keep showing dialogs.
 */
using System;
using Autodesk.iLogic.Core.EventsFireRules.Model;
using iLogic.My.Resources;

namespace iLogic.EventsFireRules
{
    internal class ExceptionMessageDisplayer
    {
        internal ExceptionMessageDisplayer()
        {
            var errorEvents = GlobalRulesOnEventsErrorEvents.Instance;
            errorEvents.ConfigurationFileError += OnConfigurationFileError;
            errorEvents.GlobalRulesOnEventsError += OnGlobalRulesOnEventsError;
        }

        internal void Detach()
        {
            var errorEvents = GlobalRulesOnEventsErrorEvents.Instance;
            errorEvents.ConfigurationFileError -= OnConfigurationFileError;
            errorEvents.GlobalRulesOnEventsError -= OnGlobalRulesOnEventsError;
        }

        private void OnConfigurationFileError(object sender, GlobalRulesOnEventsErrorEventArgs e)
        {
            ShowExceptionMessage(ExceptionMsgs.GlobalEventTriggersConfigurationError, e);
        }

        private void OnGlobalRulesOnEventsError(object sender, GlobalRulesOnEventsErrorEventArgs e)
        {
            ShowExceptionMessage(ExceptionMsgs.GlobalEventTriggersFileError, e);
        }

        /// <remarks>
        /// Don't show any error messages if we are running under silent operation.
        /// </remarks>
        private void ShowExceptionMessage(string message, GlobalRulesOnEventsErrorEventArgs e)
        {
            // The dialog is suppressed by either the host application's silent flag or the
            // add-in's own flag, and in that case the error is dropped without any other report
            // here.
            if (!StandardAddInServer.Instance.Application.SilentOperation &&
                !StandardAddInServer.Instance.iLogicSilentOperation) 
            {
                // The failing file's full name fills the placeholder of the chosen resource
                // message.
                ShowExceptionDialogLauncher.ShowException(e.Exception, "Event Triggers", string.Format(message, e.FullFileName));
            }
        }

    }
}
