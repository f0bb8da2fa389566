/*
 * Bridges native and managed code: it declares the native entry points the module calls, turns
 * category definitions from XML text or schema objects into server proxy objects, and reads, edits
 * and publishes family packages with their revision, health, thumbnail and template packets. Most
 * service-facing helpers create or receive a SignInUtil, catch exceptions, log them with
 * Debug.WriteLine and report failure as null, false or a failing HRESULT. Many small helpers read
 * or write the first 8 bytes of native containers and iterators, size element arrays with
 * overflow-checked counts, and keep managed objects reachable from native memory through GCHandle
 * values stored as integers. The rest is module load and unload bookkeeping: a reference-counted
 * lock, 32-entry exit tables, progress flags, and an error message handle that each load stage
 * updates before it runs. Defining DEBUG keeps the Debug.WriteLine calls in the build, because
 * those calls are conditional on that symbol.
 */
#define DEBUG

using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1 {
    /// <summary>
    /// End pointer of the per-app-domain exit table; _initatexit_app_domain sets it equal to the
    /// begin pointer, so a new table holds no entries. FixedAddressValueType keeps this static at
    /// one fixed address for its lifetime, as it does for every field below.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void> *__onexitend_app_domain;
    /// <summary>
    /// Raw GCHandle value for the lock object. GetLockHandle turns a non-null value back into a
    /// GCHandle, and SetLockObject clears it to null before handing the new object to ami.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static void *lockHandle;
    /// <summary>
    /// Number of outstanding lock references. AddLockReference restarts it at 0 whenever it must
    /// create a new lock object, and RemoveLockReference calls amk when the count returns to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int lockReferenceCount;
    /// <summary>
    /// Capacity of the per-app-domain exit table in entries: 32, because the table is 256 bytes of
    /// 8-byte slots (256 / 8 = 32).
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Begin pointer of the per-app-domain exit table. It holds the value returned by
    /// EncodePointer, not the raw AllocHGlobal address, so it has to go through DecodePointer
    /// before it can be dereferenced.
    /// </summary>
    [FixedAddressValueType]
    internal unsafe static delegate*<void> *__onexitbegin_app_domain;
    /// <summary>
    /// Guard for DomainUnload. Interlocked.Exchange sets it to 1, so the cleanup body runs at most
    /// once even if the unload event fires more than once. ResetUninitializeStarted sets it back to
    /// 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int uninitializeStarted;
    /// <summary>
    /// Progress marker for the vtable stage of module loading. In this class only
    /// ResetVtablesProgress writes it, setting it back to its default value.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress vtablesProgress;
    /// <summary>
    /// Progress marker for native initialization. ResetNativeProgress sets it back to its default
    /// value.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress nativeProgress;
    /// <summary>
    /// DomainUnload does nothing while this is 0. ResetModuleInitialized sets it to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int moduleInitialized;
    /// <summary>
    /// Flag that ResetNativeInitializedFromConstructor sets back to false.
    /// </summary>
    [FixedAddressValueType]
    internal static bool nativeInitializedFromConstructor;
    /// <summary>
    /// Per-process progress marker. ResetPerProcessProgress sets it back to its default value.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress perProcessProgress;
    /// <summary>
    /// Per-app-domain progress marker. ResetPerAppDomainProgress sets it back to its default value.
    /// </summary>
    [FixedAddressValueType]
    internal static CrtImplementationDetails.Progress perAppDomainProgress;
    /// <summary>
    /// Windows pointer decoding, the inverse of EncodePointer. The exit-table pointers stored by
    /// the two initializers below are in encoded form.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint="DecodePointer"), SuppressUnmanagedCodeSecurity, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), SecurityCritical]
    public static extern unsafe void *DecodePointer(void *_Ptr);
    /// <summary>
    /// _initatexit_m and _initatexit_app_domain pass each newly allocated exit table through this
    /// before they store it.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint="EncodePointer"), ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), SuppressUnmanagedCodeSecurity, SecurityCritical]
    public static extern unsafe void *EncodePointer(void *_Ptr);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InitializeCriticalSectionEx(_RTL_CRITICAL_SECTION *section, uint spinCount, uint flags);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CAtlComModule *ConstructComModule(ATL.CAtlComModule *module);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructComModule(ATL.CAtlComModule *module);
    /// <summary>
    /// Several of these externs share a name and differ only in parameter types. C# picks the
    /// overload from the argument types, for example ConstructString with a char* source versus an
    /// sbyte* source.
    /// </summary>
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *ConstructString(ATL.af *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void *ConstructNativeObject(void *instance);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructNativeObject(void *instance);
    /// <summary>
    /// CopyFamilyDefinition calls this to reject an empty family id before it parses the id.
    /// </summary>
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong wcslen(char *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__ *GetModuleHandleW(char *moduleName);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void *memset(void *destination, int value, ulong count);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void free(void *memory);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void *LocalFree(void *memory);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void *exceptionObject, _s__ThrowInfo *throwInfo);
    /// <summary>
    /// ThrowHResult raises this for the single HRESULT it singles out.
    /// </summary>
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowMemoryException();
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.ai *ConstructStdException(std.ai *exception, char *message);
    /// <summary>
    /// CopyBstr takes the byte length from here, so the copy keeps odd byte counts and embedded
    /// nulls.
    /// </summary>
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint SysStringByteLen(char *bstr);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowOleException(int hr);
    /// <summary>
    /// CopyBstr allocates the duplicate through this, copying exactly the byte count it was given.
    /// </summary>
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char *SysAllocStringByteLen(sbyte *text, uint length);
    /// <summary>
    /// There are two delete overloads: this one also takes a size, and the next one takes only the
    /// pointer. DeleteCategoryWedge, ConstructBstr and AssignBstr call the pointer-only overload.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void *memory, ulong size);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void *memory);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data *source, __std_exception_data *destination);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ThrowLengthError(sbyte *message);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void *@new(ulong size);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _invoke_watson(char *expression, char *function, char *file, uint line, ulong reserved);
    /// <summary>
    /// ConstructBstr and AssignBstr call this with a fixed error code after storing a null data
    /// block.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void _com_issue_error(int hr);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void *memcpy(void *destination, void *source, ulong count);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool LoadResourceString(HINSTANCE__ *instance, char *name, std.ah *result);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteArray(void *memory);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data *data);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool CheckReturnValue(JALRANIX_CMAPI.ReturnValue *returnValue);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char *GetReturnValueMessage(JALRANIX_CMAPI.ReturnValue *returnValue);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CompareCString(ATL.af *text, char *other);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructString(ATL.af *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *ConstructString(ATL.af *text, char *source);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *ConstructString(ATL.af *text, ATL.af *source);
    /// <summary>
    /// CopyFamilyDefinition reads the library attach name through this, casting the ATL.af string
    /// to ATL.an.
    /// </summary>
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char *GetStringBuffer(ATL.an *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetBrowseIdString(JALRANIX_CMAPI.CBrowseId *browseId, ATL.af *result);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetContextChildren(JALRANIX_CMAPI.CContext *context, std.bs *browseIds, std.bt *names, std.ch *results);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe JALRANIX_CMAPI.CBrowseId *ConstructBrowseId(JALRANIX_CMAPI.CBrowseId *browseId, JALRANIX_CMAPI.CBrowseId *source);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetBrowseIdName(JALRANIX_CMAPI.CContext *context, JALRANIX_CMAPI.CBrowseId *browseId, ATL.af *name);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.cj *GetContextPath(JALRANIX_CMAPI.CContext *context);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CClientBusinessLogic *GetClientBusinessLogic();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CPrivateCache *GetPrivateCache(CClientBusinessLogic *logic);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsBrowseIdValid(JALRANIX_CMAPI.CBrowseId *browseId);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *AssignString(ATL.af *text, char *source);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *AssignString(ATL.af *text, ATL.af *source);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructSimpleString(ATL.an *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.an *ConstructSimpleString(ATL.an *text, ATL.IAtlStringMgr *manager);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void BeginWaitCursor(CCmdTarget *target);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void EndWaitCursor(CCmdTarget *target);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe AFX_MODULE_STATE *AfxGetModuleState();
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long SendMessageW(HWND__ *window, uint message, ulong wParam, long lParam);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AfxMessageBox(char *text, uint type, uint helpId);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void *exceptionPointers);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void *storage, int rethrow);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void *exceptionPointers, void *type, int adjectives, void *buildObject);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe JALRANIX_CMAPI.CBrowseId *ConstructBrowseId(JALRANIX_CMAPI.CBrowseId *browseId);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructBrowseId(JALRANIX_CMAPI.CBrowseId *browseId);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe JALRANIX_CMAPI.CBrowseId *AssignBrowseId(JALRANIX_CMAPI.CBrowseId *browseId, JALRANIX_CMAPI.CBrowseId *source);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *GetBrowseIdText(JALRANIX_CMAPI.CBrowseId *browseId);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructContext(JALRANIX_CMAPI.CContext *context);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FindBrowseIdByName(JALRANIX_CMAPI.CContext *context, ATL.af *name, JALRANIX_CMAPI.CBrowseId *browseId);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetChildBrowseIds(JALRANIX_CMAPI.CContext *context, JALRANIX_CMAPI.CBrowseId *browseId, std.bs *children);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetParentBrowseId(JALRANIX_CMAPI.CContext *context, JALRANIX_CMAPI.CBrowseId *browseId, JALRANIX_CMAPI.CBrowseId *parent);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.IAtlStringMgr *AfxGetStringManager();
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void *exceptionPointers, void *storage);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint RegisterWindowMessageW(char *message);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int MessageBoxW(HWND__ *window, char *text, char *caption, uint type);
    /// <summary>
    /// FreeBstr frees the pointer held in a CComBSTR through this. SysFreeString accepts null.
    /// </summary>
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SysFreeString(char *bstr);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsStringEmpty(ATL.af *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int LoadStringResource(ATL.af *text, uint resourceId);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe Application *GetApplication();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetCommandManager(Application *application, CommandManager **commandManager);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__ *LoadLibraryW(char *fileName);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FindBrowseIdByPath(JALRANIX_CMAPI.CContext *context, ATL.af *path, JALRANIX_CMAPI.CBrowseId *browseId);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetContextItems(JALRANIX_CMAPI.CContext *context, std.bs *browseIds, std.bt *names, std.ch *results);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int RunCommand(CommandManager *commandManager, char *eventName, int eventType, tagVARIANT *first, tagVARIANT *second, tagVARIANT *third, tagVARIANT *fourth, int *result);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char *SysAllocString(char *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char *DuplicateString(char *text);
    /// <summary>
    /// Returns an HRESULT. ClearVariant ignores it, while ClearVariantChecked raises on a negative
    /// value.
    /// </summary>
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VariantClear(tagVARIANT *variant);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *GetLibraryDisplayName(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe C4.Centrum *GetCentrum();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe C4.Library *FindLibrary(C4.Centrum *centrum, ATL.af *name);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *AppendString(ATL.af *text, char *suffix);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void *AllocateMemory(ulong size);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char *fgetws(char *buffer, int count, _iobuf *file);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe _iobuf *_wfopen(char *fileName, char *mode);
    /// <summary>
    /// DeleteLocalFile calls this and discards the result.
    /// </summary>
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DeleteFileW(char *fileName);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fseek(_iobuf *file, int offset, int origin);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fputws(char *text, _iobuf *file);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fclose(_iobuf *file);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int fflush(_iobuf *file);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsCentrumConnected(C4.Centrum *centrum);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetLibraries(C4.Centrum *centrum, std.eu *libraries);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetAttachedLibraries(C4.Centrum *centrum, std.eu *libraries);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe C4.Library *GetLibraryById(C4.Centrum *centrum, ATL.af *libraryId);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe C4.CLibraryConfig *GetLibraryConfig(C4.Centrum *centrum);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe C4.CLibraryConfig *GetUserLibraryConfig(C4.Centrum *centrum);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *GetServerName(C4.Centrum *centrum, ATL.af *result);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *GetServerVersion(C4.Centrum *centrum, ATL.af *result);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetServerName(C4.Centrum *centrum, char *serverName);
    /// <summary>
    /// Gives the library name that the service calls in CopyFamilyDefinition expect.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *GetLibraryAttachName(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *GetLibraryId(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *GetLibraryDescription(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *GetLibraryServer(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *GetLibraryPath(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *GetLibraryVersion(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetLibraryNumber(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsLibraryReadOnly(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsLibraryLocal(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsUserLibrary(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsLibraryRemote(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsLibraryAttached(ATL.af *libraryName);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsLibraryAttached(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsCustomLibrary(C4.Library *library);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsLegacyLibrary(C4.Library *library);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void *memmove(void *destination, void *source, ulong count);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe C4.CLibraryDescription *ConstructLibraryDescription(C4.CLibraryDescription *description, ATL.af *name, ATL.af *displayName, ATL.af *server, ATL.af *path, bool *readOnly);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int LoadLibraryConfig(C4.CLibraryConfig *config, char *xml);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SaveLibraryConfig(C4.CLibraryConfig *config, char **xml);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ClearLibraryConfig(C4.CLibraryConfig *config);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool FindLibraryDescription(C4.CLibraryConfig *config, ATL.af *name, C4.CLibraryDescription **description);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool FindLibraryDescription(C4.CLibraryConfig *config, ATL.af *name);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char *GetBuffer(ATL.af *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *TrimString(ATL.af *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FindSubstring(ATL.af *text, char *value);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool IsSimpleStringEmpty(ATL.an *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void EmptySimpleString(ATL.an *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int wcscmp(char *first, char *second);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int OleRun(IUnknown *unknown);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetByteAtGrow(CByteArray *bytes, long index, byte value);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XMLParser *ConstructXmlParser(XMLParser *parser);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructXmlParser(XMLParser *parser);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetXmlString(XMLParser *parser, char **xml);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetXmlString(XMLParser *parser, ATL.CComBSTR *xml);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool LoadXmlString(XMLParser *parser, char *xml);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool SaveXmlFile(XMLParser *parser, char *fileName);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XMLNode *GetRootNode(XMLParser *parser, XMLNode *result);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XMLNode *CreateRootNode(XMLParser *parser, XMLNode *result, char *name, char *firstAttribute, char *firstValue, char *secondAttribute, char *secondValue, char *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XMLNode *ConstructXmlNode(XMLNode *node);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructXmlNode(XMLNode *node);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool SetNodeAttribute(XMLNode *node, char *name, char *value);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetNodeAttribute(XMLNode *node, char *name, ATL.af *value);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XMLNode *AddChildNode(XMLNode *node, XMLNode *result, char *name, char *firstAttribute, char *firstValue, char *secondAttribute, char *secondValue, char *thirdAttribute, char *thirdValue, char *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool FindChildNode(XMLNode *node, char *name, XMLNode *child);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XMLNode *AppendChildNode(XMLNode *node, XMLNode *result, XMLNode *child);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowInvalidArgException();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe JALRANIX_CMAPI.CContext *GetCachedContext(CPrivateCache *cache, char *libraryName, JALRANIX_CMAPI.FilterStruct *filter);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VarBstrCmp(char *left, char *right, uint locale, uint flags);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CStringArray *ConstructStringArray(CStringArray *strings);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetStringAtGrow(CStringArray *strings, long index, ATL.af *value);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructStringArray(CStringArray *strings);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CoCreateInstance(_GUID *classId, IUnknown *outer, uint context, _GUID *interfaceId, void **instance);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetServerLibraries(C4.Centrum *centrum, std.eu *libraries);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe JALRANIX_CMAPI.FilterStruct *ConstructFilter(JALRANIX_CMAPI.FilterStruct *filter);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructFilter(JALRANIX_CMAPI.FilterStruct *filter);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe JALRANIX_CMAPI.SSecurityContext *ConstructSecurityContext(JALRANIX_CMAPI.SSecurityContext *securityContext);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructSecurityContext(JALRANIX_CMAPI.SSecurityContext *securityContext);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *GetStorageServerName(ATL.af *result, StorageServerType serverType);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool GetLoginInfo(long *ticket, ATL.af *userName, ATL.af *userId, ATL.af *server, ATL.af *vault, ATL.af *knowledgeServer, AccessOptionEnum *accessOption, bool *signedIn);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe JALRANIX_CMAPI.CContext *ConstructContext(JALRANIX_CMAPI.CContext *context);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InitializeContext(JALRANIX_CMAPI.CContext *context, JALRANIX_CMAPI.BrowsingStructureType structureType, std.cj *path, JALRANIX_CMAPI.FilterStruct *filter, ATL.af *libraryName, JALRANIX_CMAPI.SSecurityContext *securityContext, char *language);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReleaseLibraries(C4.Centrum *centrum, std.eu *libraries);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.af *ConstructString(ATL.af *text, sbyte *source);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CCCLanguageList *ConstructLanguageList(CCCLanguageList *languages);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructLanguageList(CCCLanguageList *languages);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetLanguageCount(CCCLanguageList *languages);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe std.bt *GetLanguages(CCCLanguageList *languages);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InvokeFamilyDialog(char *libraryName, char *familyId, char *categoryId, Application *application, char *options, ATL.af *result);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InvokeFamilyDialog(char *libraryName, char *familyId, Application *application, char *options, ATL.af *result);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ConvertFamilyXml(char *xml, char **result);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ReadArchiveString(CArchive *archive, ATL.af *text, long length);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void AfxThrowArchiveException(int cause, char *fileName);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint ReadArchive(CArchive *archive, void *buffer, uint count);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WriteArchive(CArchive *archive, void *buffer, uint count);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong ReadArchiveCount(CArchive *archive);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void WriteArchiveCount(CArchive *archive, ulong count);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructFamilyTranslator(Translators.CFamilyTranslator *translator);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DestructOldFamilyTranslator(Translators.COldFamilyTranslator *translator);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint HashString(char *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CPlex *CreatePlex(CPlex **head, ulong count, ulong elementSize);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FreePlexChain(CPlex *plex);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetStringLength(ATL.an *text);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern int AfxIsModuleDll();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InternalDllMain(HINSTANCE__ *instance, uint reason, void *reserved);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__ *AfxGetInstanceHandleHelper();
    /// <summary>
    /// ConstructPostRawDllMain calls this with reason 1 and DestructPostRawDllMain with reason 0,
    /// in both cases with a null instance and null reserved pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int RawDllMain(HINSTANCE__ *instance, uint reason, void *reserved);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS *exceptionPointers);
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void *_getFiberPtrId();
    /// <summary>
    /// Called from DefaultDomainExitCallback only when tl is set.
    /// </summary>
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint milliseconds);
    [DllImport("", CallingConvention=CallingConvention.Cdecl, EntryPoint="", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void abort();
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();
    /// <summary>
    /// Turns a failing HRESULT into an MFC exception: the single code compared below raises a
    /// memory exception, and any other code raises an OLE exception carrying hr. Within this class,
    /// only ClearVariantChecked calls it, and only with negative values.
    /// </summary>
    internal static void ThrowHResult(int hr)
    {
        // This is the same code that ConstructBstr and AssignBstr pass to _com_issue_error when
        // allocation yields null.
        if (hr == -2147024882)
        {
            AfxThrowMemoryException();
        }
        AfxThrowOleException(hr);
    }
    /// <summary>
    /// Duplicates the BSTR held by a CComBSTR. The wrapper's first 8 bytes are read as the string
    /// pointer, and a null pointer yields null. Otherwise a new BSTR is allocated from the same
    /// bytes with the same byte length. The caller owns the returned string and must free it with
    /// SysFreeString.
    /// </summary>
    internal unsafe static char *CopyBstr(ATL.CComBSTR *source)
    {
        // The CComBSTR layout is taken to start with its BSTR pointer, which is why the wrapper is
        // read as a single 8-byte value.
        ulong bstr = (ulong)(*(long *)source);
        if (bstr == 0uL)
        {
            return (char *)null;
        }
        // Byte length rather than character count, so a BSTR with an odd number of bytes is copied
        // in full. For example, a 5-byte BSTR gives 5 here, not 2 characters.
        uint byteLength = SysStringByteLen((char *)bstr);
        return SysAllocStringByteLen((sbyte *)bstr, byteLength);
    }
    internal unsafe static void RegisterExitCallback()
    {
        _atexit_m(&uf);
    }
    /// <summary>
    /// Converts null-terminated category XML. ParseCategoryXml does all the work, including
    /// returning null when no Category element exists.
    /// </summary>
    internal unsafe static CCServerProxies.Content.Category ToProxyCategory(char *szCatXml)
    {
        return ParseCategoryXml(szCatXml);
    }
    /// <summary>
    /// Recursively copies a schema category into a proxy Category. The InternalName text becomes a
    /// Guid, and localized display names are copied pair by pair. A SpecialAuthoring flag, the
    /// declared attributes and any extra XML attributes are merged into one attribute array.
    /// Parameters are mapped through uv, and child categories are converted by calling this method
    /// again, so recursion depth equals tree depth.
    /// </summary>
    internal static CCServerProxies.Content.Category ToProxyCategory(Connectivity.Content.SchemaObjects.Categories.CategoryType schemaCat)
    {
        CCServerProxies.Content.Category category = new CCServerProxies.Content.Category();
        // The Guid constructor throws FormatException for malformed text, which aborts the whole
        // conversion, including any recursion already in progress.
        category.InternalName = new System.Guid(schemaCat.InternalName);
        // DisplayName is only assigned when the source has one, so a category without names keeps
        // the proxy object's initial value.
        if (schemaCat.DisplayName != null)
        {
            CCServerProxies.Content.Value[] displayNames = new CCServerProxies.Content.Value[schemaCat.DisplayName.Length];
            for (int index = 0; index < schemaCat.DisplayName.Length; index++)
            {
                Connectivity.Content.SchemaObjects.Categories.LocalString localName = schemaCat.DisplayName[index];
                CCServerProxies.Content.Value displayName = new CCServerProxies.Content.Value();
                displayName.lang = localName.lang;
                displayName.Value1 = localName.Value;
                displayNames[index] = displayName;
            }
            category.DisplayName = displayNames;
        }
        category.IsDomain = schemaCat.IsDomain;
        System.Collections.Generic.List<CCServerProxies.Content.CategoryAttribute> attributes = new System.Collections.Generic.List<CCServerProxies.Content.CategoryAttribute>();
        // The flag is written only when its Specified companion is true, as the text "true" or
        // "false". An unset flag adds no attribute at all.
        if (schemaCat.SpecialAuthoringSpecified)
        {
            CCServerProxies.Content.CategoryAttribute specialAuthoring = new CCServerProxies.Content.CategoryAttribute();
            specialAuthoring.Name = "_SpectialAuthoring";
            specialAuthoring.Value = schemaCat.SpecialAuthoring ? "true" : "false";
            attributes.Add(specialAuthoring);
        }
        // Declared attributes follow the flag and come before the wildcard XML attributes, so the
        // final array keeps that order. Duplicate names are kept, not merged.
        if (schemaCat.Attributes != null)
        {
            foreach (Connectivity.Content.SchemaObjects.Categories.AttributeType schemaAttribute in schemaCat.Attributes)
            {
                CCServerProxies.Content.CategoryAttribute attribute = new CCServerProxies.Content.CategoryAttribute();
                attribute.Name = schemaAttribute.Name;
                attribute.Value = schemaAttribute.Value;
                attributes.Add(attribute);
            }
        }
        if (schemaCat.AnyAttr != null)
        {
            foreach (System.Xml.XmlAttribute xmlAttribute in schemaCat.AnyAttr)
            {
                CCServerProxies.Content.CategoryAttribute attribute = new CCServerProxies.Content.CategoryAttribute();
                attribute.Name = xmlAttribute.Name;
                attribute.Value = xmlAttribute.Value;
                attributes.Add(attribute);
            }
        }
        // With nothing gathered, Attributes is left unassigned rather than set to an empty array.
        // Each entry is copied into a new object instead of reusing the list items.
        if (attributes.Count > 0)
        {
            CCServerProxies.Content.CategoryAttribute[] categoryAttributes = new CCServerProxies.Content.CategoryAttribute[attributes.Count];
            int index = 0;
            foreach (CCServerProxies.Content.CategoryAttribute source in attributes)
            {
                CCServerProxies.Content.CategoryAttribute attribute = new CCServerProxies.Content.CategoryAttribute();
                attribute.Name = source.Name;
                attribute.Value = source.Value;
                categoryAttributes[index] = attribute;
                index = index + 1;
            }
            category.Attributes = categoryAttributes;
        }
        // Parameters are mapped one to one by index through uv, so the result has the same length
        // as the source array.
        if (schemaCat.CategoryParameter != null)
        {
            CCServerProxies.Content.CategoryParameter[] parameters = new CCServerProxies.Content.CategoryParameter[schemaCat.CategoryParameter.Length];
            for (int index = 0; index < schemaCat.CategoryParameter.Length; index++)
            {
                parameters[index] = uv(schemaCat.CategoryParameter[index]);
            }
            category.CategoryParameter = parameters;
        }
        // An empty child array is treated like a missing one and leaves Subcategories unassigned.
        if (schemaCat.Category != null && schemaCat.Category.Length > 0)
        {
            CCServerProxies.Content.Category[] subcategories = new CCServerProxies.Content.Category[schemaCat.Category.Length];
            for (int index = 0; index < schemaCat.Category.Length; index++)
            {
                subcategories[index] = ToProxyCategory(schemaCat.Category[index]);
            }
            category.Subcategories = subcategories;
        }
        return category;
    }
    /// <summary>
    /// Builds a proxy Category from category XML text. It takes the first Category element in the
    /// document, maps its known attributes, and collects Mnemonic and SpecialAuthoring into a
    /// name/value attribute array. It then reads an icon from a file or a resource id and parses
    /// the nested CategoryParameter elements. Returns null when there is no Category element;
    /// malformed XML makes LoadXml throw out of this method.
    /// </summary>
    internal unsafe static CCServerProxies.Content.Category ParseCategoryXml(char *szCatXml)
    {
        CCServerProxies.Content.Category category = new CCServerProxies.Content.Category();
        // Revision starts as Guid.Empty and changes only if a RevisionId attribute parses
        // successfully.
        category.Revision = System.Guid.Empty;
        System.Xml.XmlDocument document = new System.Xml.XmlDocument();
        // With no resolver, external entities and DTDs referenced by the text are not fetched
        // while the XML is loaded.
        document.XmlResolver = null;
        // new string(char*) copies up to the first null character, so the pointer must be
        // null-terminated.
        document.LoadXml(new string(szCatXml));
        // "//Category" matches at any depth, and SelectSingleNode returns the first match in
        // document order. For nested categories this is the outermost one.
        System.Xml.XmlNode categoryNode = document.SelectSingleNode("//Category");
        if (categoryNode == null)
        {
            return null;
        }
        System.Collections.Specialized.StringDictionary attributes = new System.Collections.Specialized.StringDictionary();
        // Every attribute is tested against each known name in turn. Unknown attributes are
        // ignored.
        foreach (System.Xml.XmlAttribute attribute in categoryNode.Attributes)
        {
            string name = attribute.Name;
            if (name == "Domain")
            {
                category.DomainName = attribute.Value;
            }
            if (name == "DisplayName")
            {
                category.DisplayName1 = attribute.Value;
                // DisplayName1 keeps the raw text, and DisplayName gets the result of ut for the
                // same text.
                category.DisplayName = ut(attribute.Value);
            }
            // An empty or unparsable value gets a new random Guid, so parsing the same XML twice
            // yields different names. When the attribute is absent, InternalName is not assigned
            // here at all.
            if (name == "InternalName")
            {
                System.Guid internalName;
                if (!string.IsNullOrEmpty(attribute.Value) && System.Guid.TryParse(attribute.Value, out internalName))
                {
                    category.InternalName = internalName;
                }
                else
                {
                    category.InternalName = System.Guid.NewGuid();
                }
            }
            // An unparsable RevisionId is ignored silently and leaves Revision at Guid.Empty.
            if (name == "RevisionId" && !string.IsNullOrEmpty(attribute.Value))
            {
                System.Guid revision;
                if (System.Guid.TryParse(attribute.Value, out revision))
                {
                    category.Revision = revision;
                }
            }
            // StringDictionary stores keys in lower case, so the entries come out as "refname" and
            // "_specialauthoring". An element cannot repeat an attribute name, so Add never sees a
            // duplicate key here.
            if (name == "Mnemonic")
            {
                attributes.Add("refname", attribute.Value);
            }
            if (name == "SpecialAuthoring")
            {
                attributes.Add("_specialAuthoring", attribute.Value);
            }
        }
        // The array is sized from the dictionary, so it is empty rather than null when neither
        // attribute exists. Its order follows the dictionary's enumeration, not the attribute
        // order in the XML.
        CCServerProxies.Content.CategoryAttribute[] categoryAttributes = new CCServerProxies.Content.CategoryAttribute[attributes.Count];
        int index = 0;
        foreach (System.Collections.DictionaryEntry entry in attributes)
        {
            CCServerProxies.Content.CategoryAttribute categoryAttribute = new CCServerProxies.Content.CategoryAttribute();
            categoryAttribute.Name = (string)entry.Key;
            categoryAttribute.Value = (string)entry.Value;
            categoryAttributes[index] = categoryAttribute;
            index = index + 1;
        }
        category.Attributes = categoryAttributes;
        // When both exist, Icon/File takes precedence over Icon/Resource.
        System.Xml.XmlNode iconNode = categoryNode.SelectSingleNode("Icon/File");
        if (iconNode != null)
        {
            // The icon file is loaded from disk, written again to a memory stream and stored as
            // Base64 text. A missing FullFileName attribute or an unreadable file throws out of
            // this method.
            System.Drawing.Icon icon = new System.Drawing.Icon(iconNode.Attributes["FullFileName"].Value.ToString());
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                icon.Save(stream);
                byte[] iconBytes = stream.ToArray();
                category.Icon = iconBytes == null ? null : System.Convert.ToBase64String(iconBytes);
            }
        }
        else
        {
            iconNode = categoryNode.SelectSingleNode("Icon/Resource");
            if (iconNode != null)
            {
                // For a resource, Icon receives the Id attribute's text itself, not image data.
                category.Icon = iconNode.Attributes["Id"].Value.ToString();
            }
        }
        // Top-level parameters have no parent parameter, hence the null argument.
        category.CategoryParameter = ParseCategoryParameters(categoryNode, null);
        return category;
    }
    /// <summary>
    /// Parses the CategoryParameter elements directly under a node and returns one proxy parameter
    /// per element in document order. The relative path selects children only, not deeper
    /// descendants. Returns null rather than an empty array when there are none. The parent
    /// argument is passed unchanged to each element's parse.
    /// </summary>
    internal static CCServerProxies.Content.CategoryParameter[] ParseCategoryParameters(System.Xml.XmlNode catParamNode, CCServerProxies.Content.CategoryParameter parentParameter)
    {
        System.Xml.XmlNodeList parameterNodes = catParamNode.SelectNodes("CategoryParameter");
        if (parameterNodes.Count == 0)
        {
            return null;
        }
        CCServerProxies.Content.CategoryParameter[] parameters = new CCServerProxies.Content.CategoryParameter[parameterNodes.Count];
        int index = 0;
        foreach (System.Xml.XmlNode parameterNode in parameterNodes)
        {
            parameters[index] = ParseCategoryParameter(parameterNode, parentParameter);
            index = index + 1;
        }
        return parameters;
    }
    /// <summary>
    /// Maps one CategoryParameter element onto a proxy parameter. Some attributes set properties
    /// directly, while Mnemonic, AppliesToMember, EncodeValues and UnitType are gathered into a
    /// name/value attribute array. Nested CategoryParameter children are parsed by recursing
    /// through ParseCategoryParameters with this parameter as the parent.
    /// </summary>
    internal static CCServerProxies.Content.CategoryParameter ParseCategoryParameter(System.Xml.XmlNode paramNode, CCServerProxies.Content.CategoryParameter parentParameter)
    {
        CCServerProxies.Content.CategoryParameter parameter = new CCServerProxies.Content.CategoryParameter();
        System.Collections.Specialized.StringDictionary attributes = new System.Collections.Specialized.StringDictionary();
        foreach (System.Xml.XmlAttribute attribute in paramNode.Attributes)
        {
            if (attribute.Name == "InternalName")
            {
                // InternalName and UsesDefinition go through the Guid constructor, which throws
                // FormatException on malformed text and aborts the whole category parse.
                parameter.InternalName = new System.Guid(attribute.Value);
            }
            if (attribute.Name == "DisplayName")
            {
                parameter.DisplayName1 = attribute.Value;
                parameter.DisplayName = ut(attribute.Value);
            }
            // The ValueType attribute goes to the UnitType property, while the UnitType attribute
            // is stored separately under the "_Units" key further down.
            if (attribute.Name == "ValueType")
            {
                parameter.UnitType = attribute.Value;
            }
            if (attribute.Name == "UsesDefinition")
            {
                parameter.BaseParamName = new System.Guid(attribute.Value);
            }
            if (attribute.Name == "Mnemonic")
            {
                attributes.Add("RefName", attribute.Value);
            }
            if (attribute.Name == "AppliesToMember")
            {
                attributes.Add("AppliesToMember", attribute.Value);
            }
            if (attribute.Name == "EncodeValues")
            {
                attributes.Add("EncodeValues", attribute.Value);
            }
            // These boolean flags compare after ToLower, so "True" and "TRUE" both set true, and
            // any other text sets false.
            if (attribute.Name == "ValueLocalized")
            {
                parameter.isLocalizable = attribute.Value.ToLower() == "true";
            }
            if (attribute.Name == "Optional")
            {
                parameter.isOptional = attribute.Value.ToLower() == "true";
            }
            if (attribute.Name == "DefinitionOnly")
            {
                parameter.isDefOnly = attribute.Value.ToLower() == "true";
            }
            // This mapping is inverted: NoIndex becomes true only when IndexSearch is "false" in
            // any case. Any other text, for example "yes", sets NoIndex to false.
            if (attribute.Name == "IndexSearch")
            {
                parameter.NoIndex = attribute.Value.ToLower() == "false";
            }
            if (attribute.Name == "UnitType")
            {
                attributes.Add("_Units", attribute.Value);
            }
        }
        int index = 0;
        // StringDictionary lowers its keys, so the names stored are "refname", "appliestomember",
        // "encodevalues" and "_units". Their order follows the dictionary, not the XML.
        CCServerProxies.Content.CategoryAttribute[] categoryAttributes = new CCServerProxies.Content.CategoryAttribute[attributes.Count];
        foreach (System.Collections.DictionaryEntry entry in attributes)
        {
            CCServerProxies.Content.CategoryAttribute categoryAttribute = new CCServerProxies.Content.CategoryAttribute();
            categoryAttribute.Name = (string)entry.Key;
            categoryAttribute.Value = (string)entry.Value;
            categoryAttributes[index] = categoryAttribute;
            index = index + 1;
        }
        parameter.Attributes = categoryAttributes;
        // HasChildNodes is also true for text or comment children. In that case the nested call
        // finds no CategoryParameter elements and returns null, so CategoryParameter1 ends up
        // null.
        if (paramNode.HasChildNodes)
        {
            parameter.CategoryParameter1 = ParseCategoryParameters(paramNode, parameter);
        }
        return parameter;
    }
    /// <summary>
    /// This and the next five destroy and release helpers have empty bodies. Calling them leaves
    /// the pointed-to storage untouched.
    /// </summary>
    internal unsafe static void DestroyStringBase(std.aj *value)
    {
    }
    internal unsafe static void DestroyStringAllocator(std.al *value)
    {
    }
    internal unsafe static void DestroyStringBuffer(std.am._Bxty *value)
    {
    }
    internal unsafe static void ReleaseStringBuffer(std.am._Bxty *value)
    {
    }
    internal unsafe static void DestroyStringValue(std.am *value)
    {
    }
    internal unsafe static void DestroyWideStringBuffer(std.ak._Bxty *value)
    {
    }
    internal unsafe static void *AllocateBytes(ulong _Bytes)
    {
        if (_Bytes == 0uL)
        {
            return (void *)null;
        }
        if (_Bytes >= 4096uL)
        {
            return vr(_Bytes);
        }
        return @new(_Bytes);
    }
    /// <summary>
    /// Placement-delete counterpart with an empty body. It frees nothing.
    /// </summary>
    internal unsafe static void delete(void *A_0, void *A_1, d.__clr_placement_new_t A_2)
    {
    }
    /// <summary>
    /// This helper and the other one-line destroy and initialize wrappers below only reinterpret
    /// the container as another layout type and pass it to a helper. All of the real work happens
    /// in that callee.
    /// </summary>
    internal unsafe static void DestroyCategoryList(std.bm *list)
    {
        wt((std.br *)list);
    }
    internal unsafe static void DestroyCategoryMap(std.bn *map)
    {
        wq((std.ci *)map);
    }
    /// <summary>
    /// Depth-first search of catTree for the category whose InternalName equals catId. The match
    /// goes into resCat and its direct parent into parentCat, with parentCat null when catTree
    /// itself matches. Nothing is written when nothing matches, so callers see the values they
    /// passed in. A match found inside a child's subtree does not end the loop over later siblings,
    /// so with duplicate ids a later match replaces an earlier one.
    /// </summary>
    internal unsafe static void FindCategory(CCatWedge *wedge, CCServerProxies.Content.Category catTree, System.Guid catId, ref CCServerProxies.Content.Category resCat, ref CCServerProxies.Content.Category parentCat)
    {
        CCServerProxies.Content.Category[] subcategories = catTree.Subcategories;
        if (subcategories != null)
        {
            for (int index = 0; index < subcategories.Length; index++)
            {
                CCServerProxies.Content.Category subcategory = subcategories[index];
                if (subcategory.InternalName == catId)
                {
                    resCat = subcategory;
                    parentCat = catTree;
                    return;
                }
                // Each child is compared before its own subtree is searched, which makes the order
                // preorder. The recursive call's end-of-method root test cannot match here,
                // because that child was already compared above.
                FindCategory(wedge, subcategory, catId, ref resCat, ref parentCat);
            }
        }
        // This is checked after the children. A root match therefore overrides anything found
        // deeper down, unless a direct child matched and returned first.
        if (catTree.InternalName == catId)
        {
            resCat = catTree;
            parentCat = null;
        }
    }
    /// <summary>
    /// Passes the node pointer straight to DestructString, which means the string must be stored at
    /// offset 0 of the node.
    /// </summary>
    internal unsafe static void DestroyStringNode(std.bp *node)
    {
        DestructString((ATL.af *)node);
    }
    /// <summary>
    /// Reads the owned CCatWedge pointer from the slot's first 8 bytes. Only a non-null pointer
    /// goes on to DeleteCategoryWedge.
    /// </summary>
    internal unsafe static void ReleaseCategoryWedge(std.bw *pointer)
    {
        ulong wedge = (ulong)(*(long *)pointer);
        if (wedge != 0uL)
        {
            DeleteCategoryWedge((std.cz *)pointer, (CCatWedge *)wedge);
        }
    }
    /// <summary>
    /// The node address sits in the first 8 bytes of *node, and the value begins 32 bytes past it.
    /// For example, a node at address N gives a value pointer of N + 32.
    /// </summary>
    internal unsafe static std.bp *GetCategoryNodeValue(std.cf *node)
    {
        return (std.bp *)(*(long *)node + 32L);
    }
    /// <summary>
    /// The slot holds a GCHandle stored as an integer by AllocateCategoriesRoot. Converting it back
    /// gives the handle, whose Target is the managed category array, or null until
    /// SetCategoriesRoot stores one.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static CCServerProxies.Content.Category[] GetCategoriesRoot(cg *root)
    {
        nint pointer = new System.IntPtr(*(long *)root);
        // Converting a zero IntPtr to GCHandle throws InvalidOperationException, so calling this
        // after FreeCategoriesRoot has zeroed the slot fails here.
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (CCServerProxies.Content.Category[])handle.Target;
    }
    /// <summary>
    /// Stores the category array as the handle's target and returns root so calls can be chained.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static cg *SetCategoriesRoot(cg *root, CCServerProxies.Content.Category[] categories)
    {
        nint pointer = new System.IntPtr(*(long *)root);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        // Setting Target on this local copy updates the shared handle, because the copy refers to
        // the same handle-table entry. The handle is a normal one, not pinned, so the array stays
        // alive but can still move.
        handle.Target = categories;
        return root;
    }
    /// <summary>
    /// Frees the handle and zeroes the slot. After this, a Get, Set or second Free fails in the
    /// IntPtr-to-GCHandle conversion instead of reaching a freed handle.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static void FreeCategoriesRoot(cg *root)
    {
        nint pointer = new System.IntPtr(*(long *)root);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Free();
        *(long *)root = 0L;
    }
    /// <summary>
    /// Starts the lifecycle by allocating a normal GCHandle with no target and writing its integer
    /// value into root's first 8 bytes, so Get returns null until Set is called. Each allocation
    /// needs exactly one FreeCategoriesRoot, or the handle and the array it references stay alive.
    /// </summary>
    [DebuggerStepThrough, SecuritySafeCritical]
    internal unsafe static cg *AllocateCategoriesRoot(cg *root)
    {
        nint pointer = (nint)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(long *)root = (long)pointer;
        return root;
    }
    internal unsafe static void DestroyBrowseIdVector(std.bs *vector)
    {
        xg(vector);
    }
    internal unsafe static void DestroyResultVector(std.ch *vector)
    {
        xh(vector);
    }
    internal unsafe static void DestroyPathVector(std.cj *vector)
    {
        xi(vector);
    }
    internal unsafe static void DestroyStringVector(std.bt *vector)
    {
        xj(vector);
    }
    /// <summary>
    /// Stores only the node pointer in the iterator's first 8 bytes. The list argument is not
    /// stored.
    /// </summary>
    internal unsafe static std.bk *ConstructListIterator(std.bk *iterator, std.cp *_Pnode, std.cq *_Plist)
    {
        *(long *)iterator = (long)_Pnode;
        return iterator;
    }
    /// <summary>
    /// Calls xk on the wedge and then frees its memory with the pointer-only delete. A null pointer
    /// does nothing.
    /// </summary>
    internal unsafe static void DeleteCategoryWedge(std.cz *deleter, CCatWedge *_Ptr)
    {
        if (_Ptr != (CCatWedge *)null)
        {
            // xk runs before delete, so the object is still allocated while xk works on it.
            xk(_Ptr);
            delete((void *)_Ptr);
        }
    }
    /// <summary>
    /// Like ConstructListIterator, this writes only the element pointer into the iterator. The
    /// vector argument is not stored.
    /// </summary>
    internal unsafe static std.da *ConstructReturnValueIterator(std.da *iterator, JALRANIX_CMAPI.ReturnValue *_Parg, std._Container_base0 *_Pvector)
    {
        *(long *)iterator = (long)_Parg;
        return iterator;
    }
    /// <summary>
    /// Hands the node to vp together with its fixed size of 48 bytes. The other Free*Node helpers
    /// follow the same pattern with their own sizes.
    /// </summary>
    internal unsafe static void FreeMapNode(std.cw *_Al, std.dg *_Ptr)
    {
        vp((void *)_Ptr, 48uL);
    }
    /// <summary>
    /// List nodes of this layout take 40 bytes.
    /// </summary>
    internal unsafe static void FreeListNode(std.cy *_Al, std.cl *_Ptr)
    {
        vp((void *)_Ptr, 40uL);
    }
    /// <summary>
    /// Small list nodes take 24 bytes.
    /// </summary>
    internal unsafe static void FreeSmallListNode(std.cx *_Al, std.cp *_Ptr)
    {
        vp((void *)_Ptr, 24uL);
    }
    /// <summary>
    /// Writes the node returned by yu into the list's first 8 bytes.
    /// </summary>
    internal unsafe static void InitializeCategoryList(std.bu *list)
    {
        *(long *)list = (long)yu((std.cu *)list);
    }
    internal unsafe static void DestroyTree(std.dn *tree)
    {
        yx((std.dl *)tree);
    }
    /// <summary>
    /// Allocates room for count browse ids of 24 bytes each, reading the count through the pointer.
    /// A count of 0 returns null through AllocateBytes.
    /// </summary>
    internal unsafe static JALRANIX_CMAPI.CBrowseId *AllocateBrowseIds(std.dj *_Al, ulong *_Count)
    {
        ulong count = (ulong)(*(long *)_Count);
        // 768614336404564650 is the largest count whose product with 24 fits in a ulong
        // (768614336404564650 * 24 = 18446744073709551600). Larger counts reach un before the
        // multiplication could wrap.
        if (count > 768614336404564650uL)
        {
            un();
        }
        return (JALRANIX_CMAPI.CBrowseId *)AllocateBytes(count * 24uL);
    }
    /// <summary>
    /// Allocates room for count string objects of 8 bytes each.
    /// </summary>
    internal unsafe static ATL.af *AllocateStrings(std.dk *_Al, ulong *_Count)
    {
        ulong count = (ulong)(*(long *)_Count);
        // 2305843009213693951 * 8 = 18446744073709551608, still within ulong. One more element
        // would overflow, so larger counts go to un first.
        if (count > 2305843009213693951uL)
        {
            un();
        }
        return (ATL.af *)AllocateBytes(count * 8uL);
    }
    /// <summary>
    /// Copies one node pointer slot into another. The assign, move and copy variants below all do
    /// this same 8-byte copy and leave the source unchanged.
    /// </summary>
    internal unsafe static void AssignTreeNode(std.cn **_Obj, std.cn **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    internal unsafe static void AssignListNode(std.cp **_Obj, std.cp **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    internal unsafe static void MoveListNode(std.cp **_Obj, std.cp **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    internal unsafe static void CopyListNode(std.cp **_Obj, std.cp **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    /// <summary>
    /// Fixed limit of ulong.MaxValue / 48, rounded down: 384307168202282325 * 48 =
    /// 18446744073709551600.
    /// </summary>
    internal unsafe static ulong MaxCategoryListSize(std.bu *list)
    {
        return 384307168202282325uL;
    }
    /// <summary>
    /// Matches the bound checked in AllocateBrowseIds, so a count at this limit times 24 bytes
    /// still fits in a ulong.
    /// </summary>
    internal unsafe static ulong MaxBrowseIdCount(std.bs *vector)
    {
        return 768614336404564650uL;
    }
    /// <summary>
    /// Matches the bound checked in AllocateStrings for 8-byte elements.
    /// </summary>
    internal unsafe static ulong MaxStringCount(std.bt *vector)
    {
        return 2305843009213693951uL;
    }
    internal unsafe static void AssignMapNode(std.cl **_Obj, std.cl **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    internal unsafe static void AssignSetNode(std.dg **_Obj, std.dg **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    internal unsafe static void MoveTreeNode(std.cn **_Obj, std.cn **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    /// <summary>
    /// Forwards directly to SendMessageW and returns its result unchanged.
    /// </summary>
    internal unsafe static long SendMessage(HWND__ *hWnd, uint Msg, ulong wParam, long lParam)
    {
        return SendMessageW(hWnd, Msg, wParam, lParam);
    }
    internal unsafe static void DestroyHashTable(std.ea *table)
    {
        aam((std.eg *)table);
    }
    /// <summary>
    /// Copies the list's first 8 bytes into the iterator and returns the iterator.
    /// </summary>
    internal unsafe static std.eh *GetFirstHashNode(std.eg *list, std.eh *iterator)
    {
        *(long *)iterator = *(long *)list;
        return iterator;
    }
    internal unsafe static std.dy *ConstructBrowseIdIterator(std.dy *iterator, JALRANIX_CMAPI.CBrowseId *_Parg, std._Container_base0 *_Pvector)
    {
        *(long *)iterator = (long)_Parg;
        return iterator;
    }
    /// <summary>
    /// Hash nodes take 64 bytes.
    /// </summary>
    internal unsafe static void FreeHashNode(std.el *_Al, std.ej *_Ptr)
    {
        vp((void *)_Ptr, 64uL);
    }
    /// <summary>
    /// Writes the node returned by abp into the list's first 8 bytes.
    /// </summary>
    internal unsafe static void InitializeHashList(std.eg *list)
    {
        *(long *)list = (long)abp((std.el *)list);
    }
    /// <summary>
    /// Same bound as the browse id vector, the largest count of 24-byte elements that fits in a
    /// ulong.
    /// </summary>
    internal unsafe static ulong MaxPathSize(std.cj *vector)
    {
        return 768614336404564650uL;
    }
    internal unsafe static void DestroyHashVector(std.er *vector)
    {
        abw((std.eq *)vector);
    }
    internal unsafe static void AssignHashNode(std.ej **_Obj, std.ej **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    internal unsafe static void MoveHashNode(std.ej **_Obj, std.ej **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    /// <summary>
    /// 288230376151711743 * 64 = 18446744073709551552, the largest count of 64-byte elements that
    /// fits in a ulong.
    /// </summary>
    internal unsafe static ulong MaxHashSize(std.eg *list)
    {
        return 288230376151711743uL;
    }
    /// <summary>
    /// Frees the BSTR held in the wrapper's first 8 bytes. The slot is not cleared, so the wrapper
    /// must not be freed or read again afterwards.
    /// </summary>
    internal unsafe static void FreeBstr(ATL.CComBSTR *bstr)
    {
        SysFreeString((char *)(*(long *)bstr));
    }
    /// <summary>
    /// Another placement-delete counterpart with an empty body. It frees nothing.
    /// </summary>
    internal unsafe static void delete(void *A_0, void *A_1, c.__clr_placement_new_t A_2)
    {
    }
    /// <summary>
    /// Clears the variant and ignores the HRESULT. ClearVariantChecked is the version that raises
    /// on failure.
    /// </summary>
    internal unsafe static void ClearVariant(ATL.CComVariant *variant)
    {
        VariantClear((tagVARIANT *)variant);
    }
    internal unsafe static void ClearVariantChecked(ATL.CComVariant *variant)
    {
        int hr = VariantClear((tagVARIANT *)variant);
        // A negative HRESULT signals failure, and ThrowHResult turns it into an exception.
        if (hr < 0)
        {
            ThrowHResult(hr);
        }
    }
    /// <summary>
    /// Fetches all data aspects of one family object from the content service and turns them into a
    /// Package. Any exception from the call or the conversion becomes null, so callers cannot tell
    /// a missing family from a failed call. Unlike the overload taking a SignInUtil, this one uses
    /// the SecurityContext property rather than the anonymous context.
    /// </summary>
    internal static Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package LoadFamilyPackage(string libraryName, System.Guid familyGuid)
    {
        // The SignInUtil is constructed outside the try block, so a failure here propagates to the
        // caller instead of becoming null.
        Connectivity.Library.Common.ContentCenter.Objects.SignInUtil signIn = new Connectivity.Library.Common.ContentCenter.Objects.SignInUtil();
        try
        {
            string objectType = "Family";
            string schemaNamespace = "http://www.autodesk.com/msd/plm/schema/library";
            return Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageMarshaler.FromProxyObject(CCServerProxies.Content.ContentServiceMethods.GetAllObjectData(signIn.SecurityContext, libraryName, familyGuid, schemaNamespace, objectType, (string[][])null));
        }
        catch (System.Exception)
        {
            return null;
        }
    }
    /// <summary>
    /// Reads a revision from the package's ClientRevision packet, preferring SourceFamilyRevision
    /// and falling back to ClientFamilyRevision when the first is missing or empty. Returns null
    /// when there is no package, packet, XML or root element. GetAttribute returns an empty string
    /// for an absent attribute, so the result is empty when neither attribute is present.
    /// </summary>
    internal unsafe static string GetFamilyRevision(CFamWedge *wedge, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package)
    {
        if (package == null)
        {
            return null;
        }
        // Only the first object and its first object type are consulted. An empty Objects or
        // ObjectTypes array makes the indexer throw.
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket packet = package.Objects[0].ObjectTypes[0].GetPacket("ClientRevision", "http://www.autodesk.com/msd/plm/schema/library", null);
        if (packet == null)
        {
            return null;
        }
        string revision = null;
        System.Xml.XmlDocument document = packet.Data.GetDataXML();
        if (document != null)
        {
            System.Xml.XmlElement element = document.DocumentElement;
            if (element != null)
            {
                revision = element.GetAttribute("SourceFamilyRevision");
                if (string.IsNullOrEmpty(revision))
                {
                    revision = element.GetAttribute("ClientFamilyRevision");
                }
            }
        }
        return revision;
    }
    /// <summary>
    /// Replaces the ClientRevision packet of the first object type with a new one that carries both
    /// revisions. All three inputs must be non-null; otherwise nothing changes and the method
    /// returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool SetFamilyRevision(CFamWedge *wedge, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package, string familyRevision, string sourceFamilyRevision)
    {
        if (package != null && familyRevision != null && sourceFamilyRevision != null)
        {
            Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = package.Objects[0].ObjectTypes[0];
            if (objectType.GetPacket("ClientRevision", "http://www.autodesk.com/msd/plm/schema/library", null) != null)
            {
                // The old packet is removed before AddPacket, so at most one ClientRevision packet
                // remains. If AddPacket then returns null, the old packet is already gone and the
                // result is false.
                objectType.RemoveAspect("ClientRevision", "http://www.autodesk.com/msd/plm/schema/library", null);
            }
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            System.Xml.XmlElement element = document.CreateElement("ClientRevision");
            document.AppendChild(element);
            element.SetAttribute("ClientFamilyRevision", familyRevision);
            element.SetAttribute("SourceFamilyRevision", sourceFamilyRevision);
            Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket packet = objectType.AddPacket("ClientRevision", "http://www.autodesk.com/msd/plm/schema/library");
            if (packet == null)
            {
                return false;
            }
            packet.Data.SetDataXML(document);
            return true;
        }
        return false;
    }
    /// <summary>
    /// The result of DeleteFileW is discarded, so a missing or locked file goes unreported.
    /// </summary>
    internal unsafe static void DeleteLocalFile(char *strFileNmae)
    {
        DeleteFileW(strFileNmae);
    }
    internal unsafe static void DestroyLibraryVector(std.eu *vector)
    {
        adm(vector);
    }
    internal unsafe static void DestroyDescriptionVector(std.ew *vector)
    {
        adq(vector);
    }
    /// <summary>
    /// Reads the owned vector pointer from the slot and passes it to adq only when it is non-null.
    /// </summary>
    internal unsafe static void ReleaseDescriptionVector(std.ez *pointer)
    {
        ulong vector = (ulong)(*(long *)pointer);
        if (vector != 0uL)
        {
            adq((std.ew *)vector);
        }
    }
    /// <summary>
    /// Same 8-byte element bound that AllocateLibraryDescriptions enforces.
    /// </summary>
    internal unsafe static ulong MaxLibraryDescriptionCount(std.ew *vector)
    {
        return 2305843009213693951uL;
    }
    /// <summary>
    /// Allocates an array of count description pointers, 8 bytes each, reading the count through
    /// the pointer. Counts above 2305843009213693951 go to un first, because their product with 8
    /// would overflow a ulong.
    /// </summary>
    internal unsafe static C4.CLibraryDescription **AllocateLibraryDescriptions(std.ey *_Al, ulong *_Count)
    {
        ulong count = (ulong)(*(long *)_Count);
        if (count > 2305843009213693951uL)
        {
            un();
        }
        return (C4.CLibraryDescription **)AllocateBytes(count * 8uL);
    }
    internal unsafe static _bstr_t *ConstructBstr(_bstr_t *bstr, char *text)
    {
        _bstr_t.Data_t *data;
        _bstr_t.Data_t *buffer = (_bstr_t.Data_t *)@new(24uL);
        bool constructed = false;
        // The flag is set only after aee returns, so the finally block frees the block only when
        // aee throws, and a successful block is kept.
        try
        {
            if (buffer != (_bstr_t.Data_t *)null)
            {
                data = aee(buffer, text);
            }
            else
            {
                data = (_bstr_t.Data_t *)null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void *)buffer);
            }
        }
        *(long *)bstr = (long)data;
        // Also covers @new returning null, since data is then set to null without calling aee.
        if (data == (_bstr_t.Data_t *)null)
        {
            _com_issue_error(-2147024882);
        }
        return bstr;
    }
    /// <summary>
    /// Releases the data block through aef and zeroes the slot. A second call sees 0 and does
    /// nothing.
    /// </summary>
    internal unsafe static void ReleaseBstr(_bstr_t *bstr)
    {
        ulong data = (ulong)(*(long *)bstr);
        if (data != 0uL)
        {
            aef((_bstr_t.Data_t *)data);
            *(long *)bstr = 0L;
        }
    }
    /// <summary>
    /// Replaces the text of an existing _bstr_t. Any current data is released first and the slot
    /// zeroed, so if building the new block throws, the wrapper is left empty rather than pointing
    /// at released data.
    /// </summary>
    internal unsafe static void AssignBstr(_bstr_t *bstr, char *text)
    {
        _bstr_t.Data_t *data;
        ulong oldData = (ulong)(*(long *)bstr);
        if (oldData != 0uL)
        {
            aef((_bstr_t.Data_t *)oldData);
            *(long *)bstr = 0L;
        }
        _bstr_t.Data_t *buffer = (_bstr_t.Data_t *)@new(24uL);
        bool constructed = false;
        try
        {
            if (buffer != (_bstr_t.Data_t *)null)
            {
                // Unlike ConstructBstr, this passes an extra false argument to aee.
                data = aee(buffer, text, false);
            }
            else
            {
                data = (_bstr_t.Data_t *)null;
            }
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete((void *)buffer);
            }
        }
        *(long *)bstr = (long)data;
        // As in ConstructBstr, the null data is stored before the error is raised, so the wrapper
        // stays empty.
        if (data == (_bstr_t.Data_t *)null)
        {
            _com_issue_error(-2147024882);
        }
    }
    /// <summary>
    /// Returns Guid.Empty for a null pointer or for text the Guid constructor rejects. Callers
    /// therefore test the result against Empty instead of catching exceptions; "abc", for example,
    /// yields Guid.Empty.
    /// </summary>
    internal unsafe static System.Guid ParseGuid(char *value)
    {
        System.Guid result = System.Guid.Empty;
        if (value != (char *)null)
        {
            try
            {
                result = new System.Guid(new string(value));
            }
            catch (System.Exception)
            {
                result = System.Guid.Empty;
            }
        }
        return result;
    }
    /// <summary>
    /// Deletes one family object from the named library using the anonymous security context. Any
    /// failure, including malformed id text or a failure to get the context, is written to debug
    /// output and returned as false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool DeleteFamily(char *szLibraryAttachName, char *szFamilyId)
    {
        try
        {
            CCServerProxies.Security.SecurityContext context = new Connectivity.Library.Common.ContentCenter.Objects.SignInUtil().GetAnonymousSecurityContext();
            System.Guid familyId = new System.Guid(new string(szFamilyId));
            CCServerProxies.Content.ContentServiceMethods.DeleteObject(context, new string(szLibraryAttachName), familyId);
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            return false;
        }
        return true;
    }
    /// <summary>
    /// Looks up the numeric id of a library identified by GUID text and writes it to *libLongId,
    /// returning 0 on success. The failure code is returned for unparsable ids, a lookup that
    /// throws, or an empty result, and *libLongId is written only on success. When several
    /// libraries come back, only the first is used.
    /// </summary>
    internal unsafe static int GetLibraryLongId(char *libraryId, int *libLongId)
    {
        // The anonymous context is obtained outside any try block, so an exception here propagates
        // to the caller.
        CCServerProxies.Security.SecurityContext context = new Connectivity.Library.Common.ContentCenter.Objects.SignInUtil().GetAnonymousSecurityContext();
        System.Guid[] libraryIds = new System.Guid[1];
        libraryIds[0] = ParseGuid(libraryId);
        // ParseGuid maps both null and malformed text to Empty, so this one test rejects both.
        if (libraryIds[0].Equals(System.Guid.Empty))
        {
            return -2147467259;
        }
        CCServerProxies.KnowledgeLibrary.KnowledgeLibrary[] libraries = null;
        try
        {
            libraries = CCServerProxies.KnowledgeLibrary.KnowledgeLibraryServiceMethods.FindKnowledgeLibraries(context, libraryIds, CCServerProxies.KnowledgeLibrary.KnowledgeLibraryServiceMethods.CurrentPartitionId);
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            return -2147467259;
        }
        // The int cast takes the returned Id as is, without a range check.
        if (libraries != null && libraries.Length >= 1)
        {
            *libLongId = (int)libraries[0].Id;
            return 0;
        }
        return -2147467259;
    }
    internal unsafe static void DestroyParameterMap(std.fj *map)
    {
        ahf((std.fq *)map);
    }
    /// <summary>
    /// Fetches the family's Icon aspect with an empty index and passes the bytes and target path to
    /// ael, returning ael's result. Returns false for an empty library id or for any exception from
    /// GUID parsing or the service call.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool DownloadFamilyIcon(char *libraryId, char *familyGuidStr, char *path)
    {
        CCServerProxies.Security.SecurityContext context = new Connectivity.Library.Common.ContentCenter.Objects.SignInUtil().GetAnonymousSecurityContext();
        string libraryName = new string(libraryId);
        // new string(char*) on a null pointer gives an empty string, so a null library id is
        // caught by this test as well.
        if (string.IsNullOrEmpty(libraryName))
        {
            return false;
        }
        byte[] iconData = null;
        try
        {
            string index = string.Empty;
            string aspectName = "Icon";
            System.Guid familyGuid = new System.Guid(new string(familyGuidStr));
            CCServerProxies.Content.ContentServiceMethods.GetFamilyAspect(context, libraryName, familyGuid, aspectName, index, ref iconData);
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            return false;
        }
        return ael(iconData, path);
    }
    /// <summary>
    /// Writes every Template aspect of a family into a folder. The template indexes are fetched
    /// first, the folder is created if missing, and each template is downloaded and saved under the
    /// file name its aspect reports. A download failure for one template is logged and skipped. A
    /// failure to clear attributes or open an output file stops the method with false, and
    /// templates already written stay on disk.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool DownloadFamilyTemplates(char *libraryId, char *familyGuidStr, char *path)
    {
        CCServerProxies.Security.SecurityContext context = new Connectivity.Library.Common.ContentCenter.Objects.SignInUtil().GetAnonymousSecurityContext();
        string libraryName = new string(libraryId);
        if (string.IsNullOrEmpty(libraryName))
        {
            return false;
        }
        string[] indexes = null;
        try
        {
            string schemaNamespace = "http://www.autodesk.com/msd/plm/schema/library";
            System.Guid familyGuid = new System.Guid(new string(familyGuidStr));
            indexes = CCServerProxies.Content.ContentServiceMethods.GetObjectDataIndexes(context, libraryName, familyGuid, schemaNamespace, "Family", schemaNamespace, "Template");
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            return false;
        }
        // A null index list means nothing can be written, which is reported as false rather than
        // as an empty success.
        if (indexes == null)
        {
            return false;
        }
        // The path is checked only after the index lookup, so an empty path still costs one
        // service call.
        string folder = new string(path);
        if (string.IsNullOrEmpty(folder))
        {
            return false;
        }
        // CreateDirectory also creates any missing intermediate directories.
        if (!System.IO.Directory.Exists(folder))
        {
            try
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.ToString());
                return false;
            }
        }
        for (int index = 0; index < indexes.Length; index++)
        {
            byte[] templateData = null;
            CCServerProxies.Content.FamilyAspect aspect = null;
            try
            {
                System.Guid familyGuid = new System.Guid(new string(familyGuidStr));
                aspect = CCServerProxies.Content.ContentServiceMethods.GetFamilyAspect(context, libraryName, familyGuid, "Template", indexes[index], ref templateData);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.ToString());
                continue;
            }
            if (templateData != null && aspect != null)
            {
                // Path.Combine returns the second argument alone when it is rooted, and an index
                // such as "..\\x.dat" leads outside the folder. IsInsideFolder rejects both cases,
                // and the template is skipped.
                string fileName = System.IO.Path.Combine(folder, aspect.Index);
                if (!IsInsideFolder(folder, fileName))
                {
                    System.Diagnostics.Debug.WriteLine("Template index does not name a file inside the target folder: " + aspect.Index);
                    continue;
                }
                if (System.IO.File.Exists(fileName))
                {
                    try
                    {
                        // Setting Normal clears ReadOnly, so FileMode.Create below can overwrite
                        // an existing read-only file.
                        System.IO.File.SetAttributes(fileName, System.IO.FileAttributes.Normal);
                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine(ex.ToString());
                        return false;
                    }
                }
                System.IO.FileStream stream;
                System.IO.BinaryWriter writer;
                try
                {
                    // FileMode.Create truncates an existing file, so a shorter template leaves
                    // none of the older file's bytes behind.
                    stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create);
                    writer = new System.IO.BinaryWriter(stream);
                }
                catch (System.Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine(ex.ToString());
                    return false;
                }
                // Closing the writer flushes the written bytes, and the stream is then closed as
                // well.
                writer.Write(templateData);
                writer.Close();
                stream.Close();
            }
        }
        return true;
    }
    /// <summary>
    /// Deletes a category from a library domain. Unlike the family calls, this asks SignInUtil for
    /// GetSecurityContext instead of the anonymous context. The category id is passed on as text,
    /// not parsed into a Guid. Any exception is logged and returned as false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool DeleteCategory(char *szLibraryAttachName, char *szCategoryId, char *szDomainName)
    {
        try
        {
            string libraryName = new string(szLibraryAttachName);
            string domainName = new string(szDomainName);
            string categoryId = new string(szCategoryId);
            CCServerProxies.Content.ContentServiceMethods.DeleteCategory(new Connectivity.Library.Common.ContentCenter.Objects.SignInUtil().GetSecurityContext(), libraryName, domainName, categoryId);
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            return false;
        }
        return true;
    }
    /// <summary>
    /// True when no anonymous context exists or when its AccessOption has the enum's default value,
    /// 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasDefaultAccessOption()
    {
        CCServerProxies.Security.SecurityContext context = new Connectivity.Library.Common.ContentCenter.Objects.SignInUtil().GetAnonymousSecurityContext();
        // A missing context counts as the default option.
        if (context == null)
        {
            return true;
        }
        return context.AccessOption == default(CCServerProxies.Security.SecurityContext.AccessOptionEnum);
    }
    /// <summary>
    /// Creates a new SignInUtil on each call and returns its quiet anonymous-sign-in check.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsSignedInAnonymously()
    {
        return new Connectivity.Library.Common.ContentCenter.Objects.SignInUtil().IsSignedInAsAnonymous_Quiet();
    }
    /// <summary>
    /// Runs CopyFamToLibProc.ManageFamilies on a change-description XML, using the signed-in
    /// security context and the given window handle. Returns 0 when it reports success and 1 when
    /// it reports failure. If the call throws, or getting the context or the conversion throws, it
    /// returns the failure code also used by GetLibraryLongId.
    /// </summary>
    internal unsafe static int ManageFamilies(char *changeDescXML, HWND__ *handle)
    {
        Connectivity.Library.Common.ContentCenter.Objects.SignInUtil signIn = new Connectivity.Library.Common.ContentCenter.Objects.SignInUtil();
        bool succeeded = false;
        try
        {
            succeeded = new C4.CopyFamToLibProc(signIn.GetSecurityContext(), true, handle).ManageFamilies(new string(changeDescXML));
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            return -2147467259;
        }
        return succeeded ? 0 : 1;
    }
    /// <summary>
    /// Asks the content service to invalidate its cache for the anonymous context. Exceptions are
    /// not caught here.
    /// </summary>
    internal static void InvalidateServerCache()
    {
        CCServerProxies.Content.ContentServiceMethods.InvalidateCache(new Connectivity.Library.Common.ContentCenter.Objects.SignInUtil().GetAnonymousSecurityContext());
    }
    internal unsafe static void DestroyParameterValueList(fp *list)
    {
        ahs(list);
    }
    /// <summary>
    /// Stores the node returned by ahp in the iterator and returns the iterator so it can be used
    /// inline.
    /// </summary>
    internal unsafe static std.fk *FindParameter(std.fq *map, std.fk *iterator, ATL.af *_Keyval)
    {
        *(long *)iterator = (long)ahp(map, _Keyval);
        return iterator;
    }
    /// <summary>
    /// Same layout as the category nodes: the value starts 32 bytes past the node address stored in
    /// the first 8 bytes.
    /// </summary>
    internal unsafe static std.ds *GetParameterNodeValue(std.fm *node)
    {
        return (std.ds *)(*(long *)node + 32L);
    }
    /// <summary>
    /// Parameter map nodes take 48 bytes.
    /// </summary>
    internal unsafe static void FreeParameterNode(std.fy *_Al, std.fv *_Ptr)
    {
        vp((void *)_Ptr, 48uL);
    }
    /// <summary>
    /// Writes the node returned by aja into the map's first 8 bytes. InitializeCategoryMap below
    /// does the same with yt.
    /// </summary>
    internal unsafe static void InitializeParameterMap(std.fq *map)
    {
        *(long *)map = (long)aja((std.fy *)map);
    }
    internal unsafe static void InitializeCategoryMap(std.ci *map)
    {
        *(long *)map = (long)yt((std.cw *)map);
    }
    internal unsafe static void DestroyParameterValueVector(std.gj *vector)
    {
        ajc((std.gi *)vector);
    }
    internal unsafe static void DestroyParameterVector(std.gk *vector)
    {
        ajb((std.gh *)vector);
    }
    internal unsafe static void AssignParameterNode(std.ft **_Obj, std.ft **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    /// <summary>
    /// Allocates room for count parameter values of 48 bytes each.
    /// </summary>
    internal unsafe static C4.Marshal.CategoryParameterValue *AllocateParameterValues(std.gb *_Al, ulong *_Count)
    {
        ulong count = (ulong)(*(long *)_Count);
        // Same bound as MaxParameterMapSize: 384307168202282325 * 48 still fits in a ulong.
        if (count > 384307168202282325uL)
        {
            un();
        }
        return (C4.Marshal.CategoryParameterValue *)AllocateBytes(count * 48uL);
    }
    internal unsafe static void AssignValueNode(std.fv **_Obj, std.fv **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    /// <summary>
    /// Parameter list nodes take 64 bytes.
    /// </summary>
    internal unsafe static void FreeParameterListNode(std.ga *_Al, std.ft *_Ptr)
    {
        vp((void *)_Ptr, 64uL);
    }
    /// <summary>
    /// Largest count of 48-byte elements that fits in a ulong.
    /// </summary>
    internal unsafe static ulong MaxParameterMapSize(std.fq *map)
    {
        return 384307168202282325uL;
    }
    /// <summary>
    /// Largest count of 64-byte elements that fits in a ulong, the same value as MaxHashSize.
    /// </summary>
    internal unsafe static ulong MaxValueListSize(std.fn *list)
    {
        return 288230376151711743uL;
    }
    /// <summary>
    /// Matches the bound in AllocateParameterValues.
    /// </summary>
    internal unsafe static ulong MaxParameterValueCount(std.fi *vector)
    {
        return 384307168202282325uL;
    }
    internal unsafe static void MoveValueNode(std.fv **_Obj, std.fv **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    /// <summary>
    /// Creates an empty package holding one object with one object type named Family in the library
    /// schema namespace. CopyFamilyDefinition relies on this Objects[0].ObjectTypes[0] shape to
    /// find the type to fill.
    /// </summary>
    internal static Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package CreateFamilyPackage()
    {
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package = new Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package();
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = package.AddObject().AddObjectType();
        objectType.TypeName = "Family";
        objectType.TypeNamespace = "http://www.autodesk.com/msd/plm/schema/library";
        return package;
    }
    /// <summary>
    /// Like the other LoadFamilyPackage overload, but the anonymous context comes from the caller's
    /// SignInUtil.
    /// </summary>
    internal unsafe static Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package LoadFamilyPackage(Connectivity.Library.Common.ContentCenter.Objects.SignInUtil su, string libraryName, char *familyID)
    {
        string familyIdText = new string(familyID);
        // The id is parsed before the try block, so malformed text throws out of this method,
        // while service and conversion failures return null.
        System.Guid familyGuid = new System.Guid(familyIdText);
        try
        {
            string objectType = "Family";
            string schemaNamespace = "http://www.autodesk.com/msd/plm/schema/library";
            return Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageMarshaler.FromProxyObject(CCServerProxies.Content.ContentServiceMethods.GetAllObjectData(su.GetAnonymousSecurityContext(), libraryName, familyGuid, schemaNamespace, objectType, (string[][])null));
        }
        catch (System.Exception)
        {
            return null;
        }
    }
    /// <summary>
    /// For each direct Category child, follows the chain of first nested Category elements down to
    /// the deepest one. It then publishes a FamilyParameters packet that names that leaf's domain
    /// and internal name. Returns false only when there are no Category children, and true once a
    /// packet has been published for each child.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AddFamilyParameterPackets(Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package, System.Xml.XmlElement categoriesNode)
    {
        string categoryTag = "Category";
        System.Xml.XmlNodeList categoryNodes = categoriesNode.SelectNodes(categoryTag);
        if (categoryNodes != null && categoryNodes.Count != 0)
        {
            foreach (System.Xml.XmlNode categoryNode in categoryNodes)
            {
                System.Xml.XmlNode node = categoryNode;
                System.Xml.XmlNode leafNode = node;
                // Only the first Category child at each level is followed. For example, if A
                // contains B1 and B2 and B1 contains C, the leaf is C and B2 is ignored.
                while (true)
                {
                    node = node.SelectSingleNode(categoryTag);
                    if (node == null)
                    {
                        break;
                    }
                    leafNode = node;
                }
                // The cast holds because the XPath name test selects only elements.
                System.Xml.XmlElement leafCategory = (System.Xml.XmlElement)leafNode;
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                System.Xml.XmlElement parametersElement = document.CreateElement("FamilyParameters");
                document.AppendChild(parametersElement);
                string domainName = leafCategory.GetAttribute("Domain");
                parametersElement.SetAttribute("DomainName", domainName);
                string internalName = leafCategory.GetAttribute("InternalName");
                parametersElement.SetAttribute("CategoryName", internalName);
                System.Xml.XmlElement categoryElement = document.CreateElement("Category");
                parametersElement.AppendChild(categoryElement);
                categoryElement.SetAttribute("InternalName", internalName);
                parametersElement.SetAttribute("xmlns", "http://www.autodesk.com/msd/plm/schema/library/FamilyParameters.xsd");
                // The domain name is passed as UpdatePacket's third argument, and the package is
                // passed by reference.
                Connectivity.Library.Common.ContentCenter.Objects.DeltaPublisher.UpdatePacket(ref package, "FamilyParameters", domainName, document);
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Builds a new Family package holding clones of just the NewFamilyXML and FamilyStrings
    /// packets of the source's first object type. The source must have at least one object and
    /// object type, or the indexer throws.
    /// </summary>
    internal static Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package CopyFamilyDefinition(Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package)
    {
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType sourceType = package.Objects[0].ObjectTypes[0];
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package copy = CreateFamilyPackage();
        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType copyType = copy.Objects[0].ObjectTypes[0];
        foreach (Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket packet in sourceType.PacketsRef)
        {
            string aspect = packet.PacketAspect;
            // Aspect names are compared ignoring case, so "familystrings" also matches. Every
            // other aspect is skipped.
            if (string.Compare(aspect, "NewFamilyXML", true) != 0 && string.Compare(aspect, "FamilyStrings", true) != 0)
            {
                continue;
            }
            // The clone, not the source packet, is added, so the copy does not share packet
            // objects with the source.
            Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket clone = (Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket)packet.Clone();
            copyType.AddPacket(clone);
        }
        return copy;
    }
    /// <summary>
    /// Builds the same two-part family definition directly from the service. The NewFamilyXML
    /// object data becomes the package, then each FamilyStrings index is fetched and added as a
    /// packet with its format and uncompressed bytes. Returns null for a null library, an empty id,
    /// or any exception.
    /// </summary>
    internal unsafe static Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package CopyFamilyDefinition(Connectivity.Library.Common.ContentCenter.Objects.SignInUtil su, C4.Library *pSourceLib, char *sourceFamID)
    {
        if (pSourceLib == (C4.Library *)null || wcslen(sourceFamID) == 0uL)
        {
            return null;
        }
        try
        {
            CCServerProxies.Security.SecurityContext context = su.GetAnonymousSecurityContext();
            // The attach name is what the service calls in this method receive as the library
            // name.
            string libraryName = new string(GetStringBuffer((ATL.an *)GetLibraryAttachName(pSourceLib)));
            System.Guid familyGuid = new System.Guid(new string(sourceFamID));
            string schemaNamespace = "http://www.autodesk.com/msd/plm/schema/library";
            Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package = Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageMarshaler.FromProxyObject(CCServerProxies.Content.ContentServiceMethods.GetObjectData(context, libraryName, familyGuid, schemaNamespace, "Family", schemaNamespace, "NewFamilyXML", null));
            Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = package.Objects[0].ObjectTypes[0];
            // When there are no FamilyStrings indexes, the package from the NewFamilyXML call is
            // returned as it is.
            string[] indexes = CCServerProxies.Content.ContentServiceMethods.GetObjectDataIndexes(context, libraryName, familyGuid, schemaNamespace, "Family", schemaNamespace, "FamilyStrings");
            if (indexes != null)
            {
                foreach (string index in indexes)
                {
                    byte[] data = null;
                    CCServerProxies.Content.FamilyAspect aspect = CCServerProxies.Content.ContentServiceMethods.GetFamilyAspect(context, libraryName, familyGuid, "FamilyStrings", index, ref data);
                    // An index whose aspect or data comes back null is skipped silently.
                    if (aspect != null && data != null)
                    {
                        // The packet takes the aspect name the service returned, so it is not
                        // forced to be "FamilyStrings".
                        Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacketData packetData = objectType.AddPacket(aspect.AspectName, "http://www.autodesk.com/msd/plm/schema/library", index).Data;
                        packetData.Format = aspect.Format;
                        packetData.SetDataUncompressedBytes(data);
                    }
                }
            }
            return package;
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            return null;
        }
    }
    /// <summary>
    /// Re-publishes a family's thumbnail as its Icon packet. Update mode needs bit 1 of EditStatus:
    /// for example, EditStatus 3 proceeds, while 2 returns true without changing anything.
    /// Otherwise it reads Thumbnail/File's FullFileName, removes the Thumbnail node from eFamily,
    /// and adds the file through AddFilePacket. A missing Thumbnail or File element returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UpdateThumbnail([MarshalAs(UnmanagedType.U1)] bool bUpdate, System.Xml.XmlElement eFamily, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package)
    {
        // GetEditStatus uses int.Parse, so non-numeric EditStatus text throws here.
        if (bUpdate && (GetEditStatus(eFamily) & 1) == 0)
        {
            return true;
        }
        System.Xml.XmlNode thumbnailNode = eFamily.SelectSingleNode("Thumbnail");
        if (thumbnailNode == null)
        {
            return false;
        }
        System.Xml.XmlNode fileNode = thumbnailNode.SelectSingleNode("File");
        if (fileNode == null)
        {
            return false;
        }
        string fullFileName = ((System.Xml.XmlElement)fileNode).GetAttribute("FullFileName");
        // The node is removed before the file is read, so it is gone from eFamily even when
        // AddFilePacket then fails.
        eFamily.RemoveChild(thumbnailNode);
        return AddFilePacket(fullFileName, "Icon", null, package);
    }
    /// <summary>
    /// Brings a package's Template packets in line with the family's FamilyTemplate elements.
    /// Update mode needs bit 2 of EditStatus, so 2 or 3 proceeds and 1 returns true at once. Stored
    /// templates whose index, minus its last extension, matches no FamilyTemplate Name are removed.
    /// Every FamilyTemplate file is then added again under its Name, stopping at the first failure.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UpdateTemplates([MarshalAs(UnmanagedType.U1)] bool bUpdate, System.Xml.XmlElement eFamily, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package)
    {
        if (bUpdate && (GetEditStatus(eFamily) & 2) == 0)
        {
            return true;
        }
        if (package == null)
        {
            return false;
        }
        // A null package, missing object or object type, or missing FamilyTemplates node all
        // return false.
        if (package.Objects != null && package.Objects.Length > 0)
        {
            if (package.Objects[0] == null)
            {
                return false;
            }
            if (package.Objects[0].ObjectTypes != null && package.Objects[0].ObjectTypes.Length > 0)
            {
                Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = package.Objects[0].ObjectTypes[0];
                if (objectType == null)
                {
                    return false;
                }
                System.Collections.ArrayList indexes = null;
                // indexes stays null when GetObjectDataIndexes finds no Template packets. The
                // removal pass is then skipped.
                objectType.GetObjectDataIndexes("Template", "http://www.autodesk.com/msd/plm/schema/library", ref indexes);
                System.Xml.XmlNode templatesNode = eFamily.SelectSingleNode("FamilyTemplates");
                if (templatesNode == null)
                {
                    return false;
                }
                System.Xml.XmlNodeList templateNodes = templatesNode.SelectNodes("FamilyTemplate");
                if (indexes != null && indexes.Count != 0)
                {
                    foreach (string index in indexes)
                    {
                        string templateName = index;
                        if (index != null && index != string.Empty)
                        {
                            // Only the last extension is removed, and only when the dot is not the
                            // first character. For example, "part.v2.dat" becomes "part.v2", and
                            // ".dat" stays ".dat".
                            int dotPosition = index.LastIndexOf('.');
                            if (dotPosition > 0)
                            {
                                templateName = index.Substring(0, dotPosition);
                            }
                        }
                        bool found = false;
                        foreach (System.Xml.XmlNode templateNode in templateNodes)
                        {
                            string name = ((System.Xml.XmlElement)templateNode).GetAttribute("Name");
                            // Names are compared ordinally, ignoring case.
                            if (string.Compare(templateName, name, System.StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (!found)
                        {
                            objectType.RemoveAspect("Template", "http://www.autodesk.com/msd/plm/schema/library", index);
                        }
                    }
                }
                bool succeeded = true;
                foreach (System.Xml.XmlNode templateNode in templateNodes)
                {
                    System.Xml.XmlElement templateElement = (System.Xml.XmlElement)templateNode;
                    string fileName = templateElement.GetAttribute("FileName");
                    string name = templateElement.GetAttribute("Name");
                    // AddFilePacket appends the file's extension to the Name. Name "part" with
                    // file "c:\\t\\part.dat" is therefore stored under index "part.dat", which the
                    // removal pass above strips back to "part".
                    succeeded = AddFilePacket(fileName, "Template", name, package);
                    if (!succeeded)
                    {
                        break;
                    }
                }
                // Templates added before a failure remain in the package.
                return succeeded;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// Keeps a HealthStatus packet in step with the family's EditStatus and HealthStatus
    /// attributes. With both at zero, create mode changes nothing and update mode removes any
    /// existing packet. Otherwise the packet is created or overwritten with Edit, written only when
    /// EditStatus is non-zero, and Value, which is the HealthStatus text or "0". For example,
    /// EditStatus 1 and HealthStatus 0 give Edit="1" Value="0".
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UpdateHealthStatus([MarshalAs(UnmanagedType.U1)] bool bUpdate, System.Xml.XmlElement eFamily, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package)
    {
        // Both values are parsed before any null checks, so non-numeric attribute text throws even
        // when package is null.
        int editStatus = GetEditStatus(eFamily);
        int healthStatus = GetHealthStatus(eFamily);
        if (package == null)
        {
            return false;
        }
        if (package.Objects != null && package.Objects.Length > 0)
        {
            if (package.Objects[0] == null)
            {
                return false;
            }
            if (package.Objects[0].ObjectTypes != null && package.Objects[0].ObjectTypes.Length > 0)
            {
                Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = package.Objects[0].ObjectTypes[0];
                if (objectType == null)
                {
                    return false;
                }
                if (editStatus == 0 && healthStatus == 0)
                {
                    if (!bUpdate)
                    {
                        return true;
                    }
                    // The packet is removed only if present, so update mode on a package without
                    // one also returns true.
                    if (objectType.GetPacket("HealthStatus", "http://www.autodesk.com/msd/plm/schema/library", null) != null)
                    {
                        objectType.RemoveAspect("HealthStatus", "http://www.autodesk.com/msd/plm/schema/library", null);
                    }
                    return true;
                }
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                System.Xml.XmlElement element = document.CreateElement("HealthStatus");
                document.AppendChild(element);
                if (editStatus != 0)
                {
                    // The raw attribute text is copied, not the parsed number. An EditStatus of
                    // "01", for example, is written as "01".
                    element.SetAttribute("Edit", eFamily.GetAttribute("EditStatus"));
                }
                if (healthStatus != 0)
                {
                    element.SetAttribute("Value", eFamily.GetAttribute("HealthStatus"));
                }
                else
                {
                    element.SetAttribute("Value", "0");
                }
                // An existing packet is reused and its XML replaced, so at most one HealthStatus
                // packet remains.
                Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket packet = objectType.GetPacket("HealthStatus", "http://www.autodesk.com/msd/plm/schema/library", null);
                if (packet == null)
                {
                    packet = objectType.AddPacket("HealthStatus", "http://www.autodesk.com/msd/plm/schema/library");
                }
                packet.Data.SetDataXML(document);
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// True only when the first object type has a ClientRevision packet whose root element carries
    /// a non-empty SourceFamilyRevision. A missing level anywhere gives false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasSourceFamilyRevision(Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package)
    {
        if (package == null)
        {
            return false;
        }
        if (package.Objects != null && package.Objects.Length > 0)
        {
            if (package.Objects[0] == null)
            {
                return false;
            }
            if (package.Objects[0].ObjectTypes != null && package.Objects[0].ObjectTypes.Length > 0)
            {
                Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = package.Objects[0].ObjectTypes[0];
                if (objectType == null)
                {
                    return false;
                }
                Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket packet = objectType.GetPacket("ClientRevision", "http://www.autodesk.com/msd/plm/schema/library", null);
                if (packet != null)
                {
                    System.Xml.XmlDocument document = packet.Data.GetDataXML();
                    if (document != null)
                    {
                        System.Xml.XmlElement element = document.DocumentElement;
                        if (element != null && !string.IsNullOrEmpty(element.GetAttribute("SourceFamilyRevision")))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// Replaces the ClientRevision packet with one carrying a new random ClientFamilyRevision. An
    /// existing SourceFamilyRevision is kept, and newSrcFamilyRevision is used only when the old
    /// one is missing or empty; if both are empty, the attribute is left out. For example, old "A"
    /// with new "B" keeps "A", and no old packet with "B" writes "B".
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool UpdateClientRevision(Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package, string newSrcFamilyRevision)
    {
        if (package == null)
        {
            return false;
        }
        if (package.Objects != null && package.Objects.Length > 0)
        {
            if (package.Objects[0] == null)
            {
                return false;
            }
            if (package.Objects[0].ObjectTypes != null && package.Objects[0].ObjectTypes.Length > 0)
            {
                Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackageObjectType objectType = package.Objects[0].ObjectTypes[0];
                if (objectType == null)
                {
                    return false;
                }
                Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.PackagePacket packet = objectType.GetPacket("ClientRevision", "http://www.autodesk.com/msd/plm/schema/library", null);
                string sourceRevision = null;
                // The old packet is read and then removed, so the new packet added below is the
                // only ClientRevision packet.
                if (packet != null)
                {
                    System.Xml.XmlDocument oldDocument = packet.Data.GetDataXML();
                    if (oldDocument != null)
                    {
                        System.Xml.XmlElement oldElement = oldDocument.DocumentElement;
                        if (oldElement != null)
                        {
                            sourceRevision = oldElement.GetAttribute("SourceFamilyRevision");
                        }
                    }
                    objectType.RemoveAspect("ClientRevision", "http://www.autodesk.com/msd/plm/schema/library", null);
                }
                if (string.IsNullOrEmpty(sourceRevision) && !string.IsNullOrEmpty(newSrcFamilyRevision))
                {
                    sourceRevision = newSrcFamilyRevision;
                }
                System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                System.Xml.XmlElement element = document.CreateElement("ClientRevision");
                document.AppendChild(element);
                // A new GUID is generated on every call, so each update produces a different
                // client revision.
                element.SetAttribute("ClientFamilyRevision", System.Guid.NewGuid().ToString());
                if (!string.IsNullOrEmpty(sourceRevision))
                {
                    element.SetAttribute("SourceFamilyRevision", sourceRevision);
                }
                objectType.AddPacket("ClientRevision", "http://www.autodesk.com/msd/plm/schema/library").Data.SetDataXML(document);
                return true;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// Fetches the ClientRevision aspect of a source family, using a null index, and returns its
    /// ClientFamilyRevision. Returns null on a failed call, missing data or aspect, unparsable XML,
    /// or a root element not named ClientRevision. An absent attribute gives an empty string.
    /// </summary>
    internal static string GetSourceClientRevision(Connectivity.Library.Common.ContentCenter.Objects.SignInUtil su, System.Guid srcFamID, string sourceLibName)
    {
        CCServerProxies.Content.FamilyAspect aspect = null;
        byte[] data = null;
        try
        {
            string aspectName = "ClientRevision";
            aspect = CCServerProxies.Content.ContentServiceMethods.GetFamilyAspect(su.GetAnonymousSecurityContext(), sourceLibName, srcFamID, aspectName, null, ref data);
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            return null;
        }
        if (data != null && aspect != null)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            if (!LoadXml(data, document))
            {
                return null;
            }
            // On an XmlDocument, the relative path "ClientRevision" matches only the root element,
            // and only when the root has that name.
            System.Xml.XmlElement element = (System.Xml.XmlElement)document.SelectSingleNode("ClientRevision");
            if (element == null)
            {
                return null;
            }
            return element.GetAttribute("ClientFamilyRevision");
        }
        return null;
    }
    /// <summary>
    /// Parses bytes into the given document and returns false for null inputs or any parse error.
    /// The bytes are read as UTF-8 unless a byte order mark indicates another encoding. The
    /// document may hold partial content when loading fails.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool LoadXml(byte[] data, System.Xml.XmlDocument xmlDocument)
    {
        if (data != null && xmlDocument != null)
        {
            bool loaded = true;
            // leaveOpen is false, so closing the reader also closes the StreamReader and the
            // MemoryStream.
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.StreamReader(new System.IO.MemoryStream(data), System.Text.Encoding.UTF8, true, 1024, false));
            // With no resolver, external resources referenced by the XML are not fetched.
            reader.XmlResolver = null;
            try
            {
                xmlDocument.Load(reader);
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.ToString());
                loaded = false;
            }
            // Load's exceptions are caught above, so this Close runs on both outcomes.
            reader.Close();
            return loaded;
        }
        return false;
    }
    /// <summary>
    /// Reads EditStatus as an int, treating an absent or empty attribute as 0. Non-numeric text
    /// makes int.Parse throw. UpdateThumbnail tests bit 1 and UpdateTemplates tests bit 2 of the
    /// result.
    /// </summary>
    internal static int GetEditStatus(System.Xml.XmlElement family)
    {
        string value = family.GetAttribute("EditStatus");
        if (value != null && value != string.Empty)
        {
            return int.Parse(value);
        }
        return 0;
    }
    /// <summary>
    /// Same parsing rules as GetEditStatus, applied to the HealthStatus attribute.
    /// </summary>
    internal static int GetHealthStatus(System.Xml.XmlElement family)
    {
        string value = family.GetAttribute("HealthStatus");
        if (value != null && value != string.Empty)
        {
            return int.Parse(value);
        }
        return 0;
    }
    /// <summary>
    /// Reads a whole file and publishes it as a packet of the given aspect through
    /// DeltaPublisher.UpdatePacket. The format is the file's extension without its dot, in upper
    /// case. A non-empty index gets the extension appended: index "part" with "c:\\t\\part.dat"
    /// becomes "part.dat" with format "DAT". Returns false for an empty path, a file without an
    /// extension, a short read, or any exception.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool AddFilePacket(string fullPath, string aspectName, string index, Connectivity.Library.Common.ContentCenter.Objects.ContentPackage.Package package)
    {
        if (fullPath == null || fullPath == string.Empty)
        {
            return false;
        }
        try
        {
            using (System.IO.FileStream stream = new System.IO.FileStream(fullPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
            {
                long length = stream.Length;
                // The length is cast to int to size the buffer, so the file has to fit in a single
                // array.
                int count = (int)length;
                byte[] data = new byte[count];
                // A single Read call is used, and fewer bytes than the length counts as failure
                // rather than being retried.
                if (stream.Read(data, 0, count) != length)
                {
                    return false;
                }
                stream.Close();
                string extension = System.IO.Path.GetExtension(fullPath);
                if (extension == null || extension == string.Empty)
                {
                    return false;
                }
                if (index != null && index != string.Empty)
                {
                    // The appended extension includes its dot, because GetExtension returns ".dat"
                    // rather than "dat".
                    index = string.Concat(index, extension);
                }
                // Removing the first dot turns ".dat" into "dat" before it is upper-cased into the
                // format.
                int dotPosition = extension.IndexOf('.');
                if (dotPosition != -1)
                {
                    extension = extension.Remove(dotPosition, 1);
                }
                // package is passed by reference to this method's own parameter, so the caller
                // keeps its original reference.
                Connectivity.Library.Common.ContentCenter.Objects.DeltaPublisher.UpdatePacket(ref package, aspectName, index, data, extension.ToUpper());
            }
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            return false;
        }
        return true;
    }
    /// <summary>
    /// Decides whether fileName resolves to a path strictly inside folder. Both are made absolute,
    /// and the file path must be longer than the folder path and start with it, ignoring case. Any
    /// exception from path resolution, such as invalid characters, gives false. For example, folder
    /// "c:\\t" with name "c:\\t\\..\\x.dat" resolves to "c:\\x.dat", which fails the prefix test.
    /// </summary>
    private static bool IsInsideFolder(string folder, string fileName)
    {
        try
        {
            string baseFolder = System.IO.Path.GetFullPath(folder);
            // A trailing separator is added so that a sibling such as "c:\\data2\\f" does not
            // count as inside "c:\\data".
            if (!baseFolder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()) && !baseFolder.EndsWith(System.IO.Path.AltDirectorySeparatorChar.ToString()))
            {
                baseFolder = baseFolder + System.IO.Path.DirectorySeparatorChar;
            }
            string fullFileName = System.IO.Path.GetFullPath(fileName);
            // The length test excludes the folder itself: "c:\\t\\" compared with "c:\\t\\" is not
            // inside.
            return fullFileName.Length > baseFolder.Length && fullFileName.StartsWith(baseFolder, System.StringComparison.OrdinalIgnoreCase);
        }
        catch (System.Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            return false;
        }
    }
    /// <summary>
    /// Replaces every character that is invalid in a file name with '_', updating the caller's
    /// string through ref. On Windows, path separators are among those characters, so "a/b" becomes
    /// "a_b". A null string throws.
    /// </summary>
    internal static void SanitizeFolderName(ref string folderName)
    {
        char[] invalidChars = System.IO.Path.GetInvalidFileNameChars();
        for (int index = 0; index < invalidChars.Length; index++)
        {
            folderName = folderName.Replace(invalidChars[index], '_');
        }
    }
    /// <summary>
    /// Empty body. Calling it does nothing to the object.
    /// </summary>
    internal unsafe static void DestroyObject(CObject *instance)
    {
    }
    /// <summary>
    /// Passes the list to alj as the std.ce layout. The initialize helpers below similarly write
    /// the node returned by yr or alx into the list's first 8 bytes.
    /// </summary>
    internal unsafe static void DestroyEntryList(std.bo *list)
    {
        alj((std.ce *)list);
    }
    internal unsafe static void FreeEntryNode(std.ct *_Al, std.df *_Ptr)
    {
        vp((void *)_Ptr, 32uL);
    }
    internal unsafe static void AssignIdNode(std.di **_Obj, std.di **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    internal unsafe static void InitializeMapList(std.br *list)
    {
        *(long *)list = (long)yr((std.cy *)list);
    }
    internal unsafe static void InitializeEntryList(std.ce *list)
    {
        *(long *)list = (long)alx((std.ct *)list);
    }
    internal unsafe static void AssignEntryNode(std.df **_Obj, std.df **source)
    {
        *(long *)_Obj = *(long *)source;
    }
    /// <summary>
    /// Calls RawDllMain with reason 1 and a null instance when the object is constructed.
    /// DestructPostRawDllMain makes the matching call with reason 0, so the two calls bracket the
    /// object's lifetime.
    /// </summary>
    internal unsafe static PostRawDllMain *ConstructPostRawDllMain(PostRawDllMain *instance)
    {
        RawDllMain((HINSTANCE__ *)null, 1u, (void *)null);
        return instance;
    }
    internal unsafe static void DestructPostRawDllMain()
    {
        RawDllMain((HINSTANCE__ *)null, 0u, (void *)null);
    }
    /// <summary>
    /// Returns the lock's GCHandle boxed as a ValueType, rebuilt with GCHandle.FromIntPtr from the
    /// stored raw value, or null while lockHandle is null.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static System.ValueType GetLockHandle()
    {
        if (lockHandle != null)
        {
            nint pointer = new System.IntPtr(lockHandle);
            return System.Runtime.InteropServices.GCHandle.FromIntPtr(pointer);
        }
        return null;
    }
    /// <summary>
    /// Clears lockHandle before passing the object to ami, so GetLockHandle returns null until a
    /// new handle value is stored.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static void SetLockObject(object value)
    {
        lockHandle = (void *)null;
        ami(value);
    }
    /// <summary>
    /// The lock counts as initialized whenever amj returns a non-null value.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        return amj() != null;
    }
    /// <summary>
    /// Creates a new lock object the first time and resets the count to 0 before incrementing, so
    /// the count is 1 after that call. The count changes with plain arithmetic, not Interlocked.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static void AddLockReference()
    {
        if (!IsLockInitialized())
        {
            SetLockObject(new object());
            lockReferenceCount = 0;
        }
        lockReferenceCount = lockReferenceCount + 1;
    }
    /// <summary>
    /// Each call should match an earlier AddLockReference. The call that brings the count to 0
    /// invokes amk.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static void RemoveLockReference()
    {
        lockReferenceCount = lockReferenceCount - 1;
        if (lockReferenceCount == 0)
        {
            amk();
        }
    }
    /// <summary>
    /// Monitor.Enter on the object from amj. TryEnterLock checks IsLockInitialized first, so it
    /// returns false instead of entering on a null object.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal static void EnterLock()
    {
        System.Threading.Monitor.Enter(amj());
    }
    [DebuggerStepThrough, SecurityCritical]
    internal static void ExitLock()
    {
        System.Threading.Monitor.Exit(amj());
    }
    /// <summary>
    /// Returns whether the lock was entered. A true result must be balanced by ExitLock or
    /// TryExitLock on the same thread, because Monitor tracks ownership per thread.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool entered = false;
        if (IsLockInitialized())
        {
            EnterLock();
            entered = true;
        }
        return entered;
    }
    [DebuggerStepThrough, SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool exited = false;
        if (IsLockInitialized())
        {
            ExitLock();
            exited = true;
        }
        return exited;
    }
    /// <summary>
    /// Adds a reference, creating the lock if needed, and reports whether a lock object now exists.
    /// Each call should later be balanced by ReleaseLock.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        AddLockReference();
        return IsLockInitialized();
    }
    [DebuggerStepThrough, SecurityCritical]
    internal static void ReleaseLock()
    {
        RemoveLockReference();
    }
    /// <summary>
    /// When the lock is available, allocates an unmanaged table, encodes its pointer, and stores
    /// the encoded value in both sw and ta, with 32 in sx. Returns 1 on success and 0 when no lock
    /// object exists.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static int _initatexit_m()
    {
        int result = 0;
        if (InitializeLock())
        {
            // 256 bytes give 32 slots of 8 bytes, which matches the 32 stored in sx. AllocHGlobal
            // throws OutOfMemoryException instead of returning zero.
            nint memory = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            sw = (delegate*<void>*)EncodePointer(memory.ToPointer());
            ta = sw;
            sx = 32uL;
            result = 1;
        }
        return result;
    }
    /// <summary>
    /// Same setup as _initatexit_m, but for the named app-domain table fields: the encoded pointer
    /// goes into begin and end, and 32 into the size.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static int _initatexit_app_domain()
    {
        if (InitializeLock())
        {
            nint memory = System.Runtime.InteropServices.Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*)EncodePointer(memory.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32uL;
        }
        // Returns 1 even when InitializeLock fails, unlike _initatexit_m. In that case the
        // app-domain table fields are left unchanged.
        return 1;
    }
    /// <summary>
    /// Wraps both the original load failure and the later cleanup failure so that neither is lost.
    /// CleanupFailedInitialization uses it.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        throw new CrtImplementationDetails.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }
    /// <summary>
    /// The overload with an inner exception is the one InitializeLanguageSupport throws.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage);
    }
    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        throw new CrtImplementationDetails.ModuleLoadException(errorMessage, innerException);
    }
    /// <summary>
    /// Adds the handler to the module uninitializer. RegisterUninitializer passes DomainUnload
    /// here.
    /// </summary>
    internal static void RegisterModuleUninitializer(System.EventHandler handler)
    {
        CrtImplementationDetails.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
    }
    /// <summary>
    /// Returns false while __scrt_native_dllmain_reason is 0 or 1, and true for any other value.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool __scrt_is_safe_for_managed_code()
    {
        uint reason = __scrt_native_dllmain_reason;
        switch (reason)
        {
            case 0:
            case 1:
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Only calls GC.KeepAlive on a boxed constant and always returns 0.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static int DefaultDomainCallback(void *cookie)
    {
        System.GC.KeepAlive(int.MaxValue);
        return 0;
    }
    [SecuritySafeCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeInitializationNeeded()
    {
        // && binds tighter than ||, so this reads (anb() && !ti) || (anc() && !to && state ==
        // default).
        return anb() && !ti || anc() && !to && __scrt_current_native_startup_state == default(__scrt_native_startup_state);
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDefaultDomainInitialized()
    {
        return tg;
    }
    /// <summary>
    /// Like the other Reset helpers below, this returns one module state field to its initial
    /// value: 0, false or a default Progress.
    /// </summary>
    internal static void ResetModuleInitialized()
    {
        moduleInitialized = 0;
    }
    internal static void ResetUninitializeStarted()
    {
        uninitializeStarted = 0;
    }
    internal static void ResetNativeInitializedFromConstructor()
    {
        nativeInitializedFromConstructor = false;
    }
    internal static void ResetPerProcessProgress()
    {
        perProcessProgress = default(CrtImplementationDetails.Progress);
    }
    internal static void ResetVtablesProgress()
    {
        vtablesProgress = default(CrtImplementationDetails.Progress);
    }
    internal static void ResetPerAppDomainProgress()
    {
        perAppDomainProgress = default(CrtImplementationDetails.Progress);
    }
    internal static void ResetNativeProgress()
    {
        nativeProgress = default(CrtImplementationDetails.Progress);
    }
    /// <summary>
    /// Records this stage's message before calling ang. If ang throws, a ModuleLoadException built
    /// afterwards from GetErrorMessage names this stage.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static void InitializeDefaultAppDomain(CrtImplementationDetails.LanguageSupport *languageSupport)
    {
        SetErrorMessage((gp *)languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        ang();
    }
    /// <summary>
    /// Records its own error message first, then registers DomainUnload with the module
    /// uninitializer.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static void RegisterUninitializer(CrtImplementationDetails.LanguageSupport *languageSupport)
    {
        SetErrorMessage((gp *)languageSupport, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new System.EventHandler(Module1.DomainUnload));
    }
    [SecurityCritical]
    internal static void RunAppExitCallbacks()
    {
        _app_exit_callback();
    }
    /// <summary>
    /// Runs _exit_callback, then clears ti and to. If tl is set, it also calls _cexit, resets the
    /// native startup state to its default and clears tl. Always returns 0.
    /// </summary>
    [SecurityCritical]
    internal unsafe static int DefaultDomainExitCallback(void *cookie)
    {
        _exit_callback();
        ti = false;
        // The _cexit branch runs only while tl is set and clears tl itself, so a repeated callback
        // skips it.
        if (tl)
        {
            _cexit();
            __scrt_current_native_startup_state = default(__scrt_native_startup_state);
            tl = false;
        }
        to = false;
        return 0;
    }
    /// <summary>
    /// Unload handler registered by RegisterUninitializer. It does nothing until moduleInitialized
    /// is non-zero, and Interlocked.Exchange lets through only the first caller that swaps
    /// uninitializeStarted from 0 to 1. It then decrements tj, runs the app exit callbacks, and
    /// calls anx only when tj reaches 0.
    /// </summary>
    [SecurityCritical]
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void DomainUnload(object A_0, System.EventArgs A_1)
    {
        if (moduleInitialized != 0 && System.Threading.Interlocked.Exchange(ref uninitializeStarted, 1) == 0)
        {
            // Interlocked.Decrement returns the new value. With tj at 2, for example, this unload
            // leaves 1, runs the callbacks and skips anx.
            bool lastModule = System.Threading.Interlocked.Decrement(ref tj) == 0;
            RunAppExitCallbacks();
            if (lastModule)
            {
                anx();
            }
        }
    }
    /// <summary>
    /// Undoes the count taken by InitializeLanguageSupport: it decrements tj, runs the exit
    /// callbacks, and calls anx when the count reaches 0.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void CleanupFailedInitialization(CrtImplementationDetails.LanguageSupport *languageSupport, System.Exception innerException)
    {
        try
        {
            bool lastModule = System.Threading.Interlocked.Decrement(ref tj) == 0;
            RunAppExitCallbacks();
            if (lastModule)
            {
                anx();
            }
        }
        catch (System.Exception nestedException)
        {
            // A second exception during cleanup is thrown as a nested module load exception
            // carrying both the original and the new exception.
            ThrowNestedModuleLoadException(innerException, nestedException);
        }
    }
    /// <summary>
    /// Allocates the GCHandle that holds the current error message. DestructLanguageSupport frees
    /// it, so SetErrorMessage and GetErrorMessage are valid only between the two calls.
    /// </summary>
    [SecurityCritical]
    internal unsafe static CrtImplementationDetails.LanguageSupport *ConstructLanguageSupport(CrtImplementationDetails.LanguageSupport *languageSupport)
    {
        AllocateErrorMessage((gp *)languageSupport);
        return languageSupport;
    }
    [SecurityCritical]
    internal unsafe static void DestructLanguageSupport(CrtImplementationDetails.LanguageSupport *languageSupport)
    {
        FreeErrorMessage((gp *)languageSupport);
    }
    /// <summary>
    /// Loads the module's language support. It sets a generic failure message, counts the module in
    /// tj, then runs anu. On any exception, the count is rolled back if it was taken, and a
    /// ModuleLoadException is thrown carrying the most recently stored message.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal unsafe static void InitializeLanguageSupport(CrtImplementationDetails.LanguageSupport *languageSupport)
    {
        bool moduleCounted = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetErrorMessage((gp *)languageSupport, "The C++ module failed to load.\n");
            // The try block is empty and the work sits in finally. Inside a prepared constrained
            // region, the runtime does not interrupt a finally block with a thread abort, so tj
            // and moduleCounted change together.
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref tj);
                moduleCounted = true;
            }
            // Stages run from here can replace the message with their own through SetErrorMessage.
            anu(languageSupport);
        }
        catch (System.Exception ex)
        {
            if (moduleCounted)
            {
                CleanupFailedInitialization(languageSupport, ex);
            }
            // GetErrorMessage reflects the last SetErrorMessage call, including any made during
            // anu.
            ThrowModuleLoadException(GetErrorMessage((gp *)languageSupport), ex);
        }
    }
    /// <summary>
    /// The gp slot holds a GCHandle value. Its target is the message string, or null before any
    /// SetErrorMessage.
    /// </summary>
    [SecuritySafeCritical]
    internal unsafe static string GetErrorMessage(gp *message)
    {
        nint pointer = new System.IntPtr(*(long *)message);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        return (string)handle.Target;
    }
    /// <summary>
    /// Replaces the handle's target with the new text and returns the same pointer, so calls can be
    /// chained.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static gp *SetErrorMessage(gp *message, string text)
    {
        nint pointer = new System.IntPtr(*(long *)message);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Target = text;
        return message;
    }
    /// <summary>
    /// Frees the handle and zeroes the slot. A later Get or Set then fails in the
    /// IntPtr-to-GCHandle conversion.
    /// </summary>
    [SecurityCritical, DebuggerStepThrough]
    internal unsafe static void FreeErrorMessage(gp *message)
    {
        nint pointer = new System.IntPtr(*(long *)message);
        System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)pointer;
        handle.Free();
        *(long *)message = 0L;
    }
    /// <summary>
    /// Creates a normal GCHandle with no target and writes its integer value into the slot, so
    /// GetErrorMessage returns null until text is set.
    /// </summary>
    [DebuggerStepThrough, SecuritySafeCritical]
    internal unsafe static gp *AllocateErrorMessage(gp *message)
    {
        nint pointer = (nint)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(long *)message = (long)pointer;
        return message;
    }
    /// <summary>
    /// Handle of the module that defines ThisModule. ResolveMethodToken resolves metadata tokens
    /// against it.
    /// </summary>
    [DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(CrtImplementationDetails.ThisModule).Module.ModuleHandle;
    }
    /// <summary>
    /// Treats the pointer value as a metadata method token, resolves it in this module, and returns
    /// the native entry point of that method as a function pointer.
    /// </summary>
    [DebuggerStepThrough, SecurityCritical]
    internal unsafe static delegate*<void*> ResolveMethodToken(delegate*<void*> methodToken)
    {
        System.ModuleHandle moduleHandle = GetThisModuleHandle();
        // Only the low 32 bits of the pointer are used, through the cast to int, since a metadata
        // token is a 32-bit value.
        System.RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
        nint functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>)functionPointer.ToPointer();
    }
}
