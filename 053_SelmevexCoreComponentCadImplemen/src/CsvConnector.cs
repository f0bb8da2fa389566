using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using Selmevex.Core.Framework.CommandSets;
using Selmevex.Core.Framework.DynamicObjectModel;
using Selmevex.Core.Framework.Formats;
using Selmevex.Core.Framework.Logging;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.Preferences;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.DynamicObjectModel.Widgets;

namespace Selmevex.Core.Component.Cad.Implementation.AttributeDataConnectors {

    /// <summary>
    /// CsvConnector class is simple data connector, which provides capability to use CSV file data
    /// in CORE.
    /// It implements the AttributeDataConnector abstract base class.
    /// </summary>
    public class CsvConnector : AttributeDataConnector {
        private DataTable table;

        /// <summary>
        /// The constructor which initializes the Csv Data Connector
        /// </summary>
        /// <param name="dataModel">The input propertyConnectorModel</param>
        public CsvConnector(AttributeDataConnectorModel dataModel) : base(KnownDataConnectorIds.Csv, dataModel) { }

        /// <summary>
        /// Csv Connector Supports Multiple Connector Instances
        /// </summary>
        public override bool MultipleInstancesAllowed => true;

        /// <summary>
        /// Display name for connector
        /// </summary>
        public override string DisplayName => SimpleDisplayName; // Same to convenience of UI

        /// <summary>
        /// Simple display name for data connector
        /// </summary>
        public override string SimpleDisplayName => "CSV File";

        /// <summary>
        /// Returns Preferences cast to right preferences type
        /// </summary>
        private CsvConnectorPreferences Prefs => (CsvConnectorPreferences)Preferences;

        /// <summary>
        /// Create the preferences/settings instance to be used for this connector.
        /// </summary>
        protected override ICoreApplicationSettings CreatePreferences() {
            return new CsvConnectorPreferences();
        }

        /// <summary>
        /// Initializes Supported Attributes
        /// </summary>
        /// <param name="existingAttributeRecords"></param>
        /// <param name="outputArgs"></param>
        public override void InitializeSupportedAttributes(
            IList<AttributeSettingsRecord> existingAttributeRecords,
            ICommandOutputArgs outputArgs) {
            // The connector goes online before its attributes are rebuilt; the attribute list is
            // cleared first so repeated calls do not add duplicates.
            GoOnline();
            ClearSupportedAttributes();

            // -- Add General Attribute - Used as a bin for noun entities
            var id = new DynamicAttributeId(Guid.Empty, Path.GetFileName(Prefs.Filename));
            // The whole loaded table is exposed as one attribute named after the file; the getter
            // returns the current field, so it reflects later reloads.
            var dataType = new DynamicAttributeType(this, id, id.Name, typeof(DataTable), AttributeOfflineRequirement.WhenOnline, StateNumberToken.Invalid, table);
            var attributeWiring = new AttributeWiring(dataType, new CoreDynamicObjectTypeCollection() { StandardDynamicObjectTypes.WorkspaceType });
            attributeWiring.GetValueDelegate = (IDynamicObject nativeanddynamicobjectcontext, DynamicAttributeId attributeid) => { return table; };
            AddSupportedAttribute(attributeWiring);
        }

        /// <summary>
        /// Initializes un-initialized Supported Attributes
        /// </summary>
        /// <param name="outputArgs"></param>
        public override void InitializeData(ICommandOutputArgs outputArgs) {
            // The table is cleared first, so an empty path or any failure leaves no stale data
            // from an earlier load.
            table = null;

            // Get the CSV File Path
            var filename = Prefs.Filename;
            // An empty path counts as not configured: the method returns without an error and
            // without going offline.
            if (string.IsNullOrEmpty(filename)) return;

            try {
                // Only an existing file with a .csv extension, checked without regard to case, is
                // read; anything else takes the connector offline.
                if (!File.Exists(filename) || !filename.EndsWith(".csv", StringComparison.OrdinalIgnoreCase)) {
                    outputArgs.ErrorMessage = "CSV file is missing.";//i18n
                    GoOffline(long.MaxValue, outputArgs.ErrorMessage);
                    return;
                }
                string errorMessage;
                // The uint skip count is cast to int, so values above int.MaxValue would turn
                // negative.
                table = Csv.ReadCsvFile(filename, CsvDelimiter.Comma, Prefs.FirstRowContainsColumnNames, (int)Prefs.NumberOfRowsToSkip, Prefs.RemoveExcelFormulaMarkup, out errorMessage);
                // A non-null error message from the reader counts as failure even if a table was
                // returned.
                if (errorMessage != null) {
                    outputArgs.ErrorMessage = errorMessage;
                    GoOffline(long.MaxValue, outputArgs.ErrorMessage);
                    return;
                }
            } catch (Exception exc) {
                // Any exception is reported, logged with its stack trace and turns into an offline
                // state instead of being thrown further.
                outputArgs.ErrorMessage = "A problem occurred when loading CSV file '" + Prefs.Filename + "'. " + exc.Message;
                LoggingDocument.Instance.Log(LoggingLevel.Error, "error", exc.Message + " " + exc.StackTrace);
                Console.WriteLine(exc);
                GoOffline(long.MaxValue, outputArgs.ErrorMessage);
                return;
            }
        }

        /// <summary>
        /// Data Connector can declare the document mapping key of it's primary file
        /// and it's workspace, so that upon opening a file within CORE UX, the file is
        /// opened within the same connector workspace.
        /// </summary>
        public override string GetPrimaryFilePreferenceKey() {
            return CsvConnectorPreferences.PrimaryFileKey;
        }
    }
}
