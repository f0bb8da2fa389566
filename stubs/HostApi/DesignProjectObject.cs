// Stand-in for the CAD host's API: a design project by its file (named after it); no library paths.
namespace Inventor
{
    using System.Collections;

    public partial class DesignProjectObject : DesignProject, ProjectPaths
    {
        internal DesignProjectObject(string fullFileName)
        {
            Name = string.IsNullOrEmpty(fullFileName) ? "Default" : System.IO.Path.GetFileNameWithoutExtension(fullFileName);
            FullFileName = fullFileName;
        }

        public string Name { get; }
        public string FullFileName { get; }
        public ProjectPaths LibraryPaths => this;
        public int Count => 0;

        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}
