using System.Runtime.InteropServices;

namespace Autodesk.ADPDesktopSDK
{
    /// <summary>
    /// Keeps the testing callback of each product and hands the core library the function through which it passes
    /// each raw event (event and metadata as JSON text; the metadata names the product).
    /// </summary>
    internal static class TestingCallbackManager
    {
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int DTestingCallback(IntPtr jsonData, IntPtr metaData);

        // Held for the life of the process: the library keeps the function pointer made from it.
        private static readonly DTestingCallback sNativeCallback = OnTestingEvent;
        private static readonly Dictionary<string, (ADPDesktopSDKAPI.TestingCallback callback, object userData)> sCallbacks = new();

        /// <summary>
        /// A null callback removes the product's callback.
        /// </summary>
        public static int SetTestingCallback(string productId, ADPDesktopSDKAPI.TestingCallback callback, object userData)
        {
            JsonValue inJson = new JsonValue();
            inJson["product_id"] = productId;
            lock (sCallbacks)
            {
                if (callback == null)
                {
                    sCallbacks.Remove(productId);
                }
                else
                {
                    sCallbacks[productId] = (callback, userData);
                    inJson["callback"] = Marshal.GetFunctionPointerForDelegate(sNativeCallback).ToString("X");
                }
            }
            return ADPDesktopSDKAPI.GetLibraryMessageSender().ProcessMessage("SetTestingCallback", inJson, out JsonValue _);
        }

        private static int OnTestingEvent(IntPtr jsonData, IntPtr metaData)
        {
            JsonValue meta = JsonValue.FromJsonString(CommonUtil.StringFromNativeUtf8(metaData));
            (ADPDesktopSDKAPI.TestingCallback callback, object userData) entry;
            lock (sCallbacks)
            {
                if (!sCallbacks.TryGetValue((string)meta["product_id"] ?? "", out entry))
                {
                    return ADPDesktopSDKAPI.ADP_SDK_ERR_INVALID_ARGUMENTS;
                }
            }
            return entry.callback(JsonValue.FromJsonString(CommonUtil.StringFromNativeUtf8(jsonData)), entry.userData, meta);
        }
    }
}
