// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): what parsing a document gave.
namespace ActiproSoftware.Text.Parsing
{
    public interface IParseData
    {
    }
}
