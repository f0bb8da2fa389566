namespace Autodesk.UIModel
{
    /// <summary>
    /// The Meta Data of abstract class UIMItem.
    /// </summary>
    public class UIMItemMeta : UIMUIInfoBase
    {
        /// <summary>
        /// Gets or sets the tool tip of a command item.
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// Gets or sets the cursor of a command item.
        /// </summary>
        public object Cursor { get; set; }

        /// <summary>
        /// Gets or sets the complex tool tip.
        /// </summary>
        public object ComplexToolTip { get; set; }

        // context menu
        /// <summary>
        /// Gets or sets the context menu.
        /// </summary>
        public UIMContextMenu ContextMenu { get; set; }

        /// <summary>
        /// Gets or sets when this item is disabled, the tooltip shown to the user.
        /// </summary>
        public string DisabledToolTip { get; set; }

        /// <summary>
        /// Gets or sets the error tool tip.
        /// </summary>
        public string ErrorToolTip { get; set; }
    }
}
