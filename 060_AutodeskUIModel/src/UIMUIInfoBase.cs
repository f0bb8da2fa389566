using System;
using System.ComponentModel;

namespace Autodesk.UIModel
{
    /// <summary>
    /// The base class of all UI information of any command items (descriptive text, image, tooltip...).
    /// </summary>
    public class UIMUIInfoBase
    {
        /// <summary>
        /// Gets or sets the descriptive text of the item.
        /// </summary>
        /// <value>
        /// The descriptive text of the item.
        /// </value>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the command image source.
        /// </summary>
        [TypeConverter(typeof(UIMImageSourceConverter))]
        public Uri Image { get; set; }
    }
}
