// The ribbon's "new command" highlight: whether it is on, the version that commands are compared with, and each command's versions.
using System;
using System.Collections.Generic;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class HighlightNewManager
    {
        private readonly Dictionary<string, CmdVersionInfo> m_cmdVersions = new Dictionary<string, CmdVersionInfo>();
        private ComparisonVersions m_comparisonVersions;
        private VersionInfo m_selectedVersion;

        public static HighlightNewManager Instance { get; } = new HighlightNewManager();

        /// <summary>Refreshes the property panels' highlights (set by the panels' owner).</summary>
        public Action PanelUpdater { get; set; }

        public bool IsHighlightRibbon { get; set; }

        public bool IsAutoHide { get; set; }

        /// <summary>The versions a user may compare with, from the host's version and release year (asked once).</summary>
        private ComparisonVersions Comparison
        {
            get
            {
                if (m_comparisonVersions == null)
                {
                    var versions = new ComparisonVersions();
                    versions.SetupVersionInfo();
                    m_comparisonVersions = versions;
                }
                return m_comparisonVersions;
            }
        }

        /// <summary>The version that commands are compared with: the one selected, else the default one.</summary>
        public VersionInfo SelectedVersion => m_selectedVersion ?? Comparison.DefaultCompareVersionInfo;

        public List<string> GetAvailableComparisonVersions()
        {
            var values = new List<string>();
            foreach (ComparisonVersion version in Comparison.Items)
            {
                values.Add(version.Value);
            }
            return values;
        }

        /// <summary>Selects one of the available comparison versions; false when it is not one of them.</summary>
        public bool SelectComparisonVersion(string version)
        {
            foreach (ComparisonVersion candidate in Comparison.Items)
            {
                if (candidate.Value == version)
                {
                    m_selectedVersion = candidate.VersionInfo;
                    RefreshHighlightNew();
                    return true;
                }
            }
            return false;
        }

        public CmdVersionInfo FindCmdVersionInfo(string cmdInternalName)
        {
            CmdVersionInfo info;
            return m_cmdVersions.TryGetValue(cmdInternalName, out info) ? info : null;
        }

        public void AddCmdCreatedVersion(string cmdInternalName, string version)
        {
            GetOrAdd(cmdInternalName).CreatedVersion = VersionInfo.ParseVersion(version);
        }

        public void AddCmdUpdatedVersion(string cmdInternalName, string version)
        {
            GetOrAdd(cmdInternalName).UpdatedVersion = VersionInfo.ParseVersion(version);
        }

        /// <summary>Shows the highlights anew: the property panels refresh theirs.</summary>
        public void RefreshHighlightNew()
        {
            PanelUpdater?.Invoke();
        }

        private CmdVersionInfo GetOrAdd(string cmdInternalName)
        {
            CmdVersionInfo info = FindCmdVersionInfo(cmdInternalName);
            if (info == null)
            {
                info = new CmdVersionInfo();
                m_cmdVersions.Add(cmdInternalName, info);
            }
            return info;
        }
    }
}
