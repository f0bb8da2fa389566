// Stand-in for the CAD host's API: the application's file options.
namespace Inventor
{
    public interface FileOptions
    {
        FileOpenOptions FileOpenOptions { get; }
        string PythonExecutablePath { get; }
    }
}
