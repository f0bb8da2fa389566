// Stand-in for UIAutomationCore: the toggle pattern of a provider (012 had its own copy).
namespace interop.UIAutomationCore
{
    public interface IToggleProvider
    {
        ToggleState ToggleState { get; }

        void Toggle();
    }
}
