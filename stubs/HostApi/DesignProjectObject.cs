// Stand-in for the CAD host's API: a design project by its file.
namespace Inventor
{
    public class DesignProjectObject : DesignProject
    {
        internal DesignProjectObject(string fullFileName)
        {
            FullFileName = fullFileName;
        }

        public string FullFileName { get; }
    }
}
