/*
 * Settings for the process-planning connector: the source file path, the worksheet or XML table
 * name, and the names of the step, level and description columns. Setting Filename shows or hides
 * the Worksheet row depending on the file extension. No constructor applies this, so the row's
 * visibility only changes when a path is assigned. The step-column getter chooses a fallback name
 * when nothing is stored, using a per-instance flag that makes "Step" stick once it has been
 * returned. AcceptVisitor exposes only the file path, together with a write-back callback.
 */
using Selmevex.Core.Framework.CommandSets;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Formats;
using Selmevex.Core.Framework.Preferences;
using Selmevex.Core.Framework.Utility;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Forms.Design;

namespace Selmevex.Core.Component.Cad.Implementation.AttributeDataConnectors
{
    public class ProcessPlanningConnectorPreferences : CoreApplicationSettings
    {
        public const string PrimaryFileKey = "Selmevex.Core.AttributeDataConnectors.ProcessPlanningConnector.Filename";

        [Editor(typeof(FileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [PreferenceKey(PrimaryFileKey)]
        [Category("Basic")]
        [DisplayName("File path")]
        [Description("The path to the file that contains the process plan / work instructions. This can be either a Microsoft Excel spreadsheet file, or a CSV file.")]
        [DefaultSettingValue("")]
        [UserScopedSetting]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public string Filename
        {
            get { return (string)this["Filename"]; }
            set
            {
                this["Filename"] = value;
                ChangeWorksheetBrowsableState(value);
            }
        }

        /// <summary>
        /// Worksheet is shown for .xlsx, .xls and .xml paths. It is hidden for null and for any
        /// other extension, such as .csv.
        /// </summary>
        private void ChangeWorksheetBrowsableState(string file)
        {
            bool isSpreadsheets = (file != null && (file.EndsWith(".xlsx", StringComparison.InvariantCultureIgnoreCase)
                                                    || file.EndsWith(".xls", StringComparison.InvariantCultureIgnoreCase)
                                                    || file.EndsWith(".xml", StringComparison.InvariantCultureIgnoreCase)));

            ChangeBrowsableState("Worksheet", isSpreadsheets);
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ProcessPlanningConnector.Worksheet")]
        [Category("Basic")]
        [DisplayName("Worksheet or table name")]
        [Description("The name of the worksheet within the Excel Workbook, or the table name from an XML file.")]
        [DefaultSettingValue("Sheet1")]
        [UserScopedSetting]
        [Browsable(true)]
        public string Worksheet
        {
            get { return (string)this["Worksheet"]; }
            set { this["Worksheet"] = value; }
        }

        /// <summary>
        /// A plain field, not a stored setting: it starts false for each new instance and is never
        /// reset afterwards.
        /// </summary>
        private bool stickWithStep = false;
        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ProcessPlanningConnector.ProcessStepColumnName")]
        [Category("Column Setup")]
        [DisplayName("Process step name column name")]
        [Description("The name of the column that contains the unique process step names. This is required. It is recommended to call this 'Step' because it will be called 'Step' in the output table.")]
        [DefaultSettingValue("")]
        [UserScopedSetting]
        [Browsable(true)]
        public string ProcessStepColumnName
        {
            get
            {
                // With nothing stored and a non-empty Filename (null also counts, since it is not
                // ""), the name is "Process". With nothing stored and an empty Filename, it is
                // "Step". For example, a read with no file yet returns "Step" and sets the flag,
                // so later empty reads stay "Step" even after a workbook is chosen.
                string stepColumn = (string)this["ProcessStepColumnName"];
                if (stepColumn == "")
                {
                    if (Filename != "" && stickWithStep == false)
                    {
                        stepColumn = "Process";
                    }
                    else
                    {
                        stepColumn = "Step";
                    }
                }

                // only do this if we specified "Step" as a column, not Process
                if (stepColumn == "Step")
                {
                    // Explicitly storing "Step" also sets the flag, although that only matters if
                    // the stored value is later blanked.
                    stickWithStep = true;
                }
                return stepColumn;
            }
            set
            {
                this["ProcessStepColumnName"] = value;
            }
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ProcessPlanningConnector.LevelColumnName")]
        [Category("Column Setup")]
        [DisplayName("Process step level column name")]
        [Description("The name of the column that contains the process step level (hierarchy) - leave empty if you have no level information.  It is recommended to call this 'Level' because it will be called 'Level' in the output table.")]
        [DefaultSettingValue("Level")]
        [UserScopedSetting]
        [Browsable(true)]
        public string LevelColumnName
        {
            get
            {
                // The connector trims this value and treats a blank result as "no level column",
                // in which case every step gets level 1.
                return (string)this["LevelColumnName"];
            }
            set
            {
                this["LevelColumnName"] = value;
            }
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ProcessPlanningConnector.DescriptionColumnName")]
        [Category("Column Setup")]
        [DisplayName("Process step description column name")]
        [Description("The name of the column that contains the process step description - leave empty if you have no description information. It is recommended to call this 'Description' because it will be called 'Description' in the output table.")]
        [DefaultSettingValue("Description")]
        [UserScopedSetting]
        [Browsable(true)]
        public string DescriptionColumnName
        {
            get
            {
                // A blank value, or a name that is not found in the source, leaves every
                // description as empty text.
                return (string)this["DescriptionColumnName"];
            }
            set
            {
                this["DescriptionColumnName"] = value;
            }
        }

        public override void AcceptVisitor(ActionInfo owningActionInfo, FormatId formatId, IRecipeVisitor visitor)
        {
            var k = PreferenceOptionMapper.GetKeys(this);
            // The write-back goes through the Filename setter, so a new path also refreshes
            // whether the Worksheet row is shown.
            visitor.VisitFilenamePreference(owningActionInfo, formatId, k["Filename"], Filename, newFilename => Filename = newFilename);
        }
    }
}
