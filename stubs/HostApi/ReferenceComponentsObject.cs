// Stand-in for the CAD host's API: a part's referenced components (none imported).
namespace Inventor
{
    public partial class ReferenceComponentsObject : ReferenceComponents
    {
        public ImportedComponents ImportedComponents { get; } = new ImportedComponentsObject();
    }
}
