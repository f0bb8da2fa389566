// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a kind of text that is highlighted one way (keyword, comment...).
namespace ActiproSoftware.Text
{
    public interface IClassificationType
    {
        string Key { get; }

        string Description { get; }
    }
}
