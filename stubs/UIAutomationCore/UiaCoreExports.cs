// Stand-in for UIAutomationCore.dll's exported functions (UiaClientsAreListening, UiaRaise*Event,
// UiaHostProviderFromHwnd, UiaReturnRawElementProvider): no UIA core runs here. A client listens only
// when something subscribes to the events below; raised events go to those subscribers.
using System;

namespace interop.UIAutomationCore
{
    public static class UiaCoreExports
    {
        public static event Action<IRawElementProviderSimple, int> AutomationEventRaised;

        public static event Action<IRawElementProviderSimple, int, object, object> PropertyChangedEventRaised;

        public static event Action<IRawElementProviderSimple, StructureChangeType, int[]> StructureChangedEventRaised;

        public static bool UiaClientsAreListening()
        {
            return AutomationEventRaised != null || PropertyChangedEventRaised != null || StructureChangedEventRaised != null;
        }

        public static int UiaHostProviderFromHwnd(IntPtr hwnd, out IRawElementProviderSimple provider)
        {
            // No core, so no host window provider to merge in.
            provider = null;
            return 0;
        }

        public static int UiaRaiseAutomationEvent(IRawElementProviderSimple provider, int eventId)
        {
            AutomationEventRaised?.Invoke(provider, eventId);
            return 0;
        }

        public static int UiaRaiseAutomationPropertyChangedEvent(IRawElementProviderSimple provider, int propertyId, object oldValue, object newValue)
        {
            PropertyChangedEventRaised?.Invoke(provider, propertyId, oldValue, newValue);
            return 0;
        }

        public static int UiaRaiseStructureChangedEvent(IRawElementProviderSimple provider, StructureChangeType structureChangeType, int[] runtimeId, int runtimeIdLen)
        {
            StructureChangedEventRaised?.Invoke(provider, structureChangeType, runtimeId);
            return 0;
        }

        public static IntPtr UiaReturnRawElementProvider(IntPtr hwnd, IntPtr wParam, IntPtr lParam, IRawElementProviderSimple el)
        {
            // No core takes the provider, so the window message gets no result.
            return IntPtr.Zero;
        }
    }
}
