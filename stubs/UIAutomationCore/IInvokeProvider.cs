// Stand-in for UIAutomationCore: the invoke pattern of a provider.
namespace interop.UIAutomationCore
{
    public interface IInvokeProvider
    {
        void Invoke();
    }
}
