// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): the editors' settings that a view keeps for its cells.
namespace DevExpress.XtraEditors.Repository
{
    using System.Collections.Generic;

    public class RepositoryItemCollection : List<RepositoryItem>
    {
    }
}
