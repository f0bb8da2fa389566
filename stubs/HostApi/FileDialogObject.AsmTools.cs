// Stand-in for the CAD host's API: whether the open dialog takes several files (the host program's chooser joins
// them by "|").
namespace Inventor
{
    public partial class FileDialogObject
    {
        public bool MultiSelectEnabled { get; set; }
    }
}
