/*
 * Creates, configures and caches one native-library message sender per module name.
 * LibraryMessageSenderManager.GetSender builds a sender for a known module on first request,
 * points wrapper senders at a shared bin folder while they are unloaded, and keeps them in a
 * dictionary guarded by a static lock. The wrapper stamps an SDK API version into outgoing object
 * messages before the base sender loads the library and forwards the message. The core subclass
 * also binds four telemetry entry points after each successful load and exposes them as methods
 * that load the library on demand.
 */
using System.Runtime.InteropServices;
using System.Text.Json;


namespace Autodesk.ADPDesktopSDK
{
    /// <summary>
    /// Sender that can redirect where the shared copy of its library is looked for and that tags
    /// outgoing messages with the SDK API version.
    /// </summary>
    class LibraryMessageSenderADPSDKWrapper : LibraryMessageSender
    {
        /// <summary>
        /// Folder used in place of the default shared bin folder; null or empty means the base
        /// class lookup applies.
        /// </summary>
        private string m_commonLibPathBase;
        public LibraryMessageSenderADPSDKWrapper(string libName = null, string functionSuffixName = null) : base(libName, functionSuffixName)
        {
        }
        /// <summary>
        /// Only takes effect while the library is not loaded; once it is loaded, calls are ignored
        /// until UnLoad, so the folder a loaded library came from cannot change under it.
        /// </summary>
        internal void SetCommonLibPathBase(string path)
        {
            if (! IsLoaded())
            {
                m_commonLibPathBase = path;
            }
        }
        public override string GetCommonLibPath(string libName = null)
        {
            // With a base folder set, a libName gives that folder combined with the file name, and
            // no libName gives the folder itself.
            if (!string.IsNullOrEmpty(m_commonLibPathBase))
            {
                if (!string.IsNullOrEmpty(libName))
                {
                    return Path.Combine(m_commonLibPathBase, libName);
                }
                else
                {
                    return m_commonLibPathBase;
                }
            }
            return base.GetCommonLibPath(libName);
        }

        public override int ProcessMessage(string inMessage, JsonValue inMessageData, out JsonValue outResult)
        {
            if( inMessageData.Count > 0 && !inMessageData.IsList())
            {
                inMessageData["_sdk_api_version"] = String.Format("{0}.{1}.{2}.{3}", 7, 0, 4, 0);
            }

            return base.ProcessMessage(inMessage, inMessageData, out outResult);
        }
    }

    /// <summary>
    /// Sender used for the AdpSDKCore module; besides ProcessMessage it calls four telemetry
    /// exports that are looked up by fixed names after each load.
    /// </summary>
    class LibraryMessageSenderADPSDKCore : LibraryMessageSenderADPSDKWrapper
    {
        public LibraryMessageSenderADPSDKCore(string libName = null, string functionSuffixName = null) : base(libName, functionSuffixName)
        {
        }

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int TrackEventDurationFunction(string session_id, string event_name, long duration,string module_name, string pMoreDataJsonStr);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int TrackMicroEventFunction(string session_id, string event_name, string module_name, int nCalls, string pMoreDataJsonStr);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int TrackAPIFunction(string session_id, ADPDesktopSDKAPI.TrackAPICallType callType, int nCalls, long duration, string api_name, string module_name, string pMoreDataJsonStr);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int AddMetricValueFunction(string session_id, string event_name, string module_name, string metric_name, int metric_value, ADPDesktopSDKAPI.AggregationType aggregation_type, string pMoreDataJsonStr);

        /// <summary>
        /// Each field stays null when the loaded library lacks the matching export, and the public
        /// methods below check for that before calling.
        /// </summary>
        TrackAPIFunction mTrackAPI;
        TrackMicroEventFunction mTrackMicroEvent;
        TrackEventDurationFunction mTrackEventDuration;
        AddMetricValueFunction mAddMetricValue;



        /// <summary>
        /// Runs after the base loader has initialized the library. Exports are looked up by fixed
        /// "_AdpSDKCore" names, not through the suffix passed to the constructor.
        /// </summary>
        protected override void OnLoadSuccess(IntPtr hLibraryHandle)
        {
            if(IntPtr.Zero != hLibraryHandle)
            {
                // Delegates are rebound on every successful load so they reference entry points
                // from the current handle.
                mTrackAPI = null;
                mTrackMicroEvent = null;
                mTrackEventDuration = null;
                mAddMetricValue = null;
                if (null == mTrackAPI)
                {
                    // Any exception while binding is swallowed, so delegates bound before it stay
                    // set and the rest stay null.
                    try
                    {
                        IntPtr pTrackAPIFuncHandle = NativeMethods.GetProcAddress(hLibraryHandle, "TrackAPI_AdpSDKCore");
                        if (IntPtr.Zero != pTrackAPIFuncHandle)
                        {
                            mTrackAPI = Marshal.GetDelegateForFunctionPointer<TrackAPIFunction>(pTrackAPIFuncHandle);
                        }

                        IntPtr pTrackMicroEventFuncHandle = NativeMethods.GetProcAddress(hLibraryHandle, "TrackMicroEvent_AdpSDKCore");
                        if (IntPtr.Zero != pTrackMicroEventFuncHandle)
                        {
                            mTrackMicroEvent = Marshal.GetDelegateForFunctionPointer<TrackMicroEventFunction>(pTrackMicroEventFuncHandle);
                        }

                        IntPtr pTrackEventDurationFuncHandle = NativeMethods.GetProcAddress(hLibraryHandle, "TrackEventDuration_AdpSDKCore");
                        if (IntPtr.Zero != pTrackEventDurationFuncHandle)
                        {
                            mTrackEventDuration = Marshal.GetDelegateForFunctionPointer<TrackEventDurationFunction>(pTrackEventDurationFuncHandle);
                        }


                        IntPtr pAddMetricValueFuncHandle = NativeMethods.GetProcAddress(hLibraryHandle, "AddMetricValue_AdpSDKCore");
                        if (IntPtr.Zero != pAddMetricValueFuncHandle)
                        {
                            mAddMetricValue = Marshal.GetDelegateForFunctionPointer<AddMetricValueFunction>(pAddMetricValueFuncHandle);
                        }
                    }
                    catch
                    {

                    }


                }
            }
        }

        /// <summary>
        /// Loads the library on demand. If the export is bound, the native result is returned. If
        /// loading failed, the code becomes 2 whatever Load returned, so 1 and 12 both map to 2. If
        /// loading succeeded but the export is missing, Load's own result is returned unchanged.
        /// </summary>
        public int TrackAPI(string session_id, ADPDesktopSDKAPI.TrackAPICallType callType, int nCalls=1, long duration=0, string api_name=null, string module_name=null, string pMoreDataJsonStr=null)
        {
            int retValue = Load();
            if ( null!=mTrackAPI)
            {
                retValue = mTrackAPI(session_id, callType, nCalls, duration, api_name, module_name, pMoreDataJsonStr);
            }
            else if ( 0 != retValue)
            {
                retValue = 2;
            }
            return retValue;
        }
        /// <summary>
        /// Same load-then-call pattern as TrackAPI; nCalls defaults to 1 and a failed load is
        /// reported as 2.
        /// </summary>
        public int TrackMicroEvent(string session_id, string event_name, string module_name = null, int nCalls = 1, string pMoreDataJsonStr = null)
        {
            int retValue = Load();
            if (null != mTrackMicroEvent)
            {
                retValue = mTrackMicroEvent(session_id, event_name, module_name, nCalls, pMoreDataJsonStr);
            }
            else if (0 != retValue)
            {
                retValue = 2;
            }
            return retValue;
        }
        /// <summary>
        /// Same pattern; the duration is passed through unchanged as a 64-bit value.
        /// </summary>
        public int TrackEventDuration(string session_id, string event_name, long duration, string module_name = null, string pMoreDataJsonStr = null)
        {
            int retValue=Load();
            if (null != mTrackEventDuration)
            {
                retValue = mTrackEventDuration(session_id, event_name, duration, module_name, pMoreDataJsonStr);
            }
            else if (0 != retValue)
            {
                retValue = 2;
            }
            return retValue;
        }
        /// <summary>
        /// Same pattern; the aggregation defaults to AggregationType_Sum when the caller omits it.
        /// </summary>
        public int AddMetricValue(string session_id, string event_name, string module_name, string metric_name, int metric_value, ADPDesktopSDKAPI.AggregationType aggregation_type= ADPDesktopSDKAPI.AggregationType.AggregationType_Sum, string pMoreDataJsonStr=null)
        {
            int retValue = Load();
            if (null != mAddMetricValue)
            {
                retValue = mAddMetricValue(session_id, event_name, module_name, metric_name, metric_value, aggregation_type, pMoreDataJsonStr);
            }
            else if (0 != retValue)
            {
                retValue = 2;
            }
            return retValue;
        }
    }
    /// <summary>
    /// Process-wide registry of senders keyed by module name.
    /// </summary>
    sealed class LibraryMessageSenderManager
    {
        private static LibraryMessageSenderManager s_instance;
        /// <summary>
        /// Double-checked creation: the unlocked null test avoids taking the lock on every access
        /// once the instance exists, and the second test inside the lock stops two threads from
        /// each creating one.
        /// </summary>
        public static LibraryMessageSenderManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    lock (Lock)
                    {
                        if (s_instance == null)
                        {
                            s_instance = new LibraryMessageSenderManager();
                        }
                    }
                }
                return s_instance;
            }
        }
        /// <summary>
        /// Maps a module name to its library file and export suffix, so exports resolve as, for
        /// example, "ProcessMessage_AAUI". Only AdpSDKCore gets the telemetry-capable subclass;
        /// unknown names give null.
        /// </summary>
        private static LibraryMessageSender CreateSenderForModule(string module)
        {
            switch (module)
            {
                case "AdpSDKCore":
                    return new LibraryMessageSenderADPSDKCore("AdpSDKCore.dll", "_AdpSDKCore");
                case "AdpSDKUI":
                    return new LibraryMessageSenderADPSDKWrapper("AdpSDKUI.dll", "_AdpSDKUI");
                case "AAUI":
                    return new LibraryMessageSenderADPSDKWrapper("AAUI.dll", "_AAUI");
                case "IPMUI":
                    return new LibraryMessageSenderADPSDKWrapper("IPMUI.dll", "_IPMUI");
                case "InsightCore":
                    return new LibraryMessageSenderADPSDKWrapper("InsightCore.dll", "_InsightCore");
                default:
                    return null;
            }
        }

        /// <summary>
        /// Runs on every GetSender call, including for cached senders, but changes nothing while
        /// the sender is loaded. Non-wrapper senders and modules without a folder rule keep the
        /// default lookup.
        /// </summary>
        private static void ConfigureSenderPaths(string module, LibraryMessageSender sender)
        {
            if (sender.IsLoaded())
            {
                return;
            }

            if (sender is not LibraryMessageSenderADPSDKWrapper wrapperSender)
            {
                return;
            }

            // AdpSDKCore and AdpSDKUI share the desktop SDK bin folder, AAUI uses the assistant
            // SDK folder, and IPMUI and InsightCore use the Insight client folder.
            if (module == "AdpSDKCore" || module == "AdpSDKUI")
            {
                wrapperSender.SetCommonLibPathBase(AdpSDKFolder.GetADPSDKBinFolderPath());
                return;
            }

            if (module == "AAUI")
            {
                wrapperSender.SetCommonLibPathBase(AdpSDKFolder.GetAASDKBinFolderPath());
                return;
            }

            if (module == "IPMUI" || module == "InsightCore")
            {
                wrapperSender.SetCommonLibPathBase(AdpSDKFolder.GetInsightBinFolderPath());
            }
        }

        /// <summary>
        /// Returns 2 for a module name that has no sender mapping; otherwise returns whatever the
        /// sender's ProcessMessage returns.
        /// </summary>
        public int ProcessMessageForModule(string module, string message, ref JsonValue inOutParam)
        {
            LibraryMessageSender sender = GetSender(module);
            if (sender == null)
            {
                return 2;
            }
            // The same variable serves as input and output, so the reply replaces the caller's
            // value.
            return sender.ProcessMessage(message, inOutParam, out inOutParam);
        }
        /// <summary>
        /// Lookup and creation happen under the same lock, so concurrent callers asking for one
        /// module get the same instance. Unknown modules are not cached, so each call repeats the
        /// failed mapping and returns null.
        /// </summary>
        public LibraryMessageSender GetSender(string module)
        {
            lock (Lock)
            {
                if (_senders.TryGetValue(module, out LibraryMessageSender sender))
                {
                    ConfigureSenderPaths(module, sender);
                    return sender;
                }
            
                LibraryMessageSender newSender = CreateSenderForModule(module);
                if (newSender == null)
                {
                    return null;
                }

                ConfigureSenderPaths(module, newSender);
                _senders[module] = newSender;
                return newSender;
            }

        }

        /// <summary>
        /// Unloads the UI modules before AdpSDKCore, then unloads every cached sender; senders
        /// already unloaded in the first pass do nothing the second time because UnLoad checks
        /// IsLoaded. Senders stay cached, so a later GetSender returns them and they reload on
        /// their next message.
        /// </summary>
        public void UnloadAll()
        {
            lock (Lock)
            {
                UnloadModule("AdpSDKUI");
                UnloadModule("IPMUI");
                UnloadModule("AAUI");
                UnloadModule("InsightCore");
                UnloadModule("AdpSDKCore");

                foreach (var sender in _senders)
                {
                    sender.Value.UnLoad();
                }
            }

        }

        /// <summary>
        /// A module that was never requested is skipped.
        /// </summary>
        private void UnloadModule(string module)
        {
            if (_senders.TryGetValue(module, out LibraryMessageSender sender))
            {
                sender.UnLoad();
            }
        }

        /// <summary>
        /// Holds only senders for recognized module names; entries are never removed.
        /// </summary>
        private readonly Dictionary<string, LibraryMessageSender> _senders = new();

        /// <summary>
        /// Shared by Instance and all dictionary access, so creation of the singleton and of
        /// senders is serialized by one lock.
        /// </summary>
        private static readonly object Lock = new();
    }
}
