// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the customization form: a small window beside the tree list that lists its
// hidden columns; a double-click on one shows it again.
namespace DevExpress.XtraTreeList
{
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Customization;
    using DevExpress.XtraTreeList.Handler;
    using DevExpress.XtraTreeList.Localization;

    public class TreeListCustomizationForm : Form
    {
        public TreeListCustomizationForm(TreeList treeList, TreeListHandler handler)
        {
            TreeList = treeList;
            Handler = handler;
            Text = TreeListLocalizer.Active.GetLocalizedString(TreeListStringId.ColumnCustomizationText);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(180, 240);
            ListBox = CreateCustomizationListBox();
            ListBox.Dock = DockStyle.Fill;
            Controls.Add(ListBox);
            // The list is filled from the columns that are hidden when the form is built;
            // DevExpress's form also follows columns that are hidden or shown afterwards.
            ListBox.Items.AddRange(treeList.Columns.Where(c => !c.Visible && c.OptionsColumn.ShowInCustomizationForm).ToArray());
        }

        public TreeList TreeList { get; }
        public TreeListHandler Handler { get; }
        public CustomizationListBoxBase ListBox { get; }

        protected virtual CustomizationListBoxBase CreateCustomizationListBox() => new TreeListCustomizationListBox(this);
    }
}
