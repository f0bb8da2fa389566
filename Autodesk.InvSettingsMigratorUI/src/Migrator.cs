// The settings migrator: asks the host, for each kind of custom settings of the earlier version, whether it can be migrated, and migrates those the user confirms (all, here), recording what it did.
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.InvSettingsMigratorUI
{
    public class Migrator
    {
        private readonly IInvInterface m_host;
        private readonly int m_majorVersion;
        private readonly string m_userAppDataPath;

        public Migrator(IInvInterface host, int majorSoftwareVersion, string userAppDataPath)
        {
            m_host = host;
            m_majorVersion = majorSoftwareVersion;
            m_userAppDataPath = userAppDataPath;
        }

        /// <summary>Where the migration's log is written.</summary>
        public static string LogsFolder { get; set; }

        /// <summary>What was migrated, as name and value events for the host's usage records.</summary>
        public static List<CIPEvent> CIPEvents { get; } = new List<CIPEvent>();

        public IntPtr ParentWindow { get; set; }

        /// <summary>The earlier version's settings id (its user data folder name).</summary>
        private string Ubi => (m_majorVersion - 1).ToString();

        /// <summary>Whether the host can migrate any kind of custom settings of the earlier version.</summary>
        public bool IsMigrationAvailable
        {
            get
            {
                foreach (ECustomSettingsTypeEnum type in Enum.GetValues(typeof(ECustomSettingsTypeEnum)))
                {
                    if (m_host.CanMigrate(type, Ubi))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>Migrates every kind that the host can migrate; true when all that were tried succeeded.</summary>
        public bool? ShowDialog()
        {
            bool ok = true;
            foreach (ECustomSettingsTypeEnum type in Enum.GetValues(typeof(ECustomSettingsTypeEnum)))
            {
                if (m_host.CanMigrate(type, Ubi))
                {
                    bool migrated = m_host.Migrate(type, Ubi);
                    CIPEvents.Add(new CIPEvent(type.ToString(), migrated ? "Migrated" : "Failed"));
                    Log(type + (migrated ? " migrated" : " failed") + " from " + Ubi + " into " + m_userAppDataPath);
                    ok &= migrated;
                }
            }
            return ok;
        }

        private static void Log(string line)
        {
            if (!string.IsNullOrEmpty(LogsFolder))
            {
                Directory.CreateDirectory(LogsFolder);
                File.AppendAllText(Path.Combine(LogsFolder, "SettingsMigration.log"), line + Environment.NewLine);
            }
        }
    }
}
