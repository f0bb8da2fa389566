/*
 * Loads a native library on first use, looks up its Initialize, ProcessMessage, FreeMessage and
 * Finalize exports with a per-library suffix, and exchanges JSON messages with it as
 * null-terminated UTF-8 strings. Load searches a process-wide configured folder, then the folders
 * of the running DLL and EXE; in each folder a newer, signature-checked shared copy is preferred
 * over the local file. ProcessMessage serializes the request, calls the export, copies the reply
 * before handing it back to FreeMessage, and extracts the "_returnCode" field as the result.
 * Optional callbacks run before and after each message, and an Initialize result of 12 disables
 * later loading.
 */
using System.Runtime.InteropServices;
using System.Text.Json;



namespace Autodesk
{
    static class LibraryPath
    {
        /// <summary>
        /// Shared by every sender in the process; may be absolute or relative to the DLL and EXE
        /// folders, and holds a folder rather than a file after SetLibraryPath is given an existing
        /// file.
        /// </summary>
        public static string sLibraryPath="";
    }
    /// <summary>
    /// Subclasses change the shared lookup folder through GetCommonLibPath and bind extra exports
    /// through OnLoadSuccess.
    /// </summary>
    class LibraryMessageSender
    {
        public enum CallbackType
        {
            BeforeProcessMessage,
            AfterProcessMessage,
        }

        /// <summary>
        /// Native signatures use cdecl, and strings cross the boundary as raw pointers so the
        /// library receives exactly the UTF-8 bytes written by NativeUtf8FromString.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int CallFinalizeMessage();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate void CallFreeMessage(IntPtr msgResult);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int CallInitializeMessage();

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate IntPtr CallProcessMessage(IntPtr msg, IntPtr msgData);

        public delegate int Callback(CallbackType type, ADPDesktopSDK.JsonValue data);

        /// <summary>
        /// Static, so one lock serializes callback changes across all sender instances.
        /// </summary>
        private static readonly object mLock = new object();

        private string mLibraryName;
        private string mFuntionSuffixName;
        /// <summary>
        /// Folder the current library was loaded from; LoadLibraryWithPath skips reloading when
        /// asked for the same folder, and UnLoad clears it.
        /// </summary>
        private string mLibraryFolderPath;
        private IntPtr m_hModule = IntPtr.Zero;

        private CallProcessMessage? mCallProcessMessage;
        private CallFreeMessage? mCallFreeMessage;
        /// <summary>
        /// Result of the last Initialize call; it survives UnLoad, so a disabling code keeps Load
        /// from searching again.
        /// </summary>
        private int m_iInitReturnCode = 0;

        /// <summary>
        /// A null callback clears the whole chain; otherwise bAdd adds or removes it, and removal
        /// from an empty chain does nothing. Returns the handler count afterwards: adding A then B
        /// gives 2, removing A then gives 1, clearing gives 0.
        /// </summary>
        public int UpdateCallback(Callback callback, bool bAdd = true)
        {
            int retValue = 0;
            lock (mLock)
            {
                if (null == callback)
                {
                    if(mCallback != null)
                    {
                        mCallback = callback;
                    }
                }
                else
                {
                    if ( null==mCallback)
                    {
                        if ( bAdd)
                        {
                            mCallback = callback;
                        }
                    }
                    else
                    {
                        if ( bAdd)
                        {
                            mCallback += callback;
                        }
                        else
                        {
                            mCallback -= callback;
                        }
                    }
                }
                if (null != mCallback)
                {
                    retValue = mCallback.GetInvocationList().Length;
                }
            }
            return retValue;
        }
        /// <summary>
        /// The chain is read under the lock but invoked outside it, so handlers run without holding
        /// the lock. With several handlers only the last one's result comes back; with none, 2 is
        /// returned.
        /// </summary>
        private int CallCallback(CallbackType type, ADPDesktopSDK.JsonValue data)
        {
            Callback handler;
            lock (mLock)
            {
                handler = mCallback;
            }

            if (null != handler)
            {
                return handler(type, data);
            }
            return 2;
        }
        private Callback mCallback;

        /// <summary>
        /// Nothing is loaded here; the library is found and loaded on the first Load call.
        /// </summary>
        public LibraryMessageSender(string libName=null, string functionSuffixName=null)
        {
            mLibraryName = libName;
            mFuntionSuffixName = functionSuffixName;
            mCallProcessMessage = null;
        }

        /// <summary>
        /// Runs native Finalize and frees the library if it is still loaded when the object is
        /// collected.
        /// </summary>
        ~LibraryMessageSender()
        {
            UnLoad();
        }
        private string GetModuleName()
        {
            return mLibraryName;
        }
        /// <summary>
        /// A path naming an existing file is reduced to its folder, so either form may be passed.
        /// Always reports S_OK, and only affects senders that load after the change.
        /// </summary>
        static public int SetLibraryPath(string inLibraryPath)
        {
            LibraryPath.sLibraryPath = inLibraryPath;
            if(File.Exists(LibraryPath.sLibraryPath))
            {
                LibraryPath.sLibraryPath = CommonUtil.GetParentDirectory(inLibraryPath);
            }
            return (int)ADPDesktopSDK.ADPDesktopSDKAPI.ReturnCodes.S_OK;
        }
        /// <summary>
        /// The default shared location is the desktop SDK bin folder; the wrapper subclass can
        /// replace it.
        /// </summary>
        public virtual string GetCommonLibPath(string libName=null)
        {
            return AdpSDKFolder.GetADPSDKBinFolderPath(libName);
        }

        /// <summary>
        /// Loaded means the ProcessMessage export is bound; a module handle alone does not count.
        /// </summary>
        public bool IsLoaded()
        {
            return null!=mCallProcessMessage;
        }

        /// <summary>
        /// Appends the suffix, so "Initialize" with "_AAUI" gives "Initialize_AAUI"; with no suffix
        /// the bare name is used.
        /// </summary>
        string GetFuntionName(string inFuntionName)
        {
            string retValue = inFuntionName;
            if (!string.IsNullOrEmpty(mFuntionSuffixName))
            {
                retValue += mFuntionSuffixName;
            }
            return retValue;
        }

        /// <summary>
        /// Does nothing when not loaded. Delegates are cleared first so IsLoaded turns false, and
        /// Finalize is looked up and called before FreeLibrary releases the handle.
        /// </summary>
        public void UnLoad()
        {
            if (IsLoaded())
            {

                mCallProcessMessage = null;
                mCallFreeMessage = null;
                
                if (IntPtr.Zero != m_hModule)
                {
                    IntPtr pFinalizeFuncHandle = NativeMethods.GetProcAddress(m_hModule, GetFuntionName("Finalize"));
                    CallFinalizeMessage callFinalizeMessage = IntPtr.Zero != pFinalizeFuncHandle ? Marshal.GetDelegateForFunctionPointer<CallFinalizeMessage>(pFinalizeFuncHandle) : null;

                    if (null != callFinalizeMessage)
                    {
                        callFinalizeMessage();
                    }

                    NativeMethods.FreeLibrary(m_hModule);
                }
                m_hModule = IntPtr.Zero;
                mLibraryFolderPath = null;
            }
        }
        /// <summary>
        /// Skips all work when a library from this same folder is already recorded. Otherwise it
        /// builds a candidate list: the shared copy comes first, and only when its file version is
        /// strictly higher than the local file's and its certificate check passes; the local file
        /// follows if it exists. With shared 7.1 and local 7.0 both are tried in that order; with
        /// equal versions only the local one is.
        /// </summary>
        bool LoadLibraryWithPath(string libFolderPath)
        {
            if (string.IsNullOrEmpty(mLibraryFolderPath) || !mLibraryFolderPath.Equals(libFolderPath))
            {
                UnLoad();
   
                List<string> libPaths = new List<string>();

                string commonLibPath = GetCommonLibPath(GetModuleName());
                string folderLibPath = Path.Combine(libFolderPath, GetModuleName());
                if (CommonUtil.GetFileVersion(commonLibPath) > CommonUtil.GetFileVersion(folderLibPath))
                {
                    if (CommonUtil.VerifyCertificate(commonLibPath))
                    {
                        libPaths.Add(commonLibPath);
                    }
                }

                if (File.Exists(folderLibPath))
                {
                    libPaths.Add(folderLibPath);
                }


                // The first candidate exporting both ProcessMessage and FreeMessage wins; a
                // candidate lacking either leads on to the next.
                foreach (string libPath in libPaths)
                {
                    UnLoad(); 
                    m_hModule = NativeMethods.LoadLibrary(libPath);
                    if (m_hModule != IntPtr.Zero)
                    {
                        IntPtr pInitFuncHandle = NativeMethods.GetProcAddress(m_hModule, GetFuntionName("Initialize"));
                        IntPtr pProcessMessageFuncHandle = NativeMethods.GetProcAddress(m_hModule, GetFuntionName("ProcessMessage"));
                        IntPtr pFreeMessageFuncHandle = NativeMethods.GetProcAddress(m_hModule, GetFuntionName("FreeMessage"));

                        if (IntPtr.Zero != pProcessMessageFuncHandle && IntPtr.Zero != pFreeMessageFuncHandle)
                        {
                            mCallProcessMessage = Marshal.GetDelegateForFunctionPointer<CallProcessMessage>(pProcessMessageFuncHandle);
                            mCallFreeMessage = Marshal.GetDelegateForFunctionPointer<CallFreeMessage>(pFreeMessageFuncHandle);
                        }

                        if (IsLoaded())
                        {
                            // Records the folder of the file actually loaded, which is the shared
                            // folder when the shared copy won.
                            mLibraryFolderPath = CommonUtil.GetParentDirectory(libPath);

                            CallInitializeMessage callInitializeMessage = Marshal.GetDelegateForFunctionPointer<CallInitializeMessage>(pInitFuncHandle);
                            m_iInitReturnCode = callInitializeMessage();
                            // An Initialize result of 12 unloads the library and stops trying
                            // further candidates in this folder; Load still tries its remaining
                            // folders, and once a call ends with 12 stored, later Load calls
                            // return 12 without searching.
                            if(12 == m_iInitReturnCode)
                            {
                                UnLoad();
                                break;
                            }

                            // Any other Initialize result counts as loaded and lets the subclass
                            // bind extra exports.
                            OnLoadSuccess(m_hModule);
                            break;
                        }
                    }
                }
            }
            return IsLoaded();
        }

        /// <summary>
        /// Returns S_OK when already loaded and the stored Initialize code when disabled. An
        /// absolute, existing configured folder is tried first; then the DLL folder and the EXE
        /// folder are tried in order, each combined with the configured path when that path is
        /// relative or used as-is when it is absolute. Returns 1 when no folder yields a library.
        /// </summary>
        protected int Load()
        {
            if (IsLoaded())
            {
                return (int)ADPDesktopSDK.ADPDesktopSDKAPI.ReturnCodes.S_OK;
            }

            if (IsDisabled())
            {
                return m_iInitReturnCode;
            }


            string libraryFolderPath = LibraryPath.sLibraryPath;
            bool isRelativePath = !Path.IsPathRooted(libraryFolderPath);
            if (!isRelativePath && Directory.Exists(libraryFolderPath))
            {
                LoadLibraryWithPath(libraryFolderPath);
            }


            string[] baseFolderPaths = { CommonUtil.GetParentDirectory(CommonUtil.GetCurrentDllPath()), CommonUtil.GetParentDirectory(CommonUtil.GetCurrentExePath()) };
            int retValue = 1;
            foreach (string baseFolderPath in baseFolderPaths)
            {
                if(IsLoaded())
                {
                    break;
                }
                libraryFolderPath = baseFolderPath;
                if (isRelativePath)
                {
                    libraryFolderPath = Path.Combine(libraryFolderPath, LibraryPath.sLibraryPath);
                }
                LoadLibraryWithPath(libraryFolderPath);
            }

            if (IsLoaded())
            {
                retValue = (int)ADPDesktopSDK.ADPDesktopSDKAPI.ReturnCodes.S_OK;
            }

            return retValue;
        }

        /// <summary>
        /// Called once per successful load with the new handle, after Initialize has run.
        /// </summary>
        protected virtual void OnLoadSuccess(IntPtr hLibraryHandle)
        {

        }

        /// <summary>
        /// Input buffers are freed right after the native call. The reply belongs to the library,
        /// so it is copied into a managed string before FreeMessage releases it. Returns null when
        /// not loaded or when the reply pointer is null.
        /// </summary>
        string FnCallProcessMessage(string inMessage, string inMessageData)
        {
            string result = null;
            if (null != mCallProcessMessage)
            {
                IntPtr nativeMessage = CommonUtil.NativeUtf8FromString(inMessage);
                IntPtr nativeMessageData = CommonUtil.NativeUtf8FromString(inMessageData);
                IntPtr ptrData = mCallProcessMessage(nativeMessage, nativeMessageData);
                Marshal.FreeHGlobal(nativeMessage);
                Marshal.FreeHGlobal(nativeMessageData);

                if (ptrData != IntPtr.Zero)
                {
                    result = CommonUtil.StringFromNativeUtf8(ptrData);
                    mCallFreeMessage(ptrData);
                }
            }

            return result;
        }
        /// <summary>
        /// Any non-zero Load result is returned as-is with outResult null. An empty reply gives 1.
        /// A reply without "_returnCode" gives 2, keeps the parsed reply in outResult and skips the
        /// after-callback; otherwise that field becomes the return value and is removed before the
        /// after-callback sees the reply. Callback results do not affect the return value.
        /// </summary>
        public virtual int ProcessMessage(string inMessage, ADPDesktopSDK.JsonValue inMessageData, out ADPDesktopSDK.JsonValue  outResult)
        {
            int retValue = Load();
            outResult = null;
            if ( 0==retValue)
            {
                CallCallback(CallbackType.BeforeProcessMessage, inMessageData);
                string result = FnCallProcessMessage(inMessage, inMessageData.GetJsonString());
                if (string.IsNullOrEmpty(result))
                {
                    retValue = 1;
                }
                else
                {
                    outResult = ADPDesktopSDK.JsonValue.FromJsonString(result);
                    if (outResult.ContainsKey("_returnCode"))
                    {
                        retValue = (int)outResult["_returnCode"];
                        outResult.Remove("_returnCode");
                        CallCallback(CallbackType.AfterProcessMessage, outResult);
                    }
                    else
                    {
                        retValue = 2;
                    }
                }
            }
            return retValue;
        }

        /// <summary>
        /// Arguments are read as key, value pairs: ("a", "1", "b") gives {"a": "1"}, and the
        /// unpaired trailing key is dropped.
        /// </summary>
        public int ProcessMessageWithArguments(string inMessage, out ADPDesktopSDK.JsonValue outResult, params string[] args)
        {
            ADPDesktopSDK.JsonValue inMessageData = new ADPDesktopSDK.JsonValue();
            string key = null;
            foreach (var arg in args)
            {
                if (key == null)
                {
                    key = arg;
                }
                else
                {
                    inMessageData.Add(key, arg);
                    key = null;
                }
            }

            return ProcessMessage(inMessage, inMessageData, out outResult);
        }

        /// <summary>
        /// Codes 12, 1 and 8 count as disabled; 8 is also what the CallbackInterface defaults
        /// return.
        /// </summary>
        public static bool IsDisabled(int returnCode)
        {
            return 12 == returnCode || 1 == returnCode || 8 == returnCode;
        }

        /// <summary>
        /// Reflects only the last Initialize result, not whether a library is currently loaded.
        /// </summary>
        private bool IsDisabled()
        {
            return IsDisabled(m_iInitReturnCode);
        }
    }

}
