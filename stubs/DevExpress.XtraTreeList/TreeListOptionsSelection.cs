// Stand-in for DevExpress WinForms (DevExpress.XtraTreeList): how nodes are selected.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
        public bool InvertSelection { get; set; }
        public bool UseIndicatorForSelection { get; set; } = true;

        /// <summary>
        /// Empty here; DevExpress defers option change notices until EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }
    }
}
