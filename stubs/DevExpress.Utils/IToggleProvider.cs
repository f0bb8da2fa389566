// Stand-in for DevExpress (DevExpress.UIAutomation): the toggle pattern as DevExpress's editors provide it.
namespace DevExpress.UIAutomation
{
    public interface IToggleProvider
    {
        ToggleState ToggleState { get; }

        void Toggle();
    }
}
