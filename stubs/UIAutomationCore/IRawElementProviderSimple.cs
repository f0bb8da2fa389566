// Stand-in for UIAutomationCore: the basic provider interface a UIA client reads properties through.
namespace interop.UIAutomationCore
{
    public interface IRawElementProviderSimple
    {
        ProviderOptions ProviderOptions { get; }

        object GetPatternProvider(int patternId);

        object GetPropertyValue(int propertyId);

        IRawElementProviderSimple HostRawElementProvider { get; }
    }
}
