// Stand-in for the CAD host's API: a parameter table object, with the members that the callers read.
namespace Inventor
{
    public interface ParameterTable
    {
        string FileName { get; }
        bool Linked { get; }
        TableParameters TableParameters { get; }
        void Export(string FileName, FileFormatEnum FileFormat, object Options);
    }
}
