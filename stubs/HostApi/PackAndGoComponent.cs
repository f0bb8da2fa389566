// Stand-in for the host's Pack and Go library: makes a package of one document for a destination folder.
namespace PackAndGoLib
{
    public class PackAndGoComponent
    {
        public PackAndGo CreatePackAndGo(string SourceFile, string DestinationFolder) => new PackAndGo(SourceFile, DestinationFolder);
    }
}
