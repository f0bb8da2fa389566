// Stand-in for the CAD host's API: a control on a ribbon panel or menu, with its child controls.
namespace Inventor
{
    public interface CommandControl
    {
        string InternalName { get; }
        ControlDefinition ControlDefinition { get; }
        string KeyTip { get; set; }
        CommandControls ChildControls { get; }
        void Delete();
        CommandControlTypesEnum ControlType { get; }
        string DisplayName { get; }
        bool ShowText { get; }
        bool UseLargeIcon { get; }
        bool Visible { get; set; }
    }
}
