// Stand-in for IPJPROJECTLISTLib: the project-list control's interface, with the members the wrapper forwards to.
namespace IPJPROJECTLISTLib
{
    public interface IIpjProjectListCtrl
    {
        object FileList { get; set; }
        bool ContextMenu { get; set; }
        object Project { get; set; }
        object DefaultFile { get; }
        int EditOptions { get; set; }
        void Refresh();
        void Rename();
        void Delete();
        void Open(string bstrDefaultLocation, string bstrDefaultFile);
        void New();
        void Add(string bstrPath);
    }
}
