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
        public string DisplayName => DisplayVersion;
        // A release year counts from 1996 (2027 is major 31), as the host numbers its releases.
        public int Major => int.Parse(DisplayVersion.Split('.')[0]) is int first && first >= 2008 ? first - 1996 : first;
        public int Minor => DisplayVersion.Contains(".") ? int.Parse(DisplayVersion.Split('.')[1]) : 0;
    }
}
