namespace Autodesk.UIModel.Resources.Icon
{
    using System.Windows.Media;

    /// <summary>
    /// Class DesignBrush.
    /// </summary>
    public class DesignBrush
    {
        /// <summary>
        /// Gets or sets the fill.
        /// </summary>
        /// <value>The fill.</value>
        public Brush Fill { set; get; }

        /// <summary>
        /// Gets or sets the stroke.
        /// </summary>
        /// <value>The stroke.</value>
        public Brush Stroke { set; get; }

        /// <summary>
        /// Gets or sets the background.
        /// </summary>
        /// <value>The background.</value>
        public Brush Background { set; get; }
    }
}
