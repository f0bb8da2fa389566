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

        /// <summary>
        /// The major release: the release year less 1996 (2027 is 31).
        /// </summary>
        public int Major => int.Parse(DisplayVersion.Split('.')[0]) - 1996;
        public int Minor => DisplayVersion.Contains(".") ? int.Parse(DisplayVersion.Split('.')[1]) : 0;
        public SoftwareProductEditionEnum ProductEdition => SoftwareProductEditionEnum.kProfessionalProductEdition;
    }
}
