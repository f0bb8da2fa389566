/*
 * Groups child items in a container that renders with no template of its own.
 */
using Autodesk.UIModel.Events;
using System.Windows.Controls;
using System.Windows.Markup;

namespace Autodesk.UIModel
{
    [ContentProperty("Items")]
    public class UIMHeaderGroup : UIMComplexItem
    {
        public UIMHeaderGroup()
            : base()
        {
            Template = UITemplate.NoTemplate;
        }
    }
}
