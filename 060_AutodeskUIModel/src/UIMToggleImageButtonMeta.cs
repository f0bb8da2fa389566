using System;
using System.ComponentModel;

namespace Autodesk.UIModel
{
    /// <summary>
    /// the MetaData of UIMToggleImageButton
    /// </summary>
    public class UIMToggleImageButtonMeta : UIMToggleButtonMeta
    {
        /// <summary>
        /// Gets or sets the image used when item is 'On'
        /// </summary>
        [TypeConverter(typeof(UIMImageSourceConverter))]
        public Uri OnImage { get; set; }

        /// <summary>
        /// Gets or sets the image used when item is 'Off'
        /// </summary>
        [TypeConverter(typeof(UIMImageSourceConverter))]
        public Uri OffImage { get; set; }
    }
}
