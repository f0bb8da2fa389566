/*
 * Data model for a row of UI items; its Arrangement and CustomWidths drive how RowComposerPanel
 * sizes the row's children. Arrangement defaults to StretchFirstVisible, its zero value.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMRowComposer")]
    public class UIMRowComposer : UIMComplexItem, ISearchTarget, ISearchContentProvider
    {
        public UIMRowComposer()
        {
            this.Template = UITemplate.RowComposerDefault;
        }

        public enum RowArrangement
        {
            StretchFirstVisible = 0,
            NoStretch,
            
            Custom,         // Use CustomWidths to define how to lay out UI elements
        };
        public RowArrangement Arrangement { get; set; }
        /// <summary>
        /// Set from text through UIMCustomWidthInfosConverter; RowComposerPanel reads it only in
        /// Custom arrangement.
        /// </summary>
        [System.ComponentModel.TypeConverter(typeof(UIMCustomWidthInfosConverter))]
        public List<CustomWidthInfo> CustomWidths { get; set; } = new List<CustomWidthInfo>();

        public override UIMItem CopyConstructor()
        {
            // Returns a fresh default instance, so Arrangement and CustomWidths are not carried
            // over.
            return new UIMRowComposer();
        }
    }
}
