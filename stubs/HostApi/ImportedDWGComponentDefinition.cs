// Stand-in for the CAD host's API: the definition of an imported DWG underlay.
namespace Inventor
{
    public interface ImportedDWGComponentDefinition
    {
        string FullFileName { get; }
    }
}
