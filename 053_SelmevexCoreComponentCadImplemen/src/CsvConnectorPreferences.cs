/*
 * Holds the user-scoped settings for a CSV data connector: the file path, whether the first row
 * names the columns, how many lines to skip, and whether to strip Excel formula markup. Each
 * property reads and writes the base settings indexer under its own property name, and its default
 * comes from a string in an attribute. AcceptVisitor passes only the file path to a recipe
 * visitor, along with a setter so the visitor can replace it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing.Design;

using Selmevex.Core.Framework.CommandSets;
using Selmevex.Core.Framework.Formats;
using Selmevex.Core.Framework.Preferences;
using Selmevex.Core.Framework.Utility;

namespace Selmevex.Core.Component.Cad.Implementation.AttributeDataConnectors {
    public class CsvConnectorPreferences : CoreApplicationSettings {

        /// <summary>
        /// Public so that other code can find the file path setting by this key; the Filename
        /// property uses it as its own preference key.
        /// </summary>
        public const string PrimaryFileKey = "Selmevex.Core.AttributeDataConnectors.CsvDataConnector.Filename";

        private const string BasicCategoryName = "Basic";
        /// <summary>
        /// Category names group the settings in a property grid; the file path and header flag go
        /// under Basic, while row skipping and markup removal go under Data Cleanup.
        /// </summary>
        private const string CleanupCategoryName = "Data Cleanup";

        #region Preferences

        /// <summary>
        /// The default is an empty path.
        /// </summary>
        [PreferenceKey(PrimaryFileKey)]
        [Editor(typeof(CoreFileNameEditor), typeof(UITypeEditor))]
        [Category(BasicCategoryName)]
        [DisplayName("CSV file path")]
        [Description("The path to the CSV file.")]
        [DefaultSettingValue("")]
        [UserScopedSetting]
        [Browsable(true)]
        public string Filename {
            get {
                return (string)this["Filename"];
            }
            set {
                this["Filename"] = value;
            }
        }

        [PreferenceKey("Core.AttributeDataConnectors.CsvDataConnector.FirstRowContainsColumnNames")]
        [Category(BasicCategoryName)]
        [DisplayName("First row contains column names")]
        [Description("Enable this if the first row/line of the CSV file contains the names of the columns. If this is not enabled, the column names will be automatically generated.")]//i18n
        [DefaultSettingValue("True")]
        [UserScopedSetting]
        [Browsable(true)]
        public bool FirstRowContainsColumnNames {
            get {
                return (bool)this["FirstRowContainsColumnNames"];
            }
            set {
                this["FirstRowContainsColumnNames"] = value;
            }
        }

        /// <summary>
        /// Besides the CSV connector key, this attribute also lists a key under the Excel
        /// connector's name for the same setting.
        /// </summary>
        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.CsvDataConnector.NumberOfRowsToSkip",
            "Selmevex.Core.AttributeDataConnectors.ExcelDataConnector.NumberOfRowsToSkip")]
        [Category(CleanupCategoryName)]
        [DisplayName("Number of lines to skip")]
        [Description("The number of lines in the file to skip over before reading the column names and table data.")]//i18n
        [DefaultSettingValue("0")]
        [UserScopedSetting]
        [Browsable(true)]
        public uint NumberOfRowsToSkip {
            get {
                // The default of 0 means no lines are skipped before the column names and data are
                // read.
                return (uint)this["NumberOfRowsToSkip"];
            }
            set {
                this["NumberOfRowsToSkip"] = value;
            }
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.CsvDataConnector.RemoveExcelFormulaMarkup")]
        [Category(CleanupCategoryName)]
        [DisplayName("Remove Excel Formula Markup")]
        [Description("Some systems may tailor their CSV output towards use in Excel, and may add markup to the data fields that is specific to Excel, such as this equals sign and surrounding quotes:  =\"data\". This markup is often unwanted in exports. Set this option to true to remove this Excel-specific markup.")]
        [DefaultSettingValue("False")]
        [UserScopedSetting]
        [Browsable(true)]
        public bool RemoveExcelFormulaMarkup {
            get {
                return (bool)this["RemoveExcelFormulaMarkup"];
            }
            set {
                this["RemoveExcelFormulaMarkup"] = value;
            }
        }
        #endregion

        #region AcceptVisitor

        public override void AcceptVisitor(ActionInfo owningActionInfo, FormatId formatId, IRecipeVisitor visitor) {
            // The dictionary is keyed by property name, so nameof(Filename) gets the
            // PreferenceKeyAttribute on Filename.
            Dictionary<string, PreferenceKeyAttribute> prefKeys = PreferenceOptionMapper.GetKeys(this);
            // The lambda lets the visitor write a new path back into Filename.
            visitor.VisitFilenamePreference(owningActionInfo, formatId, prefKeys[nameof(Filename)], Filename, (newFilename) => Filename = newFilename);
        }

        #endregion
    }
}
