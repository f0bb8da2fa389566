// Stand-in for the CAD host's API: the version that the stand-in reports.
namespace Inventor
{
    public class SoftwareVersionObject : SoftwareVersion
    {
        public SoftwareVersionObject(string displayVersion)
        {
            DisplayVersion = displayVersion;
        }

        public string DisplayVersion { get; }

        // The major number follows the release year (2027 is 31), the minor is the update after the dot.
        public int Major => int.Parse(DisplayVersion.Split('.')[0]) - 1996;
        public int Minor => DisplayVersion.Contains(".") ? int.Parse(DisplayVersion.Split('.')[1]) : 0;
    }
}
