// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): a radio group's settings: its items and their layout.
namespace DevExpress.XtraEditors.Repository
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItemRadioGroup : RepositoryItem, ISupportInitialize
    {
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
        public int Columns { get; set; }
        public RadioGroupItemsLayout ItemsLayout { get; set; }
        public RadioItemVertAlignment ItemVertAlignment { get; set; }
        public Padding Padding { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
