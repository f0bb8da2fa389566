using UIA = interop.UIAutomationCore;

namespace Autodesk.LorsaLio
{
    /// <summary>
    /// The UIAutomationCore.dll functions this library calls, and the UIA ids its subclasses use.
    /// </summary>
    public static class NativeMethods
    {
        internal static bool RawUiaClientsAreListening()
        {
            return UIA.UiaCoreExports.UiaClientsAreListening();
        }

        internal static int RawUiaHostProviderFromHwnd(System.IntPtr hwnd, out UIA.IRawElementProviderSimple provider)
        {
            return UIA.UiaCoreExports.UiaHostProviderFromHwnd(hwnd, out provider);
        }

        internal static int RawUiaRaiseAutomationEvent(UIA.IRawElementProviderSimple provider, int eventId)
        {
            return UIA.UiaCoreExports.UiaRaiseAutomationEvent(provider, eventId);
        }

        internal static int RawUiaRaiseAutomationPropertyChangedEvent(UIA.IRawElementProviderSimple provider, int propertyId, object oldValue, object newValue)
        {
            return UIA.UiaCoreExports.UiaRaiseAutomationPropertyChangedEvent(provider, propertyId, oldValue, newValue);
        }

        internal static int RawUiaRaiseStructureChangedEvent(UIA.IRawElementProviderSimple provider, UIA.StructureChangeType structureChangeType, int[] runtimeId, int runtimeIdLen)
        {
            return UIA.UiaCoreExports.UiaRaiseStructureChangedEvent(provider, structureChangeType, runtimeId, runtimeIdLen);
        }

        internal static System.IntPtr RawUiaReturnRawElementProvider(System.IntPtr hwnd, System.IntPtr wParam, System.IntPtr lParam, UIA.IRawElementProviderSimple el)
        {
            return UIA.UiaCoreExports.UiaReturnRawElementProvider(hwnd, wParam, lParam, el);
        }

        public static class UIA_PatternIds
        {
            public const int UIA_InvokePatternId = 10000;
            public const int UIA_SelectionItemPatternId = 10010;
            public const int UIA_TogglePatternId = 10015;
            public const int UIA_ValuePatternId = 10002;
        }

        public static class UIA_PropertyIds
        {
            public const int UIA_ValueValuePropertyId = 30045;
            public const int UIA_ToggleToggleStatePropertyId = 30086;
        }

        public static class UIA_EventIds
        {
            public const int UIA_SelectionItem_ElementAddedToSelectionEventId = 20010;
            public const int UIA_SelectionItem_ElementRemovedFromSelectionEventId = 20011;
            public const int UIA_SelectionItem_ElementSelectedEventId = 20012;
        }
    }
}
