// Stand-in for the CAD host's API: a client browser node definition object, with the members that the callers read.
namespace Inventor
{
    public interface ClientBrowserNodeDefinition : BrowserNodeDefinition
    {
        string Label { get; }
        int Id { get; }
        ObjectTypeEnum Type { get; }
        string ToolTipText { get; }
        bool IsReferenced { get; }
        bool BuiltIn { get; }
        AttributeSets AttributeSets { get; }
        object Parent { get; }
        void SetLabel(string Label);
    }
}
