// Stand-in for DevExpress (DevExpress.UIAutomation): the state of a toggle pattern, numbered as a check state.
namespace DevExpress.UIAutomation
{
    public enum ToggleState
    {
        Off,
        On,
        Indeterminate
    }
}
