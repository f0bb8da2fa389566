namespace Autodesk.UIModel
{
    /// <summary>
    /// Data definition of UIMRvec.
    /// </summary>
    public class UIMRvecMeta : UIMEditorMeta
    {
        /// <summary>
        /// Gets or sets the sync attribute name which will be used to sync UIMRvec control with specific UIMItem property.
        /// </summary>
        public string ParameterName { get; set; }
    }
}
