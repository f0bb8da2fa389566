// Stand-in for the CAD host's API: the application object that add-ins and tools are handed.
namespace Inventor
{
    public interface Application
    {
        bool SilentOperation { get; set; }
        SoftwareVersion SoftwareVersion { get; }
        Documents Documents { get; }
        Document ActiveDocument { get; }
        CommandManager CommandManager { get; }
        TransientObjects TransientObjects { get; }
        string LanguageCode { get; }
        ApplicationEvents ApplicationEvents { get; }
        ThemeManager ThemeManager { get; }
        HelpManager HelpManager { get; }
        GeneralOptions GeneralOptions { get; }
        void CreateFileDialog(out FileDialog Dialog);
    }
}
