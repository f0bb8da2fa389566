namespace Autodesk.iLogic.Core.LogWrapper
{
    using NLog;
    using NLog.Config;
    using NLog.Targets;

    /// <summary>
    /// The iLogic log on NLog: one file target in the log control's folder, at the control's level; rules log
    /// through it, and their start and end at the entry/exit level.
    /// </summary>
    public static class LoggerFactory
    {
        private static readonly LogFactory Factory = new LogFactory();

        static LoggerFactory()
        {
            LogControl = new iLogicLogControl(Configure);
            Configure();
        }

        /// <summary>The folder of an NLog configuration file of the host's (none is read here).</summary>
        public static string ConfigFileFolder { get; set; }

        public static iLogicLogControl LogControl { get; }

        public static Logger GetLogger(string name) => Factory.GetLogger(name);

        internal static void Configure()
        {
            var config = new LoggingConfiguration(Factory);
            if (LogControl.Level != Interfaces.LogLevel.None)
            {
                var file = new FileTarget("iLogicLog")
                {
                    FileName = LogControl.FullFileName,
                    Layout = "${longdate}|${level:uppercase=true}|${logger}|${message}",
                    KeepFileOpen = false,
                };
                config.AddRule(ToNLog(LogControl.Level), LogLevel.Fatal, file);
            }
            Factory.Configuration = config;
        }

        internal static LogLevel ToNLog(Interfaces.LogLevel level)
        {
            switch (level)
            {
                case Interfaces.LogLevel.Trace: return LogLevel.Trace;
                case Interfaces.LogLevel.Debug: return LogLevel.Debug;
                case Interfaces.LogLevel.Info: return LogLevel.Info;
                case Interfaces.LogLevel.Warn: return LogLevel.Warn;
                case Interfaces.LogLevel.Error: return LogLevel.Error;
                case Interfaces.LogLevel.Fatal: return LogLevel.Fatal;
                default: return LogLevel.Off;
            }
        }

        /// <summary>A rule's start or end, at the rule entry/exit level.</summary>
        internal static void LogRuleEntry(string ruleName, bool entry)
        {
            if (LogControl.RuleEntryExitMessageLevel != Interfaces.LogLevel.None)
                GetLogger("iLogic").Log(ToNLog(LogControl.RuleEntryExitMessageLevel), (entry ? "Entering rule: " : "Exiting rule: ") + ruleName);
        }
    }
}
