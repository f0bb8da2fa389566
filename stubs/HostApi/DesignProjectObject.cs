// Stand-in for the CAD host's API: a design project: its name and file; no library paths.
namespace Inventor
{
    using System.Collections;

    public class DesignProjectObject : DesignProject, ProjectPaths
    {
        internal DesignProjectObject(string name, string fullFileName)
        {
            Name = name;
            FullFileName = fullFileName;
        }

        public string Name { get; }
        public string FullFileName { get; }
        public ProjectPaths LibraryPaths => this;
        public int Count => 0;

        public IEnumerator GetEnumerator() => new object[0].GetEnumerator();
    }
}
