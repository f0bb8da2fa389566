/*
 * User-scoped settings for the spreadsheet attribute connector. Each property is stored through
 * the base indexer under its own property name and carries a PreferenceKey plus property-grid
 * metadata. The chosen data type decides whether the three mapping settings are shown in the grid:
 * the constructor applies this once from the stored value, and the DataFormatSimple setter applies
 * it again on every change. Two hidden, write-only properties turn incoming values into current
 * settings rather than keeping their own state. AcceptVisitor hands only the file path to a recipe
 * visitor, together with a callback that writes a replacement path back.
 */
using Selmevex.Core.Framework.CommandSets;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Formats;
using Selmevex.Core.Framework.Preferences;
using Selmevex.Core.Framework.Utility;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing.Design;

namespace Selmevex.Core.Component.Cad.Implementation.AttributeDataConnectors
{
    public class ExcelConnectorPreferences : CoreApplicationSettings
    {
        /// <summary>
        /// Public so other code can refer to the file-path setting by key; the Filename property
        /// uses it as its PreferenceKey, so the key is defined in one place.
        /// </summary>
        public const string PrimaryFileKey = "Selmevex.Core.AttributeDataConnectors.ExcelDataConnector.Filename";

        private const string BasicCategoryName = "Basic";
        private const string MappingCategoryName = "CAD Attribute Mapping";

        public ExcelConnectorPreferences()
        {
            // Reads the stored (or default "Table") format, so the Key attribute, Key column and
            // default-marker rows start hidden unless MapAsCADAttributes is already saved.
            ChangeMappingBrowsableState(DataFormatSimple);
        }

        [Editor(typeof(CoreFileNameEditor), typeof(UITypeEditor))]
        [PreferenceKey(PrimaryFileKey)]
        [Category(BasicCategoryName)]
        [DisplayName("Excel file path")]
        [Description("The path to the Microsoft Excel spreadsheet file.")]
        [DefaultSettingValue("")]
        [UserScopedSetting]
        [Browsable(true)]
        public string Filename
        {
            // The indexer name must match the property name exactly, because the settings base
            // stores values per property.
            get { return (string)this["Filename"]; }
            set { this["Filename"] = value; }
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ExcelDataConnector.Worksheet")]
        [Category(BasicCategoryName)]
        [DisplayName("Excel worksheet name")]
        [Description("The name of the worksheet within the Excel Workbook.")]
        [DefaultSettingValue("Sheet1")]
        [UserScopedSetting]
        [Browsable(true)]
        public string Worksheet
        {
            get { return (string)this["Worksheet"]; }
            set { this["Worksheet"] = value; }
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ExcelDataConnector.NumberOfRowsToSkip")]
        [Category(BasicCategoryName)]
        [DisplayName("Number of rows to skip")]
        [Description("The number of rows to skip over before reading the column names and table data.")]
        [DefaultSettingValue("0")]
        [UserScopedSetting]
        [Browsable(true)]
        public uint NumberOfRowsToSkip
        {
            // The stored value is unboxed as uint, so the setting can never hold a negative count;
            // the default "0" skips nothing.
            get { return (uint)this["NumberOfRowsToSkip"]; }
            set { this["NumberOfRowsToSkip"] = value; }
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ExcelDataConnector.DataFormatSimple")]
        [Category(BasicCategoryName)]
        [DisplayName("Type of data")]
        [Description(
            "Choose Table to add the whole worksheet as a Workspace table attribute." +
            " Choose MapAsCADAttributes to use the worksheet data for CAD component and instance attributes." +
            " Choose NameValuePairs to interpret the worksheet as name-value pairs which will be added as attributes in the Workspace.")]
        [DefaultSettingValue("Table")]
        [UserScopedSetting]
        [Browsable(true)]
        [RefreshProperties(RefreshProperties.All)]
        public ExcelDataFormatSimple DataFormatSimple
        {
            get { return (ExcelDataFormatSimple)this["DataFormatSimple"]; }
            set
            {
                this["DataFormatSimple"] = value;
                // Storing first and toggling afterwards, together with RefreshProperties.All, lets
                // the grid show or hide the mapping rows right after the user changes the type.
                ChangeMappingBrowsableState(value);
            }
        }

        private void ChangeMappingBrowsableState(ExcelDataFormatSimple value)
        {
            // Only MapAsCADAttributes shows the mapping settings; Table and NameValuePairs hide
            // all three. The strings passed below must match the property names of those settings.
            bool isMapping = (value == ExcelDataFormatSimple.MapAsCADAttributes);

            ChangeBrowsableState("KeyAttribute", isMapping);
            ChangeBrowsableState("Key", isMapping);
            ChangeBrowsableState("DefaultValueMarker", isMapping);
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ExcelDataConnector.DataFormat")]
        [Category(BasicCategoryName)]
        [DisplayName("Data Format OLD")]
        [Description(
            "This determines which attributes are created and where the attributes land." +
            " RawTable adds the spreadsheet to the workspace as a table." +
            " MappedByKey requires that the first row contains column names and one of those columns relates back to components or instances by name (see Key)." +
            " NameValuePairs requires the first column in the spreadsheet to contain unique attribute names and the second column to contain the values of those attributes which will be added to the workspace.")]
        [DefaultSettingValue("RawTable")]
        [UserScopedSetting]
        [Browsable(false)]
        public ExcelDataFormat DataFormatObsolete
        {
            // There is no getter, so this value is never read back; every assignment goes through
            // DataFormatSimple, which also updates the grid visibility. Both MappedByKey variants
            // become MapAsCADAttributes, so the difference between them is not kept.
            set
            {
                switch (value)
                {
                    case ExcelDataFormat.RawTable:
                        DataFormatSimple = ExcelDataFormatSimple.Table;
                        break;
                    case ExcelDataFormat.MappedByKey:
                        DataFormatSimple = ExcelDataFormatSimple.MapAsCADAttributes;
                        break;
                    case ExcelDataFormat.MappedByKeyWithDefaults:
                        DataFormatSimple = ExcelDataFormatSimple.MapAsCADAttributes;
                        break;
                    case ExcelDataFormat.NameValuePairs:
                        DataFormatSimple = ExcelDataFormatSimple.NameValuePairs;
                        break;
                    default:
                        // Reached only by values outside the four named members, for example an
                        // integer cast to the enum.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ExcelDataConnector.KeyAttribute")]
        [Category(MappingCategoryName)]
        [DisplayName("Key attribute")]
        [Description("The name of the component-level or instance-level key attribute.")]
        [DefaultSettingValue("Name")]
        [UserScopedSetting]
        [Browsable(true)]
        public string KeyAttribute
        {
            get { return (string)this["KeyAttribute"]; }
            set { this["KeyAttribute"] = value; }
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ExcelDataConnector.Key")]
        [Category(MappingCategoryName)]
        [DisplayName("Key column")]
        [Description("The name of the worksheet column that will be used as the key for finding rows.")]
        [DefaultSettingValue("PartName")]
        [UserScopedSetting]
        [Browsable(true)]
        public string Key
        {
            get { return (string)this["Key"]; }
            set { this["Key"] = value; }
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ExcelDataConnector.DefaultValueMarker")]
        [Category(MappingCategoryName)]
        [DisplayName("Marker for default values")]
        [Description(
            "This text can be used to mark a row in the spreadsheet as containing default values. " +
            "Just put this text in the Key column, and when an entity cannot be found in the spreadsheet, " +
            "it will get these default values. Leave this blank to disable default values.")]
        [DefaultSettingValue("")]
        [UserScopedSetting]
        [Browsable(true)]
        public string DefaultValueMarker
        {
            get { return (string)this["DefaultValueMarker"]; }
            set { this["DefaultValueMarker"] = value; }
        }

        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ExcelDataConnector.DefaultValuesApplyToEmptyCells")]
        [Category(MappingCategoryName)]
        [DisplayName("Default values enabled")]
        [Description(
            "Any empty cells will be replaced with the default value for that cell when this setting is enabled, " +
            "provided that default values apply (see the DefaultValueMarker setting).")]
        [DefaultSettingValue("False")]
        [UserScopedSetting]
        [Browsable(false)]
        public bool UseDefaultValuesForEmptyCells
        {
            // Write-only, like DataFormatObsolete. Only false has an effect: it blanks
            // DefaultValueMarker, which the marker's description says disables default values.
            // Setting true leaves the marker unchanged.
            set
            {
                if (value == false)
                {
                    DefaultValueMarker = "";
                }
            }
        }

        public override void AcceptVisitor(ActionInfo owningActionInfo, FormatId formatId, IRecipeVisitor visitor)
        {
            // GetKeys maps property names to preference keys, so "Filename" must stay in step with
            // the property name.
            var k = PreferenceOptionMapper.GetKeys(this);
            // The lambda writes through the Filename setter, so a visitor that relocates files
            // updates the stored path.
            visitor.VisitFilenamePreference(owningActionInfo, formatId, k["Filename"], Filename, newFilename => Filename = newFilename);
        }
    }
}
