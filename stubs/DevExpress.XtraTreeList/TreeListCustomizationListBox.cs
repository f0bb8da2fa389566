// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): the customization form's list of hidden columns (by caption); showing one
// puts it after the shown ones.
namespace DevExpress.XtraTreeList
{
    using DevExpress.XtraEditors.Customization;
    using DevExpress.XtraTreeList.Columns;

    public class TreeListCustomizationListBox : CustomizationListBoxBase
    {
        public TreeListCustomizationListBox(TreeListCustomizationForm form)
        {
            Form = form;
            DisplayMember = nameof(TreeListColumn.Caption);
        }

        public TreeListCustomizationForm Form { get; }

        public override bool CanPressItem(object item) => item is TreeListColumn column && column.OptionsColumn.AllowMove;

        protected override void DoShowItem(object item)
        {
            base.DoShowItem(item);
            ((TreeListColumn)item).Visible = true;
        }
    }
}
