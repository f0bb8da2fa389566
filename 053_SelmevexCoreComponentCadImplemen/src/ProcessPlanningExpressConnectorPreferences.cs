/*
 * These are the user-scoped settings for the connector: the workbook path and the operation
 * number, each stored under its property name and tagged with a preference key. The connector
 * reads both when loading data and when building its display name, and reports PrimaryFileKey as
 * its primary file key. Only the file path is offered to recipe visitors.
 */
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using Selmevex.Core.Framework.CommandSets;
using Selmevex.Core.Framework.Formats;
using Selmevex.Core.Framework.Preferences;
using Selmevex.Core.Framework.Utility;


namespace Selmevex.Core.Component.Cad.Implementation.AttributeDataConnectors
{
    [SuppressMessage(
        "Microsoft.Globalization",
        "CA1303:DoNotPassLiteralsAsLocalizedParameters",
        Justification = "Intentional")]
    public class ProcessPlanningExpressConnectorPreferences : CoreApplicationSettings
    {
        /// <summary>
        /// Defines the primary file.
        /// </summary>
        public const string PrimaryFileKey = "Selmevex.Core.AttributeDataConnectors.ProcessPlanningExpressConnector.Filename";

        /// <summary>
        /// NOTE: You must still specify a 'Setting' element that matches the key in the application
        /// settings configuration file if you call <see cref="ApplicationSettingsBase.Save"/>.
        /// </summary>
        [Editor(typeof(CoreFileNameEditor), typeof(UITypeEditor))]
        [PreferenceKey(PrimaryFileKey)]
        [Category("General")]
        [DisplayName("File path")]
        [Description("The path to the Process Planning Express (Microsoft Excel spreadsheet) file.")]
        [DefaultSettingValue("")]
        [UserScopedSetting]
        public string Filename
        {
            get
            {
                // The indexer key must equal the property name that the settings store uses.
                return (string)this["Filename"];
            }

            set
            {
                this["Filename"] = value;
            }
        }

        /// <summary>
        /// For data to load, the value must match both a worksheet name and an Operation Number
        /// cell on the Routing sheet.
        /// </summary>
        [PreferenceKey("Selmevex.Core.AttributeDataConnectors.ProcessPlanningExpressConnector.OperationNumber")]
        [Category("General")]
        [DisplayName("Operation number")]
        [Description("The operation to use.")]
        [DefaultSettingValue("")]
        [UserScopedSetting]
        public string OperationNumber
        {
            get
            {
                return (string)this["OperationNumber"];
            }

            set
            {
                this["OperationNumber"] = value;
            }
        }

        public override void AcceptVisitor(ActionInfo owningActionInfo, FormatId formatId, IRecipeVisitor visitor)
        {
            var keys = PreferenceOptionMapper.GetKeys(this);
            // Passes the mapped key for Filename, its current value and a setter so the visitor
            // can replace the path; OperationNumber is not visited.
            visitor.VisitFilenamePreference(owningActionInfo, formatId, keys["Filename"], this.Filename, (string newFilename) => { this.Filename = newFilename; });
        }
    }
}
