namespace Autodesk.UIModel
{
    /// <summary>
    /// UIMEditor meta data definition.
    /// </summary>
    public class UIMEditorMeta : UIMItemMeta
    {
        /// <summary>
        /// Gets or sets the color dot tool tip.
        /// </summary>
        public string ColorDotToolTip { get; set; }
    }
}
