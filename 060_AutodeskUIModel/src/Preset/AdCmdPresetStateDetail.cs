namespace Autodesk.UIModel.Preset
{
    /// <summary>
    /// Define the record for AdCmdPreset State Detail.
    /// </summary>
    public class AdCmdPresetStateDetail
    {
        /// <summary>
        /// The Tooltip.
        /// </summary>
        private string _Tooltip = "";
        /// <summary>
        /// Gets or sets the tooltip.
        /// </summary>
        public string Tooltip
        {
            // Starts as an empty string, so a read before any set returns "" rather than null.
            get
            {
                return this._Tooltip;
            }
            set
            {
                this._Tooltip = value;
            }
        }
    }
}
