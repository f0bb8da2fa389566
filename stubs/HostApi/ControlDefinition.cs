// Stand-in for the CAD host's API: a command that the host's UI can show.
namespace Inventor
{
    public interface ControlDefinition
    {
        string InternalName { get; }
        string DisplayName { get; }
        void Execute();
        bool Enabled { get; set; }
        string IntroducedInVersion { get; set; }
        string LastUpdatedVersion { get; set; }
        void Delete();
        void Execute2(bool Synchronous);
        ControlDefinitionEvents ControlDefinitionEvents { get; }
    }
}
