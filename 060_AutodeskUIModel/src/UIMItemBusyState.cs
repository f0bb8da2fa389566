namespace Autodesk.UIModel
{
    /// <summary>
    /// An UIMItem that is busy will be shown busy using cursor and may ignore updates from inventor.
    /// </summary>
    internal class UIMItemBusy : System.IDisposable
    {
        /// <summary>
        /// The root element
        /// </summary>
        private UIMItem Item { get; set; }

        /// <summary>
        /// Initializes a new instance of the UIMItemBusy class.
        /// </summary>
        /// <param name="item">any item of the command panel to set busystate of.</param>
        public UIMItemBusy(UIMItem item)
        {
            // Meant for a using block: the flag is set on creation and cleared on Dispose. Nesting
            // two instances on the same item clears the flag when the inner one ends, since this
            // is a plain value and not a count.
            Item = item;
            Item.SetValue("isBusy", true);
        }

        /// <summary>
        /// Reset the busy state of the item
        /// </summary>
        public void Dispose()
        {
            Item.SetValue("isBusy", false);
        }
    }

    /// <summary>
    /// Class of extensions methods for busy.
    /// </summary>
    public static class UIMItemBusyState
    {
        /// <summary>
        /// Determines whether the root element is busy or not.
        /// </summary>
        /// <param name="item">The root item</param>
        /// <returns>
        /// <c>true</c> if [the root element] [is busy]; otherwise, <c>false</c>.
        /// </returns>		
        public static bool IsBusy(this UIMItem item)
        {
            // An item whose isBusy value was never set, or holds a non-bool, counts as not busy.
            bool? isBusy = item.GetValue("isBusy") as bool?;
            if (!isBusy.HasValue)
            {
                return false;
            }
            return isBusy.Value;
        }
    }
}
