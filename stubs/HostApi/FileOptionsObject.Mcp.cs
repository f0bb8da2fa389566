// Stand-in for the CAD host's API: what the MCP tools read and change of FileOptionsObject.
namespace Inventor
{
    public partial class FileOptionsObject
    {
        public string PythonExecutablePath { get; set; }
    }
}
