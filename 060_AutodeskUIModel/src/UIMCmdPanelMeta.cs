namespace Autodesk.UIModel
{
    /// <summary>
    /// UIMCmdPanelMeta class.
    /// </summary>
    public class UIMCmdPanelMeta : UIMItemMeta
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }
    }
}
