/*
 * Holds the log's settings and raises an event when the level, the entry/exit level or the batch
 * mode changes. A change of Level or Folder rebuilds the NLog configuration through the action
 * passed in. Messages go through the "iLogic" logger.
 */
namespace Autodesk.iLogic.Core.LogWrapper
{
    using System;
    using System.IO;
    using Autodesk.iLogic.Interfaces;

    /// <summary>
    /// The log's settings (011's LogControl) with their change events; a new level or folder reconfigures NLog.
    /// </summary>
    public class iLogicLogControl : LogControl
    {
        /// <summary>
        /// LoggerFactory passes its Configure here; it reads Level and FullFileName back from this
        /// object.
        /// </summary>
        private readonly Action m_reconfigure;
        private LogLevel m_level = LogLevel.Info;
        private LogLevel m_entryExitLevel = LogLevel.None;
        private bool m_batchUpdateMode;
        private string m_folder = Path.Combine(Path.GetTempPath(), "iLogicLog");

        internal iLogicLogControl(Action reconfigure)
        {
            m_reconfigure = reconfigure;
        }

        public event EventHandler LogLevelChanged;
        public event EventHandler RuleEntryExitMessageLevelChanged;
        public event EventHandler BatchUpdateModeChanged;

        public bool AutoDelete { get; set; }

        public LogLevel Level
        {
            get => m_level;
            set
            {
                // An unchanged value returns early, so NLog is not rebuilt and no event fires.
                if (m_level == value)
                    return;
                // The field is set before reconfiguring, because Configure reads the new level
                // through Level.
                m_level = value;
                m_reconfigure();
                LogLevelChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public string Folder
        {
            get => m_folder;
            set
            {
                // Every set rebuilds the configuration, even with the same folder, and raises no
                // event.
                m_folder = value;
                m_reconfigure();
            }
        }

        /// <summary>
        /// The default folder gives "iLogic.log" in an "iLogicLog" folder under the temp path.
        /// </summary>
        public string FullFileName => Path.Combine(m_folder, "iLogic.log");

        public LogLevel RuleEntryExitMessageLevel
        {
            get => m_entryExitLevel;
            set
            {
                if (m_entryExitLevel == value)
                    return;
                m_entryExitLevel = value;
                // There is no reconfigure here, because the entry/exit level is read at each
                // logging call.
                RuleEntryExitMessageLevelChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool BatchUpdateMode
        {
            get => m_batchUpdateMode;
            set
            {
                if (m_batchUpdateMode == value)
                    return;
                m_batchUpdateMode = value;
                BatchUpdateModeChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SaveLogAs(string path)
        {
            // With no log file yet, nothing is copied; an existing file at path is overwritten.
            if (File.Exists(FullFileName))
                File.Copy(FullFileName, path, true);
        }

        /// <summary>
        /// With args null, the message is written as is, so braces in it are not read as format
        /// items.
        /// </summary>
        public void Log(LogLevel messageLevel, string message, object[] args = null) =>
            LoggerFactory.GetLogger("iLogic").Log(LoggerFactory.ToNLog(messageLevel), args == null ? message : string.Format(message, args));
    }
}
