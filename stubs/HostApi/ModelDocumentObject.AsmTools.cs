// Stand-in for the CAD host's API: a part's or assembly's model states, occurrences and constraints in the document's
// XML.
namespace Inventor
{
    using System.Xml.Linq;

    public abstract partial class ModelDocumentObject
    {
        protected override void WriteMore(XElement root) => ComponentDefinition.WriteTo(root);

        protected override void ReadMore(XElement root) => ComponentDefinition.ReadFrom(root);
    }
}
