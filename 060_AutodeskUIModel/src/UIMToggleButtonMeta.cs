namespace Autodesk.UIModel
{
    /// <summary>
    /// The metadata of UIMToggleButton
    /// </summary>
    public class UIMToggleButtonMeta : UIMItemMeta
    {
        /// <summary>
        /// Gets or sets the on tool tip.
        /// </summary>
        public object OnToolTip { get; set; }

        /// <summary>
        /// Gets or sets the off tool tip.
        /// </summary>
        public object OffToolTip { get; set; }
    }
}
