// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a language: its key and the services it offers.
namespace ActiproSoftware.Text
{
    using ActiproSoftware.Text.Utility;

    public interface ISyntaxLanguage : IServiceLocator
    {
        string Key { get; }
    }
}
