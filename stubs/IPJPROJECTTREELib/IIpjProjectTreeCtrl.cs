// Stand-in for IPJPROJECTTREELib: the project-tree control's interface, with the members the wrapper forwards to.
namespace IPJPROJECTTREELib
{
    public interface IIpjProjectTreeCtrl
    {
        IpjFile ProjectFile { get; set; }
        bool HasButtons { get; set; }
        bool HasLines { get; set; }
        bool LinesAtRoot { get; set; }
        int EditOptions { get; set; }
        bool DisableDragDrop { get; set; }
        bool Border { get; set; }
        bool ShowSelectionAlways { get; set; }
        bool ToolbarMenu { get; set; }
        bool ContextMenu { get; set; }
        IpjFileList FileList { get; set; }
        IpjFileRecord SelectedRecord { get; }
        void Save();
        bool CanClose(bool bAllowCancel);
    }
}
