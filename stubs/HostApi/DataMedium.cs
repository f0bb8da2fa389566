// Stand-in for the CAD host's API: a data medium object, with the members that the callers read.
namespace Inventor
{
    public interface DataMedium
    {
        string FileName { get; set; }
    }
}
