// Stand-in for the ribbon control library: a list button whose face runs one of its items.
using System;

namespace Autodesk.Windows
{
    public class RibbonSplitButton : RibbonListButton
    {
        public RibbonSplitButtonListStyle ListStyle { get; set; }

        public bool IsSplit { get; set; } = true;

        public bool IsSynchronizedWithCurrentItem { get; set; } = true;

        public override RibbonItem Clone()
        {
            var copy = (RibbonSplitButton)base.Clone();
            copy.ListStyle = ListStyle;
            copy.IsSplit = IsSplit;
            copy.IsSynchronizedWithCurrentItem = IsSynchronizedWithCurrentItem;
            copy.Items.CopyFrom(Items);
            return copy;
        }
    }
}
