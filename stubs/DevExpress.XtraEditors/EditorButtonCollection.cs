// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): an editor's buttons, in order.
namespace DevExpress.XtraEditors.Controls
{
    using System;
    using System.Collections.ObjectModel;

    public class EditorButtonCollection : Collection<EditorButton>
    {
        internal event EventHandler Changed;

        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons)
            {
                Add(button);
            }
        }

        /// <summary>
        /// Removal raises no Changed, unlike DevExpress.
        /// </summary>
        protected override void InsertItem(int index, EditorButton item)
        {
            base.InsertItem(index, item);
            item.Changed += (sender, e) => Changed?.Invoke(this, EventArgs.Empty);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
