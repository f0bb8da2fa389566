/*
 * One shared instance raises one of two events, passing the exception and the file's full name:
 * ConfigurationFileError when the global event rules file cannot be read, and
 * GlobalRulesOnEventsError when it cannot be written. Listeners subscribe through Instance.
 */
namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    using System;

    /// <summary>Tells the add-in of a global event rules file that could not be read (ConfigurationFileError) or written.</summary>
    public class GlobalRulesOnEventsErrorEvents
    {
        /// <summary>
        /// Created once; the raise methods are internal, so only code in the same assembly reports
        /// errors.
        /// </summary>
        public static GlobalRulesOnEventsErrorEvents Instance { get; } = new GlobalRulesOnEventsErrorEvents();

        public event EventHandler<GlobalRulesOnEventsErrorEventArgs> ConfigurationFileError;
        public event EventHandler<GlobalRulesOnEventsErrorEventArgs> GlobalRulesOnEventsError;

        /// <summary>
        /// With no subscriber, the error goes unreported.
        /// </summary>
        internal void OnConfigurationFileError(Exception ex, string fullFileName) =>
            ConfigurationFileError?.Invoke(this, new GlobalRulesOnEventsErrorEventArgs(ex, fullFileName));

        internal void OnGlobalRulesOnEventsError(Exception ex, string fullFileName) =>
            GlobalRulesOnEventsError?.Invoke(this, new GlobalRulesOnEventsErrorEventArgs(ex, fullFileName));
    }

    public class GlobalRulesOnEventsErrorEventArgs : EventArgs
    {
        public GlobalRulesOnEventsErrorEventArgs(Exception exception, string fullFileName)
        {
            Exception = exception;
            FullFileName = fullFileName;
        }

        public Exception Exception { get; }
        public string FullFileName { get; }
    }
}
