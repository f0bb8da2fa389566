// Stand-in for the CAD host's API: what the MCP tools read and change of ComponentOccurrencesObject.
namespace Inventor
{
    public partial class ComponentOccurrencesObject
    {
        public ComponentOccurrence Add(string FullDocumentName, Matrix Position) => throw new System.NotSupportedException("Add: the host stand-in does not do this.");
    }
}
