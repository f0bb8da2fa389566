/*
 * Stores a form's location, size and window state as user-scoped application settings, kept apart
 * per form by the name given to the constructor.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;

namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// A mechanism for persiting form state information.
    /// </summary>
    public class FormSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// The name becomes the base settings key, so forms built with the same name share one
        /// stored set.
        /// </summary>
        public FormSettings(string formName)
            : base(formName)
        { }

        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("0,0")]
        public Point FormLocation
        {
            // The indexer key must match the property name; with nothing stored, the default "0,0"
            // gives Point(0,0).
            get { return ((Point)this["FormLocation"]); }
            set { this["FormLocation"] = (Point)value; }
        }

        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("0,0")]
        public Size FormSize
        {
            get { return ((Size)this["FormSize"]); }
            set { this["FormSize"] = (Size)value; }
        }

        [UserScopedSettingAttribute()]
        [DefaultSettingValueAttribute("0")]
        public FormWindowState FormState
        {
            // The default "0" converts to FormWindowState.Normal.
            get { return ((FormWindowState)this["FormState"]); }
            set { this["FormState"] = (FormWindowState)value; }
        }
    }
}
