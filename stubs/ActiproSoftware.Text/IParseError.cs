// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): an error found by parsing, at a range.
namespace ActiproSoftware.Text.Parsing
{
    public interface IParseError
    {
        string Description { get; }

        TextRange TextRange { get; }
    }
}
