/*
 * Connector that offers one workspace attribute: a process-plan DataTable read from an Excel
 * workbook, CSV or XML file named in the preferences. InitializeSupportedAttributes creates the
 * output table with Step, Level and Description columns, and InitializeData then fills that same
 * table. InitializeData therefore has to run after it. The attribute's value delegate reads the
 * processPlan field each time it is called, so it always returns the latest table. InitializeData
 * checks the file and loads a source table through GetDataTable. It adds the extra source columns,
 * then copies the first row for each step name. Load failures, duplicate steps and exceptions are
 * reported through outputArgs.ErrorMessage instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Selmevex.Core.Framework.CommandSets;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.DynamicObjectModel;
using Selmevex.Core.Framework.Logging;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.Preferences;
using Selmevex.Core.Framework.Utility;

namespace Selmevex.Core.Component.Cad.Implementation.AttributeDataConnectors
{
    public class ProcessPlanningConnector : AttributeDataConnector
    {
        private const string StepOutputColumn = "Step";
        private const string LevelOutputColumn = "Level";
        private const string DescriptionOutputColumn = "Description";
        private const string ProcessPlanAttName = "Process Plan";

        /// <summary>
        /// Null until InitializeSupportedAttributes runs. Each run replaces it with an empty table,
        /// and the value delegate and InitializeData both use whichever table is current.
        /// </summary>
        private DataTable processPlan;

        public ProcessPlanningConnector(AttributeDataConnectorModel dataModel)
            : base(KnownDataConnectorIds.ProcessPlanning, dataModel)
        {
            var wiring = new AttributeWiring(
                new DynamicAttributeType(
                    this,
                    StandardAttributeIds.ProcessPlan,
                    ProcessPlanAttName,
                    typeof(DataTable),
                    AttributeOfflineRequirement.Required,
                    0,
                    processPlan,
                    new UiWidgetInfo(CommonUiWidget.Table)),
                new CoreDynamicObjectTypeCollection { StandardDynamicObjectTypes.WorkspaceType });

            // The lambda ignores both arguments and captures this, not the table, so callers see
            // the table and rows created later.
            wiring.GetValueDelegate = (nativeanddynamicobjectcontext, attributeid) => { return processPlan; };

            AddSupportedAttribute(wiring);
        }

        public override bool MultipleInstancesAllowed
        {
            // Returning false allows only one process-planning connector at a time.
            get { return false; }
        }

        public override string DisplayName
        {
            get
            {
                // With a preference of "plan.xlsx", this gives "Process Planning (plan.xlsx)".
                // With an empty or null path, it falls back to the plain name.
                var file = Prefs.Filename;
                if (string.IsNullOrEmpty(file))
                {
                    return SimpleDisplayName;
                }
                else
                {
                    return string.Format(CultureInfo.InvariantCulture, "Process Planning ({0})", Path.GetFileName(file));
                }
            }
        }

        public override string SimpleDisplayName
        {
            get { return "Process Planning"; }
        }

        private ProcessPlanningConnectorPreferences Prefs
        {
            get { return (ProcessPlanningConnectorPreferences)Preferences; }
        }

        protected override ICoreApplicationSettings CreatePreferences()
        {
            return new ProcessPlanningConnectorPreferences();
        }

        public override void InitializeSupportedAttributes(IList<AttributeSettingsRecord> records, ICommandOutputArgs outputArgs)
        {
            // Each call drops the previous table, including its rows and any extra columns copied
            // from an earlier load.
            processPlan = new DataTable(ProcessPlanAttName);
            processPlan.Columns.Add(StepOutputColumn, typeof(LinkingText));
            processPlan.Columns.Add(LevelOutputColumn, typeof(int));
            processPlan.Columns.Add(DescriptionOutputColumn, typeof(LinkingText));
        }

        public override string GetPrimaryFilePreferenceKey()
        {
            return ProcessPlanningConnectorPreferences.PrimaryFileKey;
        }

        public override void InitializeData(ICommandOutputArgs outputArgs)
        {
            // The connector goes online before validation; each failure path below calls GoOffline
            // with a message before returning.
            GoOnline();
            string filename = Prefs.Filename;

            // The file check accepts the same set of extensions as GetDataTable.
            if (!File.Exists(filename) ||
                (!filename.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) &&
                 !filename.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase) &&
                 !filename.EndsWith(".xlsm", StringComparison.OrdinalIgnoreCase) &&
                 !filename.EndsWith(".csv", StringComparison.OrdinalIgnoreCase) &&
                 !filename.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)))
            {
                // A null path also ends here, because File.Exists returns false for it.
                outputArgs.ErrorMessage = "Workbook file is missing.";
                GoOffline(long.MaxValue, "Workbook file is missing.");
                return;
            }

            string stepColumn = Prefs.ProcessStepColumnName;
            string levelColumn = Prefs.LevelColumnName;
            string descColumn = Prefs.DescriptionColumnName;
            try
            {
                var exceldt = GetDataTable(filename, Prefs.Worksheet, outputArgs);
                // GetDataTable has already written the reason into outputArgs.ErrorMessage, so
                // that message is reused for GoOffline.
                if (exceldt == null)
                {
                    GoOffline(long.MaxValue, outputArgs.ErrorMessage);
                    return;
                }

                // Validate data and preferences settings
                bool levelColumnExists = levelColumn.Trim() != "";
                // The level flag only checks that a name is configured; a configured level column
                // that is missing throws below. A description column that is missing is simply
                // treated as absent.
                bool descColumnExists = descColumn.Trim() != "" && exceldt.Columns.Contains(descColumn);

                // Clean up any empty rows in the source data
                exceldt.CleanEmptyRows();

                // Copy any "inbetween" columns (not Step, Level, or Description)
                var inbetweenColumns = new List<string>();
                // A source column is copied only if it is not one of the three configured columns
                // and not already in the output table. For example, source columns Process, Level
                // and Tool add only Tool. A source column literally named Step is also skipped
                // when the step column is configured differently, because the output already has
                // Step.
                foreach (DataColumn pt in exceldt.Columns)
                {
                    string colName = pt.ColumnName;
                    if (colName != levelColumn && colName != stepColumn && colName != descColumn && !processPlan.Columns.Contains(colName))
                    {
                        inbetweenColumns.Add(colName);
                        processPlan.Columns.Add(new DataColumn(colName, pt.DataType));
                    }
                }

                var skippedRows = new Dictionary<int, string>();
                // Used as a set of step names already seen; the bool value is never read. The
                // string key comparison is case-sensitive.
                var encounteredSteps = new Dictionary<string, bool>(exceldt.Rows.Count);
                if (!exceldt.Columns.Contains(stepColumn))
                {
                    // This throw is caught below, and its message becomes the error text. Any
                    // extra columns were added to the output table before this check.
                    throw new Exception("A column named '" + stepColumn + "' was not found in the data. This column is required and must contain unique names for the process steps.");
                }
                if (levelColumnExists && !exceldt.Columns.Contains(levelColumn))
                {
                    throw new Exception("A column named '" + levelColumn + "' was not found in the data. This column was specified in the preferences, so it is required and must contain the depth of each process step.");
                }

                for (int i = 0; i < exceldt.Rows.Count; i++)
                {
                    DataRow row = exceldt.Rows[i];

                    // Process Step will be used to create the final table
                    // Get the linking text from the column
                    LinkingText step = row.SafeGetLinkingTextFromCell(stepColumn, "");
                    // But get a simple string for use as the key
                    string stepAsString = step.ToString();

                    // Level can also be specified... if it gets messed up, use step 1
                    int level = levelColumnExists ? row.SafeGetIntValueFromCell(levelColumn, 1) : 1;
                    // This empty default is kept whenever there is no description column or the
                    // cell cannot be read.
                    LinkingText desc = new LinkingText(""); // make sure we have at least an empty item
                    if (descColumnExists)
                    {
                        // no check for error here; if there's an error, the cell is just ignored
                        desc = row.SafeGetLinkingTextFromCell(descColumn, desc);
                    }

                    // The first row for a step name wins. Later rows whose step gives the same
                    // string are not copied and are recorded as duplicates.
                    if (!encounteredSteps.ContainsKey(stepAsString))
                    {
                        DataRow dr = processPlan.NewRow();
                        dr[StepOutputColumn] = step;
                        dr[LevelOutputColumn] = level;
                        dr[DescriptionOutputColumn] = desc;

                        // insert rest of columns
                        foreach (string cname in inbetweenColumns)
                        {
                            // linking texts in the data will be stored as just the display (link) values -- no fancy functionality here
                            if (processPlan.Columns[cname].DataType == typeof(string))
                            {
                                // String columns are read through the safe getter with "" as the
                                // fallback; columns of any other type are copied as raw cell
                                // values.
                                dr[cname] = row.SafeGetStringValueFromCell(cname, "");
                            }
                            else
                            {
                                dr[cname] = row[cname]; // if there is some other type, go with that
                            }
                        }
                        processPlan.Rows.Add(dr);
                        encounteredSteps.Add(stepAsString, false);
                    }
                    else
                    {
                        // The zero-based index is reported as a sheet row below one header line: i
                        // = 0 becomes row 2. Keys are unique per index, so Add cannot collide.
                        skippedRows.Add(i + 2, stepAsString);
                    }
                }

                if (skippedRows.Count > 0)
                {
                    // Duplicates do not stop loading. This message replaces any warning
                    // GetDataTable left in outputArgs.
                    outputArgs.ErrorMessage = BuildDuplicateRowsErrorMessage(skippedRows);
                }
            }
            catch (Exception ex)
            {
                // Rows added before the exception stay in the table. Unlike the missing-file and
                // load-failure paths, this catch does not call GoOffline.
                outputArgs.ErrorMessage = ex.Message;
            }
        }

        /// <summary>
        /// Builds the duplicate report. For two entries, the heading reads "Duplicate Process
        /// Planning steps found.", followed by lines such as "Row number 5, Process 'Cut'", and
        /// ends with a note that those steps were left out.
        /// </summary>
        private static string BuildDuplicateRowsErrorMessage(ICollection<KeyValuePair<int, string>> duplicateRows)
        {
            string errorMessage = "Duplicate Process Planning step";
            if (duplicateRows.Count > 1)
            {
                errorMessage += "s";
            }
            errorMessage += " found." + Environment.NewLine + Environment.NewLine;
            errorMessage += "The following " + duplicateRows.Count + " process steps were found to have duplicate names in the source data:" + Environment.NewLine;
            foreach (var row in duplicateRows)
            {
                int rowNumber = row.Key;
                string stepName = row.Value;
                errorMessage += string.Format("Row number {0}, Process '{1}'\r\n", rowNumber, stepName);
            }

            errorMessage += Environment.NewLine;
            errorMessage += "These steps were not included in the process plan table.";

            return errorMessage;
        }

        /// <summary>
        /// Loads the planning data from a spreadsheet, CSV or XML file
        /// </summary>
        /// <param name="filename">The spreadsheet filename
        /// </param>
        private static DataTable GetDataTable(string filename, string worksheetOrTableName, IOutputArgs outputArgs)
        {
            // The extension chooses the reader. A file matching none of these leaves table null,
            // which leads to the "Could not find table" exception and a null return.
            bool isCsv = filename.EndsWith(".csv", StringComparison.InvariantCultureIgnoreCase);
            bool isXml = filename.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase);
            bool isExcel = filename.EndsWith(".xlsx", StringComparison.InvariantCultureIgnoreCase) ||
                                filename.EndsWith(".xlsm", StringComparison.InvariantCultureIgnoreCase) ||
                                filename.EndsWith(".xls", StringComparison.InvariantCultureIgnoreCase);
            DataTable table;

            try
            {
                string friendlyError = null;
                table = null;
                if (isCsv)
                {
                    // specify parameters so it doesn't slow down the app by showing a dialog initially
                    table = Csv.ReadCsvFile(filename, CsvDelimiter.Comma, true, 0, false, out friendlyError);
                }
                else if (isExcel)
                {
                    // The worksheet name selects the sheet. A friendly error from the helper is
                    // kept and reported only after a table has been obtained.
                    table = ExcelClientHelpers.GetDataTable(filename, 0, true, worksheetOrTableName, false, out friendlyError);
                }
                else if (isXml)
                {
                    // The first callback keeps the first DataTable value whose attribute name
                    // equals the requested table name. Later matches are ignored once table is
                    // set, and the second callback discards everything else the reader reports.
                    var xml = XDocument.Load(filename);
                    SelmevexXmlDataReader.ReadXml(
                        xml,
                        (value, dataType, attributeName) =>
                        {
                            if (dataType == typeof(DataTable) && table == null)
                            {
                                if (attributeName == worksheetOrTableName)
                                    table = (DataTable)value;
                            }
                        },
                        (these, arguments, are, not, used) =>
                        {

                        });
                }

                if (table == null)
                {
                    // This exception is caught below, so the caller receives null together with an
                    // error message that includes the file name.
                    throw new Exception("Could not find table named '" + worksheetOrTableName + "', or loading the table failed.");
                }

                // A friendly error that comes with a usable table is passed on as a warning while
                // the table is still returned.
                if (!string.IsNullOrEmpty(friendlyError))
                {
                    outputArgs.ErrorMessage = friendlyError;
                }
                return table;
            }
            catch (Exception ex)
            {
                // Every failure is prefixed with the file name, logged with its stack trace, and
                // turned into a null return instead of an exception.
                outputArgs.ErrorMessage = "Unable to load process plan from '" + filename + "'. " + ex.Message;
                LoggingDocument.Instance.Log(LoggingLevel.Error, "error", ex.Message + " " + ex.StackTrace);
                Console.WriteLine(ex);
            }
            return null;
        }

        protected override object GetObjectContextKey(IDynamicObject nativeAndDynamicObjectContext, DynamicAttributeId attributeId)
        {
            // Component occurrences are keyed by their Fingerprint; any other object uses the base
            // class key.
            if (nativeAndDynamicObjectContext is ICadComponentOccurrence)
            {
                return ((ICadComponentOccurrence)nativeAndDynamicObjectContext).Fingerprint;
            }

            return base.GetObjectContextKey(nativeAndDynamicObjectContext, attributeId);
        }
    }
}
