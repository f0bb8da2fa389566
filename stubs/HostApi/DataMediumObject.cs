// Stand-in for the CAD host's API: a translator's target file, in memory.
namespace Inventor
{
    public class DataMediumObject : DataMedium
    {
        public string FileName { get; set; }
    }
}
