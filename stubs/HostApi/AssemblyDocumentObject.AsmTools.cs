// Stand-in for the CAD host's API: an assembly's highlight sets; every assembly here is loaded fully.
namespace Inventor
{
    public partial class AssemblyDocumentObject
    {
        public HighlightSet CreateHighlightSet() => new HighlightSetObject();
        public bool IsOpenLightweight => false;
    }
}
