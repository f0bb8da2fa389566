using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.LorsaLio
{
    /// <summary>
    /// An accessible whose items (SelectionItemAccessible) can be selected, one at a time or several.
    /// </summary>
    public class SelectionAccessible : UiaAccessibleObjectBase
    {
        private readonly List<SelectionItemAccessible> _selectedItems = new List<SelectionItemAccessible>();

        public SelectionAccessible(Control owner, UiaAccessibleObjectBase parent)
            : base(owner, parent)
        {
        }

        public bool CanMutipleSelection { get; set; } = true;

        public IList<SelectionItemAccessible> SelectedItems => _selectedItems.AsReadOnly();

        /// <summary>
        /// The handler of the owner's selection change; a subclass hooks it to its control's event.
        /// </summary>
        protected virtual void OnUiaSelectedItemChangeEvent(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The item is selected: it joins the selection, or replaces it when only one can be.
        /// </summary>
        protected internal void OnSelectionChanged(SelectionItemAccessible item)
        {
            if (!CanMutipleSelection)
            {
                _selectedItems.Clear();
            }
            if (!_selectedItems.Contains(item))
            {
                _selectedItems.Add(item);
            }
        }
    }
}
