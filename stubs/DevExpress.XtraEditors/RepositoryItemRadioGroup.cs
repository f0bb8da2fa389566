// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a radio group's settings: its items and their layout.
namespace DevExpress.XtraEditors.Repository
{
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get; set; }
        public RadioGroupItemsLayout ItemsLayout { get; set; }
        public RadioItemVertAlignment ItemVertAlignment { get; set; }
        public Padding Padding { get; set; }

        /// <summary>Raised after the group's own SelectedIndexChanged, with the group as sender.</summary>
        public event System.EventHandler SelectedIndexChanged;

        internal void OnSelectedIndexChanged(object group) => SelectedIndexChanged?.Invoke(group, System.EventArgs.Empty);
    }
}
