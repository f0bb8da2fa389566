// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the items of a radio group.
namespace DevExpress.XtraEditors.Controls
{
    using System;
    using System.Collections.ObjectModel;

    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        internal event EventHandler Changed;

        public void AddRange(RadioGroupItem[] items)
        {
            foreach (RadioGroupItem item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Removing or replacing an item raises no Changed here; DevExpress's group also follows
        /// those changes.
        /// </summary>
        protected override void InsertItem(int index, RadioGroupItem item)
        {
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
