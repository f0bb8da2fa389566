// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): the line ends written when a document is saved.
namespace ActiproSoftware.Text
{
    public enum LineTerminator
    {
        Newline,
        CarriageReturnNewline,
    }
}
