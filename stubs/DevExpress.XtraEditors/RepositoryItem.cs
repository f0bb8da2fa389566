// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): an editor's settings, which a grid or tree list cell uses.
namespace DevExpress.XtraEditors.Repository
{
    using System.ComponentModel;

    public class RepositoryItem : Component
    {
        public string Name { get; set; } = "";
    }
}
