// Stand-in for the CAD host's API: the stand-in's files hold no model states or design views, so none was last active.
namespace Inventor
{
    public class FileManagerObject : FileManager
    {
        public string GetLastActiveModelState(string FullFileName) => "";
        public string GetLastActiveDesignViewRepresentation(string FullFileName) => "";
    }
}
