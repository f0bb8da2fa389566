/*
 * Model item that starts with the CustomizedDefault template and carries a control Type in
 * UITemplate, the kind of value CustomizedItemContainer instantiates.
 */
using System.Windows;
using System;

namespace Autodesk.UIModel
{
    [Class(Name = "UIMCustomizedItem")]
    [System.Windows.Markup.ContentProperty("Items")]
    public class UIMCustomizedItem : UIMComplexItem
    {
        public UIMCustomizedItem()
        {
            this.Template = Autodesk.UIModel.UITemplate.CustomizedDefault;
        }

        public Type UITemplate { get; set; }
    }
}
