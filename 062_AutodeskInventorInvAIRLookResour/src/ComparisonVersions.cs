/*
 * Builds the list of older versions offered in a compare dialog and picks which one is selected by
 * default. It works from the running product's version and release year. SetupVersionInfo reads
 * both values through InvFlowRibbonUtil.MessageDispatcher, so that dispatcher must be set before
 * the call. It appends to Items without clearing them, so each call adds another set of entries.
 */
using System.Collections.Generic;
using System.Windows.Markup;

namespace Autodesk.Inventor.InvAIRLookResources
{
    /// <summary>
    /// ComparisonVersions represent all versions that can be selected in the compare dialog
    /// </summary>
    [ContentProperty("Items")]
    public class ComparisonVersions
    {
        /// <summary>
        /// Number of earlier release years listed when the current build is the year's first one
        /// (minor 0 with no alpha/beta); otherwise one fewer year is listed.
        /// </summary>
        private const int s_MajorVersionToShow = 3;
        /// <summary>
        /// Minor number placed in the Value and VersionInfo of each earlier year's entry, while
        /// that entry's DisplayName shows only the year.
        /// </summary>
        private const int s_preVersionMinor = 9;

        public string CurrentSoftwareVersion { get; set; } = string.Empty;
        public VersionInfo DefaultCompareVersionInfo { get; set; } = VersionInfo.Empty;
        public VersionInfo CurrentSoftwareVersionInfo { get; set; } = VersionInfo.Empty;

        private ComparisonVersionList _Items = new ComparisonVersionList();
        public ComparisonVersionList Items
        {
            get
            {
                return _Items;
            }
        }

        public void SetupVersionInfo()
        {
            string inventorVersion;
            InvFlowRibbonUtil.MessageDispatcher.GetInventorVersion(out inventorVersion);
            string yearStr;
            InvFlowRibbonUtil.MessageDispatcher.GetProductReleaseYear(out yearStr);
            // Only Minor and AlphaBeta of the parsed version are kept; the major number is
            // replaced by the release year.
            VersionInfo curVersion = VersionInfo.ParseVersion(inventorVersion);
            int curYear = int.Parse(yearStr);
            int curMinor = curVersion.Minor;
            CurrentSoftwareVersionInfo = new VersionInfo(curYear, curVersion.Minor, curVersion.AlphaBeta);
            CurrentSoftwareVersion = CurrentSoftwareVersionInfo.RawVersionString;

            int baseMinor = curMinor;
            // Example: for year 2025 with minor 2, the loop adds 2025.1 and then 2025. The default
            // becomes 2025, the last one added. Two earlier years follow with values 2024.9 and
            // 2023.9, shown as 2024 and 2023.
            bool isBaseV0 = (baseMinor == 0 && curVersion.AlphaBeta == 0);

            // add this year's earlier versions first
            while (baseMinor > 0)
            {
                string value = VersionInfo.ToRawString(curYear, baseMinor - 1, 0);
                _Items.Add(new ComparisonVersion() { Value = value, DisplayName = value, VersionInfo = new VersionInfo(curYear, baseMinor - 1, 0) });
                baseMinor--;
            }
            
            // use last option as default
            if (!isBaseV0 && (_Items.Count > 0))
            {
                DefaultCompareVersionInfo = _Items[_Items.Count - 1].VersionInfo;
            }

            // add last year's versions
            for (int i = 1, sz = isBaseV0 ? s_MajorVersionToShow : s_MajorVersionToShow - 1; i <= sz; i++)
            {
                int year = curYear - i;
                _Items.Add(new ComparisonVersion() { Value = VersionInfo.ToRawString(year, s_preVersionMinor, 0), DisplayName =  VersionInfo.ToRawString(year, 0, 0), VersionInfo = new VersionInfo(year, s_preVersionMinor, 0) });
            }

            // if it's v0, use first option as default
            if (isBaseV0 && (_Items.Count > 0))
            {
                // A minor-0 build without alpha/beta has no same-year entries and lists three
                // earlier years, with the first (the previous year) as default. A minor-0
                // alpha/beta build gets neither default and keeps VersionInfo.Empty.
                DefaultCompareVersionInfo = _Items[0].VersionInfo;
            }
        }
    }

    // a list of versions
    public class ComparisonVersionList : List<ComparisonVersion>
    {

    }

    public class ComparisonVersion
    {
        public string Value { get; set; } = string.Empty;
        public string DisplayName { get; set; } = string.Empty;
        public VersionInfo VersionInfo { get; set; } = VersionInfo.Empty;
    }
}
