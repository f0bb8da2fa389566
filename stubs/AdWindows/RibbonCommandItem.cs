// Stand-in for the ribbon control library: an item that runs a command when clicked: the command handler gets the item.
using System.Windows.Input;

namespace Autodesk.Windows
{
    public class RibbonCommandItem : RibbonItem
    {
        public ICommand CommandHandler { get; set; }

        public object CommandParameter { get; set; }

        public bool IsCheckable { get; set; }

        public bool IsChecked { get; set; }

        public bool IsActive { get; set; }
    }
}
