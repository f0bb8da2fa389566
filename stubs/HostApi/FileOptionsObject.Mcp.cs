// Stand-in for the CAD host's API: the Python interpreter that the application options name (none unless set).
namespace Inventor
{
    public partial class FileOptionsObject
    {
        public string PythonExecutablePath { get; set; }
    }
}
