// Stand-in for the CAD host's API: a application add in object, with the members that the callers read.
namespace Inventor
{
    public interface ApplicationAddIn
    {
        string ClassIdString { get; }
        bool Activated { get; }
        object Automation { get; }
    }
}
