// Stand-in for the CAD host's API: where a translator writes (a file).
namespace Inventor
{
    public interface DataMedium
    {
        string FileName { get; set; }
    }
}
