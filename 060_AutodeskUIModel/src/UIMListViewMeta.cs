namespace Autodesk.UIModel
{
    /// <summary>
    /// Meta data of UIMListView
    /// </summary>
    public class UIMListViewMeta : UIMItemMeta
    {
        /// <summary>
        /// Gets or sets the header names - string[]
        /// </summary>
        public string[] HeaderNames { get; set; }
    }
}
