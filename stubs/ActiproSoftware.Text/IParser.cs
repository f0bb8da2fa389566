// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): what parses a snapshot (a language that parses).
namespace ActiproSoftware.Text.Parsing
{
    public interface IParser
    {
        IParseData Parse(ITextSnapshot snapshot);
    }
}
