// Stand-in for the electrical catalog's shared controls: the grid of catalog items (a WinForms grid over the catalog
// table that the last search read).
namespace Autodesk.Electrical.SharedControl
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using Autodesk.Electrical.AceDataStore.Common;
    using Autodesk.Electrical.SharedControl.Resources;

    public class CatalogGrid : DataGridView
    {
        public CatalogGrid()
        {
            ReadOnly = true;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            MultiSelect = false;
        }

        /// <summary>The rows shown before the latest change, as the grid's data view.</summary>
        public DataView GetOldDataGridContext() => DataSource as DataView;

        public static void DatabaseConnectionErrorPopup(AceDataAccessException ex) =>
            TaskDialogHost.Popup(IntPtr.Zero, ex.Message, TaskDialogHost.TaskDialogType.DbInaccessibleError);
    }
}
