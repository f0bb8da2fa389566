using System.Security;
using UIA = interop.UIAutomationCore;

namespace Autodesk.LorsaLio
{
   /// <summary>
    /// Provides functions for UIAutomation core
    /// </summary>
    public static class UiaCoreProviderApi
    {
        /// <summary>
        ///   4th arg for NotifyWinEvent()
        /// </summary>
        public const int AppendRuntimeId = (3);

        /// <summary>
        ///   Invalidate every UIA object in server
        /// </summary>
        public const int InvalidateLimit = (20);

        /// <summary>
        ///   Invalidate every UIA object in server
        /// </summary>
        public const int ItemsInvalidateLimit = (5);

        /// <summary>
        ///   A magic object ID
        /// </summary>
        public const int RootObjectId = (-25);

        /// <summary>
        /// Check whether some clients are listening to our events.
        /// </summary>
        [SecurityCritical]
        [SecuritySafeCritical]
        public static bool UiaClientsAreListening()
        {
            // It lets callers skip the cost of building event data when nothing is subscribed.
            return NativeMethods.RawUiaClientsAreListening();
        }

        /// <summary>
        /// Return the host raw element provider for the specified window handle.
        /// </summary>
        [SecuritySafeCritical]
        [SecurityCritical]
        public static UIA.IRawElementProviderSimple UiaHostProviderFromHwnd(System.IntPtr hwnd)
        {
            UIA.IRawElementProviderSimple provider;
            // The native return code is ignored, so the caller receives whatever the out parameter
            // holds, which may be null.
            NativeMethods.RawUiaHostProviderFromHwnd(hwnd, out provider);

            return provider;
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        public static void UiaRaiseAutomationEvent(UIA.IRawElementProviderSimple provider, int eventId)
        {
            NativeMethods.RawUiaRaiseAutomationEvent(provider, eventId);
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        public static void UiaRaiseAutomationPropertyChangedEvent(UIA.IRawElementProviderSimple provider, int propertyId, object oldValue, object newValue)
        {
            NativeMethods.RawUiaRaiseAutomationPropertyChangedEvent(provider, propertyId, oldValue, newValue);
        }

        [SecuritySafeCritical]
        [SecurityCritical]
        public static void UiaRaiseStructureChangedEvent(UIA.IRawElementProviderSimple provider, UIA.StructureChangeType structureChangeType, int[] runtimeId)
        {
            // The native call takes the array length separately, and a null runtime id is passed
            // with a length of zero.
            NativeMethods.RawUiaRaiseStructureChangedEvent(provider, structureChangeType, runtimeId, ((runtimeId == null) ? 0 : runtimeId.Length));
        }

        [SecurityCritical]
        [SecuritySafeCritical]
        public static System.IntPtr UiaReturnRawElementProvider(System.IntPtr hwnd, System.IntPtr wParam, System.IntPtr lParam, UIA.IRawElementProviderSimple el)
        {
            // This is meant to be returned from a window's message handling so UIA gets this
            // provider for the window.
            return NativeMethods.RawUiaReturnRawElementProvider(hwnd, wParam, lParam,el);
        }
    }

}
