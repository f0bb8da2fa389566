// Stand-in for the ribbon control library: a button with a drop-down list of items, one of them current.
namespace Autodesk.Windows
{
    public class RibbonListButton : RibbonCommandItem
    {
        public RibbonItemCollection Items { get; } = new RibbonItemCollection();

        public RibbonItem Current { get; set; }

        public event System.EventHandler<System.EventArgs> DropDownOpened;

        /// <summary>Opens the list: raises DropDownOpened.</summary>
        public virtual void OpenDropDown()
        {
            DropDownOpened?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
