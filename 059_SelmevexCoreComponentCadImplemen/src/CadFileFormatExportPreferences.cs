/*
 * Abstract base for export preference sets, holding one user-scoped boolean that defaults to
 * false. Its PreferenceKey string is the same key SetNamedOptions reads to set
 * ExportOptions.DivideDisconnectedParts. The value is kept in the settings indexer under the
 * property's own name and cast back to bool on read.
 */
using System.ComponentModel;

using Selmevex.Core.Framework.Preferences;

namespace Selmevex.Core.Component.Cad.Implementation.Formats
{
    public abstract class CadFileFormatExportPreferences : CoreApplicationSettings
    {
        #region Export Category (alphabetical order)
        protected const string CategoryNameExport        = "Export Preferences";

        [PreferenceKey("Selmevex.Core.CadAdapter.Export.DivideDisconnectedParts")]
        [Category(CategoryNameExport)]
        [DisplayName("Divide Disconnected Parts")]
        [Description("A Brep part that contains physically disconnected regions may be divided into separate parts.")]
        [global::System.Configuration.DefaultSettingValueAttribute("false")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool ExportDivideDisconnectedParts
        {
            get
            {
                return ((bool)(this["ExportDivideDisconnectedParts"]));
            }
            set
            {
                this["ExportDivideDisconnectedParts"] = value;
            }
        }
        #endregion
    }
} // End of namespace
