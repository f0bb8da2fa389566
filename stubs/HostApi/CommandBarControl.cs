// Stand-in for the CAD host's API: a control on a toolbar.
namespace Inventor
{
    public interface CommandBarControl
    {
        ControlDefinition ControlDefinition { get; }
        void Delete();
        bool GroupBegins { get; set; }
        string InternalName { get; }
    }
}
