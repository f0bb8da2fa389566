/*
 * Reads one operation's process-planning data from an Excel workbook and publishes it as seven
 * workspace attributes: one string from the settings, one string read from the workbook, and five
 * tables. The constructor wires each attribute to a lambda that reads a field.
 * InitializeSupportedAttributes resets those fields to empty tables with fixed schemas.
 * InitializeData then fills them from the Routing, Tools and Parts sheets and from a sheet named
 * after the configured operation number. The semicolon-separated tool, part and attachment lists
 * in each task row are expanded into child tables keyed by task number, and tool and part details
 * are looked up by name. A missing file or sheet takes the connector offline and leaves the fields
 * as they were.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using Selmevex.Core.Framework.CommandSets;
using Selmevex.Core.Framework.DynamicObjectModel;
using Selmevex.Core.Framework.Factory;
using Selmevex.Core.Framework.Formats;
using Selmevex.Core.Framework.Logging;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.Preferences;
using Selmevex.Core.Framework.Utility;


namespace Selmevex.Core.Component.Cad.Implementation.AttributeDataConnectors
{
    /// <summary>
    /// Data connector for process planning express.
    /// </summary>
    [AutoLoadWithEnvironmentVariableOnly("AK_PPX")]
    public class ProcessPlanningExpressConnector : AttributeDataConnector
    {
        /// <summary>
        /// These header names are used to find rows and cells in the workbook sheets and to name
        /// the output table columns, so they must match the workbook's header text.
        /// </summary>
        private const string operationNumberColumn = "Operation Number";
        private const string routingNameColumn = "Routing Name (title)";
        private const string attachedResourcesColumn = "Attached Resources";
        private const string operationTasksAttName = "Operation Tasks";
        private const string taskPartsAttName = "Task Parts";
        private const string taskToolsAttName = "Task Tools";
        private const string taskReferenceAttachmentsAttName = "Task Reference Attachments";
        private const string taskToolsColumn = "Task tools";
        private const string taskPartsColumn = "Task Parts";
        private const string taskReferenceAttachmentsColumn = "Task Reference Attachments";
        private const string taskNumColumn = "Task #";
        private const string toolNameColumn = "Tool Name";
        private const string hardSoftColumn = "Hard/Soft";
        private const string locationColumn = "Location";
        private const string occurrencesColumn = "Occurrences";
        private const string partNameColumn = "Part #";
        private const string nomenclatureColumn = "Nomenclature";
        private const string nsnColumn = "NSN";

        /// <summary>
        /// Each attribute identity pairs a fixed GUID with a name and is handed to CreateAttribute
        /// in the constructor.
        /// </summary>
        private readonly DynamicAttributeId operationNumberAttId = new DynamicAttributeId(new Guid("597E2DEF-9BEB-4bfc-9042-C63AD8F281B7"), "Operation Number");
        private readonly DynamicAttributeId routingNameAttId = new DynamicAttributeId(new Guid("38C51CCC-5891-4cda-89EF-BAC7E0A2FDA0"), "Routing Name (title)");
        private readonly DynamicAttributeId attachedResourcesAttId = new DynamicAttributeId(new Guid("9C93AC8A-F314-4614-AAFA-3786473FF8B4"), "Attached Resources");
        private readonly DynamicAttributeId tasksAttId = new DynamicAttributeId(new Guid("FF33FBF5-FD78-46b5-A007-4102E8026A16"), "Operation Tasks");
        private readonly DynamicAttributeId taskPartsAttId = new DynamicAttributeId(new Guid("2F198C15-505F-4f25-9FE4-096F2B3CB612"), "Task Parts");
        private readonly DynamicAttributeId taskToolsAttId = new DynamicAttributeId(new Guid("DF1F704F-E5F9-4132-AFD5-4D6488130F88"), "Task Tools");
        private readonly DynamicAttributeId taskReferenceAttachmentsAttId = new DynamicAttributeId(new Guid("AFF7F2A2-FD39-4fc7-B1D4-2824E7D0BDD2"), "Task Reference Attachments");

        /// <summary>
        /// These fields hold the current attribute values. The getters registered in the
        /// constructor read them on each request, so replacing a table here changes what callers
        /// see without registering anything again.
        /// </summary>
        private string routingName = string.Empty;
        private DataTable attachedResources = new DataTable("Attached Resources");
        private DataTable tasks = new DataTable("Tasks");
        private DataTable taskParts = new DataTable("Task Parts");
        private DataTable taskTools = new DataTable("Task Tools");
        private DataTable taskReferenceAttachments = new DataTable("Task Reference Attachments");

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessPlanningExpressConnector"/> class.
        /// </summary>
        /// <param name="dataModel">The data model to populate.</param>
        /// <exception cref="ArgumentNullException">Any parameter is null.</exception>
        public ProcessPlanningExpressConnector(AttributeDataConnectorModel dataModel)
            : base(Framework.Documents.KnownDataConnectorIds.ProcessPlanningExpress, dataModel)
        {
            // Each registration passes a lambda rather than a value. CreateAttribute invokes it
            // once for a table's initial value and again on every value request.
            this.AddSupportedAttribute(
                this.CreateAttribute(
                    this.operationNumberAttId,
                    ProcessPlanningExpressConnector.operationNumberColumn,
                    () => this.Prefs.OperationNumber));
            this.AddSupportedAttribute(
                this.CreateAttribute(
                    this.routingNameAttId,
                    ProcessPlanningExpressConnector.routingNameColumn,
                    () => this.routingName));
            this.AddSupportedAttribute(
                this.CreateAttribute(
                    this.attachedResourcesAttId,
                    ProcessPlanningExpressConnector.attachedResourcesColumn,
                    () => this.attachedResources));
            this.AddSupportedAttribute(
                this.CreateAttribute(
                    this.tasksAttId,
                    ProcessPlanningExpressConnector.operationTasksAttName,
                    () => this.tasks));
            this.AddSupportedAttribute(
                this.CreateAttribute(
                    this.taskPartsAttId,
                    ProcessPlanningExpressConnector.taskPartsAttName,
                    () => this.taskParts));
            this.AddSupportedAttribute(
                this.CreateAttribute(
                    this.taskToolsAttId,
                    ProcessPlanningExpressConnector.taskToolsAttName,
                    () => this.taskTools));
            this.AddSupportedAttribute(
                this.CreateAttribute(
                    this.taskReferenceAttachmentsAttId,
                    ProcessPlanningExpressConnector.taskReferenceAttachmentsAttName,
                    () => this.taskReferenceAttachments));
        }

        /// <summary>
        /// Gets a value indicating whether multiple instances are permitted.
        /// </summary>
        public override bool MultipleInstancesAllowed
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a display name that is unique within the scope of the current program and all profiles.
        /// This property returns <see cref="SimpleDisplayName"/> if
        /// no file has been assigned yet.
        /// </summary>
        /// <value>The display name.</value>
        public override string DisplayName
        {
            get
            {
                var filename = this.Prefs.Filename;
                // Without a file, only the short name is shown.
                if (string.IsNullOrEmpty(filename))
                {
                    return SimpleDisplayName;
                }

                // The file name without its folder is combined with the operation. For example,
                // "work\plan.xlsx" with operation "10" gives "Process Planning Express (plan.xlsx;
                // operation '10')".
                return string.Format(
                    CultureInfo.InvariantCulture,
                    "Process Planning Express ({0}; operation '{1}')",
                    Path.GetFileName(filename),
                    this.Prefs.OperationNumber);
            }
        }

        /// <summary>
        /// Gets a data connector name that may not be unique to the client.
        /// </summary>
        /// <value>The simplified name that may not be unique to the client.</value>
        public override string SimpleDisplayName
        {
            get
            {
                return "PPX";
            }
        }

        /// <summary>
        /// Gets the c;ient settings of this <see cref="ProcessPlanningExpressConnector"/>.
        /// </summary>
        /// <value>The data connector client settings.</value>
        private ProcessPlanningExpressConnectorPreferences Prefs
        {
            get
            {
                // The cast assumes Preferences holds the object returned by CreatePreferences; any
                // other type makes it throw InvalidCastException.
                return (ProcessPlanningExpressConnectorPreferences)this.Preferences;
            }
        }

        /// <summary>
        /// Returns a new instance of the client settings for this client.
        /// </summary>
        /// <returns>A class that derives from <see cref="CoreApplicationSettings"/>.</returns>
        protected override ICoreApplicationSettings CreatePreferences()
        {
            return new ProcessPlanningExpressConnectorPreferences();
        }

        /// <summary>
        /// Called from <see cref="AttributeDataConnector.InitializeProperties()"/> to allow all
        /// implementations to initialize all supported attribute values.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Literal with long string")]
        public override void InitializeSupportedAttributes(IList<AttributeSettingsRecord> records, ICommandOutputArgs outputArgs)
        {
            // Resets all shared state so a reload starts from empty tables. InitializeData appends
            // rows to the tables created here rather than clearing them.
            this.routingName = string.Empty;
            this.attachedResources = new DataTable(ProcessPlanningExpressConnector.attachedResourcesColumn);

            // initialize for offline
            this.tasks = new DataTable("Tasks");
            // The child tables get their schemas here because InitializeData adds rows by
            // position: task number, part, occurrence count, nomenclature, NSN. A table lacking
            // these columns would reject those Rows.Add calls.
            this.taskParts = new DataTable("Task Parts");
            this.taskParts.Columns.Add(ProcessPlanningExpressConnector.taskNumColumn, typeof(int));
            this.taskParts.Columns.Add(ProcessPlanningExpressConnector.partNameColumn, typeof(string));
            this.taskParts.Columns.Add(ProcessPlanningExpressConnector.occurrencesColumn, typeof(string));
            this.taskParts.Columns.Add(ProcessPlanningExpressConnector.nomenclatureColumn, typeof(string));
            this.taskParts.Columns.Add(ProcessPlanningExpressConnector.nsnColumn, typeof(string));

            // The column order is task number, tool name, hard/soft, location, matching the
            // positional Rows.Add in InitializeData.
            this.taskTools = new DataTable(ProcessPlanningExpressConnector.taskToolsAttName);
            this.taskTools.Columns.Add(ProcessPlanningExpressConnector.taskNumColumn, typeof(int));
            this.taskTools.Columns.Add(ProcessPlanningExpressConnector.toolNameColumn, typeof(string));
            this.taskTools.Columns.Add(ProcessPlanningExpressConnector.hardSoftColumn, typeof(string));
            this.taskTools.Columns.Add(ProcessPlanningExpressConnector.locationColumn, typeof(string));

            // Each row holds one reference attachment, keyed by task number.
            this.taskReferenceAttachments = new DataTable("Task Reference Attachments");
            this.taskReferenceAttachments.Columns.Add(ProcessPlanningExpressConnector.taskNumColumn, typeof(int));
            this.taskReferenceAttachments.Columns.Add("Reference Attachment", typeof(string));
        }

        /// <summary>
        /// Returns a unique preference key that specifies the primary file for this connector.
        /// </summary>
        /// <returns>The primary file.</returns>
        public override string GetPrimaryFilePreferenceKey()
        {
            return ProcessPlanningExpressConnectorPreferences.PrimaryFileKey;
        }

        /// <summary>
        /// Loads the routing, tools, parts and task data of the configured operation from the workbook.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Legacy #pragma")]
        public override void InitializeData(ICommandOutputArgs outputArgs)
        {
            // Goes online first; each early return below switches back offline with its own
            // message.
            this.GoOnline();

            // File.Exists returns false for a null or empty path, so the short-circuit keeps
            // EndsWith from running on null.
            var filePath = this.Prefs.Filename;
            // Only existing files ending in .xls, .xlsx or .xlsm are accepted, compared
            // case-insensitively.
            if (!File.Exists(filePath) || (!filePath.EndsWith(".xls", StringComparison.OrdinalIgnoreCase)
                && !filePath.EndsWith(".xlsx", StringComparison.OrdinalIgnoreCase)
                && !filePath.EndsWith(".xlsm", StringComparison.OrdinalIgnoreCase)))
            {
                outputArgs.ErrorMessage = "Workbook file is missing.";
                this.GoOffline(long.MaxValue, "Workbook file is missing.");
                return;
            }

            // Four sheets are read, and the one named after the operation number holds that
            // operation's tasks. Each GetDataTable call can set outputArgs.ErrorMessage, so a
            // later sheet's message replaces an earlier one.
            var routings = ProcessPlanningExpressConnector.GetDataTable(filePath, "Routing", outputArgs);
            var tools = ProcessPlanningExpressConnector.GetDataTable(filePath, "Tools", outputArgs);
            var parts = ProcessPlanningExpressConnector.GetDataTable(filePath, "Parts", outputArgs);
            var operationTasks = ProcessPlanningExpressConnector.GetDataTable(filePath, this.Prefs.OperationNumber, outputArgs);
            // A null table means GetDataTable caught an exception. A table returned together with
            // a helper error message still passes this check.
            if (routings == null || tools == null || parts == null || operationTasks == null)
            {
                this.GoOffline(long.MaxValue, "Workbook worksheet could not be loaded.");
                return;
            }

            // Only the routing row whose Operation Number matches the preference is used. Without
            // a match, routingName and attachedResources keep their reset values.
            var routingRow = routings.GetRowWithFieldValue(ProcessPlanningExpressConnector.operationNumberColumn, this.Prefs.OperationNumber);
            if (routingRow != null)
            {
                this.routingName = routingRow.SafeGetStringValueFromCell(ProcessPlanningExpressConnector.routingNameColumn, string.Empty);
                // An attached resources cell such as "Jig A;Gauge 2" becomes a one-column table
                // with the rows "Jig A" and "Gauge 2".
                this.attachedResources = ProcessPlanningExpressConnector.CreateTableFromListValue(routingRow.SafeGetStringValueFromCell(ProcessPlanningExpressConnector.attachedResourcesColumn, string.Empty), ProcessPlanningExpressConnector.attachedResourcesColumn);
            }

            foreach (var taskRow in operationTasks.Rows.Cast<DataRow>())
            {
                var taskTools = taskRow.SafeGetStringValueFromCell(ProcessPlanningExpressConnector.taskToolsColumn, string.Empty);
                var taskParts = taskRow.SafeGetStringValueFromCell(ProcessPlanningExpressConnector.taskPartsColumn, string.Empty);
                var taskReferenceAttachments = taskRow.SafeGetStringValueFromCell(ProcessPlanningExpressConnector.taskReferenceAttachmentsColumn, string.Empty);
                // A task row without a readable task number falls back to the given default 0.
                var taskNum = taskRow.SafeGetIntValueFromCell(ProcessPlanningExpressConnector.taskNumColumn, 0);

                foreach (var toolName in ProcessPlanningExpressConnector.GetListValueTokens(taskTools))
                {
                    // Tools not found on the Tools sheet are dropped. A tool listed twice in one
                    // task gives two rows, unlike parts, which are counted.
                    var toolRow = tools.GetRowWithFieldValue(ProcessPlanningExpressConnector.toolNameColumn, toolName);
                    if (toolRow != null)
                    {
                        this.taskTools.Rows.Add(
                            taskNum,
                            toolName,
                            toolRow.SafeGetStringValueFromCell(ProcessPlanningExpressConnector.hardSoftColumn, string.Empty),
                            toolRow.SafeGetStringValueFromCell(ProcessPlanningExpressConnector.locationColumn, string.Empty));
                    }
                }

                // Repeated part numbers within one task are counted. For example, "P1;P2;P1" gives
                // P1→2 and P2→1, so each part appears once per task with its count stored in the
                // string-typed Occurrences column.
                var parsedTaskParts = new Dictionary<string, int>();
                foreach (var partNumber in ProcessPlanningExpressConnector.GetListValueTokens(taskParts))
                {
                    if (!parsedTaskParts.ContainsKey(partNumber))
                    {
                        parsedTaskParts[partNumber] = 0;
                    }

                    parsedTaskParts[partNumber]++;
                }

                foreach (var taskPart in parsedTaskParts)
                {
                    // Part numbers not found on the Parts sheet are skipped, as tools are.
                    var partRow = parts.GetRowWithFieldValue(ProcessPlanningExpressConnector.partNameColumn, taskPart.Key);
                    if (partRow != null)
                    {
                        this.taskParts.Rows.Add(
                            taskNum,
                            taskPart.Key,
                            taskPart.Value,
                            partRow.SafeGetStringValueFromCell(ProcessPlanningExpressConnector.nomenclatureColumn, string.Empty),
                            partRow.SafeGetStringValueFromCell(ProcessPlanningExpressConnector.nsnColumn, string.Empty));
                    }
                }

                foreach (var referenceAttachment in ProcessPlanningExpressConnector.GetListValueTokens(taskReferenceAttachments))
                {
                    // Attachments are copied as listed, with no lookup and no de-duplication.
                    this.taskReferenceAttachments.Rows.Add(taskNum, referenceAttachment);
                }
            }

            // Once expanded into child tables, the list columns are removed, so the tasks
            // attribute keeps only the remaining columns. DataColumnCollection.Remove throws when
            // a name is absent, so the operation sheet must have all three headers.
            operationTasks.Columns.Remove(ProcessPlanningExpressConnector.taskToolsColumn);
            operationTasks.Columns.Remove(ProcessPlanningExpressConnector.taskPartsColumn);
            operationTasks.Columns.Remove(ProcessPlanningExpressConnector.taskReferenceAttachmentsColumn);
            // The tasks table is published only after all child tables are filled; an exception
            // above leaves the previous tasks table in place.
            this.tasks = operationTasks;
            this.CleanupTables();
        }

        /// <summary>
        /// Removes any potential null/empty string objects in the data returned from excel.
        /// </summary>
        private void CleanupTables()
        {
            // Runs after every table is built, including the tasks table taken from the worksheet.
            this.attachedResources?.CleanEmptyRows();
            this.tasks?.CleanEmptyRows();
            this.taskParts?.CleanEmptyRows();
            this.taskTools?.CleanEmptyRows();
            this.taskReferenceAttachments?.CleanEmptyRows();
        }

        /// <summary>
        /// Builds a single-column table named tableName with one row per list token. An empty or
        /// null list gives the column and no rows.
        /// </summary>
        private static DataTable CreateTableFromListValue(string listValue, string tableName)
        {
            var dt = new DataTable(tableName);
            dt.Columns.Add("Values");

            foreach (var token in ProcessPlanningExpressConnector.GetListValueTokens(listValue))
            {
                dt.Rows.Add(token);
            }

            return dt;
        }

        private static IEnumerable<string> GetListValueTokens(string listValue)
        {
            // Splits on ';' and drops empty entries, so "A;;B;" gives A and B. Tokens are not
            // trimmed: "A; B" gives "A" and " B", and the leading space then takes part in name
            // lookups. Null input yields an empty sequence.
            return listValue?.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries) ?? new string[0];
        }

        /// <summary>
        /// Returns the sheet's table or null. A helper-reported error is written to outputArgs, but
        /// its table is still returned. An exception is logged, described in outputArgs, and turned
        /// into null.
        /// </summary>
        private static DataTable GetDataTable(string filename, string worksheetName, IOutputArgs outputArgs)
        {
            try
            {
                string basicError;
                var dataTable = ExcelClientHelpers.GetDataTable(filename, 0, true, worksheetName, false, out basicError);

                if (!string.IsNullOrEmpty(basicError))
                {
                    outputArgs.ErrorMessage = basicError;
                }

                return dataTable;
            }
            catch (Exception ex)
            {
                outputArgs.ErrorMessage = string.Format("Unable to load worksheet '{0}' from file '{1}'. {2}", worksheetName, filename, ex.Message);
                LoggingDocument.Instance.Log(LoggingLevel.Error, "error", ex.Message + " " + ex.StackTrace);
                Console.WriteLine(ex);
            }

            return null;
        }

        /// <summary>
        /// Builds the attribute type and wiring for one value. A DataTable gets the table current
        /// at registration as its initial value plus a grid view widget; other types get neither.
        /// The wiring is limited to the workspace object type, and its delegate ignores the context
        /// and id, invoking getAttributeValue on each read so it returns the field's current value.
        /// </summary>
        private AttributeDataConnector.AttributeWiring CreateAttribute<T>(DynamicAttributeId attributeId, string displayName, Func<T> getAttributeValue)
        {
            DynamicAttributeType attributeType;

            // The type comparison is exact, so only T equal to DataTable takes the grid branch;
            // the two string attributes take the other.
            if (typeof(T) == typeof(DataTable))
            {
                attributeType = new DynamicAttributeType(
                    this,
                    attributeId,
                    displayName,
                    typeof(DataTable),
                    AttributeOfflineRequirement.Always,
                    0L,
                    getAttributeValue.Invoke(),
                    new UiWidgetInfo(CommonUiWidget.GridView),
                    null);
            }
            else
            {
                attributeType = new DynamicAttributeType(
                    this,
                    attributeId,
                    displayName,
                    typeof(T),
                    AttributeOfflineRequirement.Always,
                    0L,
                    null,
                    null,
                    null);
            }

            var anAttribute = new AttributeDataConnector.AttributeWiring(attributeType, new CoreDynamicObjectTypeCollection { StandardDynamicObjectTypes.WorkspaceType });

            anAttribute.GetValueDelegate = (nativeanddynamicobjectcontext, attributeid) => getAttributeValue.Invoke();

            return anAttribute;
        }
    }
}
