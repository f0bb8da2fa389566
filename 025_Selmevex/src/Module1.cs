/*
 * Static helpers that move CAD geometry and annotation data between managed objects and native
 * buffers during PRC export, together with the module's load and unload bookkeeping. The geometry
 * helpers pick face colours from GD&T associations or face keys, test and reorder quad corners,
 * transform primitive vertices and normals, and send line loops through a native TextRenderer into
 * primitive groups. Many small pointer helpers forward, reinterpret, copy and size-check native
 * blocks, and the sized allocators send requests of 4096 bytes or more to cen and smaller nonzero
 * ones to AllocateRaw. Startup and shutdown share the static flags and the bmh counter:
 * InitializeLanguageSupport increments bmh before chs runs, and OnDomainUnload or
 * HandleStartupFailure decrement it and call chv when it reaches zero. A GCHandle slot inside a
 * LanguageSupport block holds the current stage's error text, so a load failure reports the stage
 * that was running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Selmevex.Core.Component.Cad.Prc;
using Selmevex.Core.Component.Render.TextRenderer;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Formats;
using Selmevex.Core.Framework.Primitives;
using Selmevex.Core.Framework.Primitives.Mesh;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Math;
using Native;

internal partial class Module1
{
	/// <summary>
	/// Once-only guard for the unload path: OnDomainUnload swaps in 1 with Interlocked.Exchange and
	/// continues only if the old value was 0, so concurrent or repeated unload events run the exit
	/// callback at most once until ResetExitInProgress sets it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int ExitInProgress;

	[FixedAddressValueType]
	internal static Progress StartupProgress;

	[FixedAddressValueType]
	internal static Progress ShutdownProgress;

	/// <summary>
	/// While this is 0, OnDomainUnload returns without touching ExitInProgress or bmh;
	/// ResetHandlerCount puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int HandlersRegistered;

	[FixedAddressValueType]
	internal static bool ModuleInitialized;

	[FixedAddressValueType]
	internal static Progress UnloadProgress;

	[FixedAddressValueType]
	internal static Progress RegistrationProgress;

	/// <summary>
	/// End of the app-domain exit list. _initatexit_app_domain sets it equal to the begin pointer,
	/// so a new list is empty, and like the begin pointer it holds an EncodePointer result that has
	/// to be decoded before use.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitend_app_domain;

	/// <summary>
	/// Raw GCHandle value read by GetStoredValue. A null pointer means no handle, and
	/// SetStoredValue clears it before handing the new value to cih.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe void* ExceptionHandle;

	/// <summary>
	/// Number of open BeginInitRef calls. IncrementInitRef restarts it at 0 whenever it has to
	/// create a new object, and DecrementInitRef calls cij when it drops back to 0, so the calls
	/// must come in matched begin/end pairs.
	/// </summary>
	[FixedAddressValueType]
	internal static int InitRefCount;

	/// <summary>
	/// Capacity of the app-domain exit list in entries: 32 entries of 8-byte function pointers fill
	/// the 256-byte block allocated in _initatexit_app_domain.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe ulong __exit_list_size_app_domain;

	/// <summary>
	/// Start of the 256-byte app-domain exit list, stored in encoded form through EncodePointer.
	/// </summary>
	[FixedAddressValueType]
	internal static unsafe delegate*<void>* __onexitbegin_app_domain;

	/// <summary>
	/// Windows pointer encoding: the exit-list fields keep encoded values, and each stored pointer
	/// must go through DecodePointer before it can be dereferenced or compared with a real address.
	/// </summary>
	[DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
	[SuppressUnmanagedCodeSecurity]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern unsafe void* DecodePointer(void* _Ptr);

	[DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
	[SecurityCritical]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* EncodePointer(void* _Ptr);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseLineLoop(LineLoop* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void delete(void* p0, ulong p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseEqBuffer(std.eq* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseErBuffer(std.er* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void** AllocateHandleArray(std.NativeBlock24C* p0, ulong p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe ulong GetHandleSize(std.NativeBlock24C* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyHandle(std.NativeBlock24C* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void CopyHandleTo(std.NativeBlock24C* p0, void** p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ClearHandle(std.NativeBlock24C* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.NativeBlock24C* MoveHandle(std.NativeBlock24C* p0, std.NativeBlock24C* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.NativeBlock24C* SwapHandles(std.NativeBlock24C* p0, std.NativeBlock24C* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.NativeBlock24C* ConstructHandle(std.NativeBlock24C* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.eu* GetIteratorEnd(std.et* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static extern unsafe bool HandleEquals(std.ev* p0, std.ev* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void** GetIndexPointer(std.er* p0, int* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.er* AdvanceIterator(std.er* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void DestroyEw(std.ew* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.eq* AdvanceEq(std.eq* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.et* InsertAt(std.ex* p0, std.et* p1, int* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ClearEx(std.ex* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.et* EraseAt(std.ex* p0, std.et* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.fd* ConstructRange(std.fd* p0, std.ey* p1, std.ez* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.NativeBlock32* AssignCount(std.NativeBlock32* p0, int* p1, std.NativeBlock24C* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.NativeBlockB* InsertRange(std.eq* p0, std.NativeBlockB* p1, std.NativeBlock32* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.NativeBlockA* FillValue(std.NativeBlockA* p0, int* p1, void** p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.NativeBlockC* CopyRange(std.er* p0, std.NativeBlockC* p1, std.NativeBlockA* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseFu(std.fu* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.gh* AssignRange(std.gh* p0, std.ff* p1, std.fe* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseGo(std.go* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseEu(std.eu* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* malloc(ulong p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void free(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern int __CxxQueryExceptionSize();

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void* AllocateBlock(ulong p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int __CxxDetectRethrow(void* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe void ReportFatalError(sbyte* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void ReleaseBlock(void* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void ResetState();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe sbyte ParseChar(char* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe LineLoop* JoinLineLoops(LineLoop* p0, LineLoop* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe LineLoop* MergeLineLoops(LineLoop* p0, LineLoop* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int* GetJnIndex(std.jn* p0, void** p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.jn* AdvanceJn(std.jn* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void ReleaseJo(std.jo* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void DestroyJo(std.jo* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void FreeCk(std.NativeBlock24A* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void FreeCl(std.NativeBlock24B* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.NativeBlockD* InsertJn(std.jn* p0, std.NativeBlockD* p1, std.NativeBlockI* p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe std.di* ResetDi(std.di* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe std.dj* ResetDj(std.dj* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe std.lp* InsertLp(std.lp* p0, std.kn* p1, std.km* p2);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe std.km* ResetKm(std.km* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern void _invalid_parameter_noinfo_noreturn();

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe sbyte* _ctime64(long* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe TextRenderer* CreateTextRenderer(TextRenderer* p0, [MarshalAs(UnmanagedType.U1)] bool p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void BeginTextBatch(TextRenderer* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void BeginTextRender(TextRenderer* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void BeginLineLoop(TextRenderer* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void EndLineLoop(TextRenderer* p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void AddTextPoint(TextRenderer* p0, float p1, float p2, float p3);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int GetLineCount(TextRenderer* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe float GetLineZ(TextRenderer* p0, int p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe float GetLineY(TextRenderer* p0, int p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe float GetLineX(TextRenderer* p0, int p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int _strupr_s(sbyte* p0, ulong p1);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe int strcpy_s(sbyte* p0, ulong p1, sbyte* p2);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void __ExceptionPtrDestroy(void* p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void __ExceptionPtrCopy(void* p0, void* p1);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* AllocateRaw(ulong p0);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void* memmove(void* p0, void* p1, ulong p2);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	internal static extern unsafe void FillBytes(void* p0, ulong p1);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);

	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe int WideCharToMultiByte(uint p0, uint p1, char* p2, int p3, sbyte* p4, int p5, sbyte* p6, int* p7);

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int MultiByteToWideChar(uint p0, uint p1, sbyte* p2, int p3, char* p4, int p5);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern unsafe int strncpy_s(sbyte* p0, ulong p1, sbyte* p2, ulong p3);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int FreeLibrary(HINSTANCE__* p0);

	[SuppressUnmanagedCodeSecurity]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe HINSTANCE__* LoadLibraryW(char* p0);

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern unsafe void* _getFiberPtrId();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void _cexit();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void Sleep(uint p0);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	internal static extern void abort();

	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	internal static extern void __security_init_cookie();

	[DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	/// <summary>
	/// Returns _Where unchanged and allocates nothing. The size argument is ignored and the third
	/// argument only selects this overload, so the caller must supply memory of the right size.
	/// </summary>
	internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, i.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Linear scan that compares each list entry with (int)eType and stops at the first match. An
	/// empty list returns false. Example: for the list [3, 7] and eType 7, the first MoveNext lands
	/// on 3, the loop advances once to 7 and returns true; for eType 9 the second MoveNext fails
	/// and the method returns false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ContainsEntityType(A3DEEntityType eType, List<int> entityTypes)
	{
		using (List<int>.Enumerator enumerator = entityTypes.GetEnumerator())
		{
			if (enumerator.MoveNext())
			{
				while (enumerator.Current != (int)eType)
				{
                    bool flag1 = enumerator.MoveNext();
					if (!flag1) return false;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Moves the trailing parenthesised part of a name to the front and wraps the prefix in
	/// parentheses. Names that do not end in ')' come back unchanged. Example "Part(1)": the scan
	/// stops with num at 3, so the prefix is "Part", the inner text is "1" and the result is
	/// "1(Part)". Nesting is kept whole: "A(B(C))" becomes "B(C)(A)".
	/// </summary>
	internal static string MoveTrailingParenthesisToEnd(string name)
	{
		int num = name.Length - 1;
		int num2 = 0;
		// An empty name fails here, because index -1 throws IndexOutOfRangeException.
		if (name[num] != ')')
		{
			return name;
		}
		// Walks backwards counting ')' as +1 and '(' as -1 until the depth returns to 0, which
		// leaves num one position before the matching '('. If the final ')' has no matching '(',
		// the scan runs past the start of the string and indexing throws.
		do
		{
			if (name[num] == ')')
			{
				num2++;
			}
			else if (name[num] == '(')
			{
				num2--;
			}
			num--;
		}
		while (num2 > 0);
		string result, text;
		string text2 = ")";
		text = name.Substring(0, num + 1);
		result = "(";
		// The inner text starts at num + 2, just after '(', and has Length - num - 3 characters,
		// which drops the '(' and the final ')'. For "Part(1)" that is Substring(5, 1), giving
		// "1".
		return name.Substring(num + 2, name.Length + (-3 - num)) + result + text + text2;
	}

	[SpecialName]
	internal static unsafe std.cr* AssignCrRef(std.cr* a, std.cr* A_0)
	{
		return a;
	}

	[SpecialName]
	internal static unsafe std.ct* AssignCtRef(std.ct* a, std.ct* A_0)
	{
		return a;
	}

	[SpecialName]
	internal static unsafe std.cn* AssignCnRef(std.cn* a, std.cn* A_0)
	{
		return a;
	}

	[SpecialName]
	internal static unsafe std.co* AssignCoRef(std.co* a, std.co* A_0)
	{
		return a;
	}

	/// <summary>
	/// Destroy-then-maybe-free pattern: ReleaseLineLoop always runs, and only when the low bit of
	/// A_0 is set is the 24-byte block also returned through delete. The 24 bytes match the
	/// per-element size used by AllocateLineLoopArray. The pointer comes back in both cases, but it
	/// is no longer valid after delete.
	/// </summary>
	internal static unsafe void* DeleteLineLoop(LineLoop* a, uint A_0)
	{
		ReleaseLineLoop(a);
		if ((A_0 & 1u) != 0u)
		{
			delete(a, 24uL);
		}
		return a;
	}

	internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, f.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// A null pointer is skipped, so free is only called with a real address. FreePointer below
	/// does the same.
	/// </summary>
	internal static unsafe void FreeIfNotNull(void* ptr)
	{
        bool flag1 = ptr != null;
        if (flag1) free(ptr);
	}

	/// <summary>
	/// Turns a face key into a colour by splitting 262143 - faceKey into three base-64 digits.
	/// Example faceKey 0: num 262143 gives r 63 and remainder 4095, which gives g 63 and b 63, so
	/// the colour is (63/67, 63/67, 63/67). Key 1 lowers only b to 62, so consecutive keys step
	/// through blue first.
	/// </summary>
	internal static Color4f ColorFromFaceKey(int faceKey)
	{
		int num = 262143 - faceKey;
        int r = num / 4096;
		num += r * -4096;
        int num2 = num / 64;
		int num3 = num - num2 * 64;
		// Because each digit is at most 63, dividing by 67 keeps every component in [0, 63/67] for
		// keys 0 to 262143. Keys above 262143 make num negative and give negative components.
		return new Color4f((float)r / 67d, (float)num2 / 67d, (float)num3 / 67d);
	}

	/// <summary>
	/// Keeps the first face index recorded for a pid. A later call with the same pid is ignored
	/// instead of overwriting it or throwing from Dictionary.Add.
	/// </summary>
	internal static void AddFacePidIfAbsent(Dictionary<int, int> facePidToIndexMap, int facePid, int faceIndex)
	{
		if (!facePidToIndexMap.ContainsKey(facePid))
		{
			facePidToIndexMap.Add(facePid, faceIndex);
		}
	}

	/// <summary>
	/// Picks a strip face's colour in three tiers: a colour tied to a GD&amp;T face association
	/// (only when the export options ask for face associations and do not ask for the Reader 11
	/// optimisation), then the strip's own colour attribute, then the part default. face2ColorMap
	/// is shared across calls, so the same face gets the same colour in every strip and each new
	/// face gets the next colour in sequence.
	/// </summary>
	internal static Color4f ResolveFaceColor(Dictionary<CoreEntityId, Color4f> face2ColorMap, ICadProduct product, int partId, ITriStripFace stripFace, Color4f defaultPartColor, PrcExportOptions exportOptions)
	{
		if (!exportOptions.OptimizeGdtAssociationsForReader11 && exportOptions.IncludeGdtToFaceAssociation)
		{
			// Stays null unless some association matches this strip face. If several annotations
			// match, the last one visited decides the result.
			Color4f color4f = null;
			IEnumerator<ICadGdtAnnotation> enumerator = product.GdtAnnotationsNotDeleted.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ICadGdtAnnotation cadGdtAnnotation = enumerator.Current;
                    int? num1 = cadGdtAnnotation.GdtAssociationCount;
                    Console.WriteLine("pmi " + cadGdtAnnotation.PublishedName + " count " + num1);
                    IEnumerator<CoreEntityId> enumerator1 = cadGdtAnnotation.GdtAssociations.GetEnumerator();
                    try
                    {
                        while (enumerator1.MoveNext())
                        {
                            CoreEntityId current = enumerator1.Current;
                            // Only face associations whose entity id equals the strip face's pid
                            // are considered.
                            if (current.EntityType == EntityType.Face && current.EntityId == stripFace.FacePid)
                            {
                                ICadFace face = product.FindFaceByCoreEntityId(current);
                                // The face must exist and belong to partId, so a matching pid from
                                // another part never takes part in the colour choice.
                                if (face != null && face.OwnerPartId == partId)
                                {
                                    // A key that is already mapped reuses its colour and adds
                                    // nothing to the map.
                                    if (face2ColorMap.ContainsKey(current))
                                    {
                                        color4f = face2ColorMap[current];
                                    }
                                    else
                                    {
                                        bool duplicate = false;
                                        // When the id carries a non-empty occurrence breadcrumb,
                                        // any existing key with the same entity id and type lends
                                        // its colour, so several occurrences of one face share a
                                        // colour. If more than one key matches, the last one
                                        // enumerated wins.
                                        if (current.OccurrenceBreadcrumb.Count > 0)
                                        {
                                            foreach (CoreEntityId cor in face2ColorMap.Keys)
                                            {
                                                if (cor.EntityId == current.EntityId && cor.EntityType == current.EntityType)
                                                {
                                                    duplicate = true;
                                                    color4f = face2ColorMap[cor];
                                                }
                                            }
                                        }
                                        // New colours are numbered by the map's current Count. The
                                        // first face gets ColorFromFaceKey(0) and the next
                                        // ColorFromFaceKey(1). Shared-colour entries also raise
                                        // Count, so after two new faces and one shared occurrence
                                        // the next new face uses key 3.
                                        if (!duplicate)
                                            color4f = ColorFromFaceKey(face2ColorMap.Count);
                                        // The ContainsKey test above guarantees this key is
                                        // absent, so Add cannot throw for a duplicate. The
                                        // shared-colour case also stores its entry, so later
                                        // lookups for this exact id hit the fast path.
                                        face2ColorMap.Add(current, color4f);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        if (enumerator1 != null)
                            enumerator1.Dispose();
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                    enumerator.Dispose();
            }

            if (color4f != null)
            {
              return color4f;
            }
        }
        // Used when GD&T colouring is off or nothing matched: the strip's own colour if it has
        // one, otherwise the part default.
        if (stripFace.HasColorAttribute)
        {
            return stripFace.Color;
        }
        return defaultPartColor;
    }

    /// <summary>
    /// Returns true as soon as any group has the PolySegments primitive type, and false for an
    /// empty group list. Each group is cast to PrimitiveGroup, so any other IPrimitiveGroup
    /// implementation makes the cast throw InvalidCastException.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool HasTriStripGroup(IPrimitives primitives)
    {
        IEnumerator<IPrimitiveGroup> enumerator;
        
        enumerator = primitives.PrimitiveGroups.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                if (((PrimitiveGroup)enumerator.Current).GroupPrimitiveType == PrimitiveType.PolySegments)
                {
                    return true;
                }
            }
        }
        finally
        {
            if (enumerator != null)
                enumerator.Dispose();
        }
        return false;
    }

    /// <summary>
    /// Returns the colour of the first primitive group of the geometry's visual representation, or
    /// null when it has no groups. Later groups are never looked at.
    /// </summary>
    internal static Color4f GetFirstGroupColor(ICadSupplementalGeometry sg)
    {
        IEnumerator<IPrimitiveGroup> enumerator;

        enumerator = sg.VisualRepresentation.PrimitiveGroups.GetEnumerator();
        try
        {
            if (enumerator.MoveNext())
                return enumerator.Current.Color;
        }
        finally
        {
            if (enumerator != null)
                enumerator.Dispose();
        }
        return null;
    }

    /// <summary>
    /// Writes the result of bqb for msg to the console as one line.
    /// </summary>
    internal static unsafe void PrintMessage(sbyte* msg)
	{
		Console.WriteLine(bqb(msg));
	}

	/// <summary>
	/// Widens the 32-bit size to ulong and passes it straight to malloc, with no zero-size or
	/// overflow handling of its own.
	/// </summary>
	internal static unsafe void* AllocateSized(uint size)
	{
		return malloc(size);
	}

	/// <summary>
	/// Packs a part id and face index into one key as partId * 100000 + faceIndex, for example part
	/// 3, face 42 gives 300042. Face indexes of 100000 or more run into the next part's range, and
	/// the int product wraps before the uint cast for part ids above 21474.
	/// </summary>
	internal static uint MakeFaceKey(int faceIndex, int partId)
	{
        int num = faceIndex;
        int num2 = partId;
		return (uint)(num2 * 100000 + num);
	}

	/// <summary>
	/// Searches only the direct instances of the root assembly and returns the first one whose
	/// referenced entity has the component's Id. It returns null when no instance matches or the
	/// assembly has none.
	/// </summary>
	internal static ICadInstance FindInstanceByComponent(ICadDocument inCadDocument, ICadDagComponent rootCadComponent)
	{
        IEnumerator<ICadInstance> enumerator;
        
		enumerator = inCadDocument.GetProduct().RootAssembly.Instances.GetEnumerator();
        try
        {
            if (enumerator.MoveNext())
            {
                while (true)
                {
                    ICadInstance current = enumerator.Current;
                    if (current.ReferencedEntity.Id == rootCadComponent.Id)
                    {
                        return current;
                    }
                    else
                    {
                        if (!enumerator.MoveNext())
                            break;
                    }
                }
            }
        }
        finally
        {
            if (enumerator != null)
                enumerator.Dispose();
        }
        return null;
    }

    internal static unsafe void DestroyCe(std.ce* a)
	{
	}

	internal static unsafe void DestroyCf(std.cf* a)
	{
	}

	/// <summary>
	/// Reinterprets the et block as fd so that the shared ConstructRange routine fills it, then
	/// returns the original pointer for chaining. ConstructRangeEv does the same for ev.
	/// </summary>
	internal static unsafe std.et* ConstructRangeEt(std.et* a, std.ey* A_0, std.ez* A_1)
	{
		ConstructRange((std.fd*)a, A_0, A_1);
		return a;
	}

	internal static unsafe std.ev* ConstructRangeEv(std.ev* a, std.ey* A_0, std.ez* A_1)
	{
		ConstructRange((std.fd*)a, A_0, A_1);
		return a;
	}

	/// <summary>
	/// Reinterprets bt as ce and forwards to ConvertCeToCoAlt, which simply casts to co. The
	/// pointer value never changes.
	/// </summary>
	internal static unsafe std.co* ConvertBtToCo(std.bt* a)
	{
		return ConvertCeToCoAlt((std.ce*)a);
	}

	internal static unsafe void DestroyBxty(std.cf._Bxty* a)
	{
	}

	[SpecialName]
	internal static unsafe std.fb* AssignFb(std.fb* a, std.fb* A_0)
	{
		return a;
	}

	/// <summary>
	/// Hands byv the capacity plus one, so a buffer recorded with capacity 15 is released with a
	/// count of 16.
	/// </summary>
	internal static unsafe void DeallocateBuffer(std.co* _Al, sbyte* _Old_ptr, ulong _Capacity)
	{
		byv(_Al, _Old_ptr, _Capacity + 1);
	}

	/// <summary>
	/// Copies one byte from _Right to _Left. Both checks call IsManagedCodeAllowed, which returns
	/// false, so the direct *_Left = *_Right assignment is the path taken. The other branch reaches
	/// the same single-byte copy through AssignSbyte.
	/// </summary>
	internal static unsafe void CopyCharSafe(sbyte* _Left, sbyte* _Right)
	{
		if (IsManagedCodeAllowed())
		{
			if (IsManagedCodeAllowed())
			{
				AssignSbyte(IdentitySbyte(_Left), _Right);
			}
			else
			{
				*_Left = *_Right;
			}
		}
		else
		{
			*_Left = *_Right;
		}
	}

	/// <summary>
	/// Single-check form of CopyCharSafe: it copies one byte either through AssignSbyte or by
	/// direct assignment, and both give the same result.
	/// </summary>
	internal static unsafe void CopyCharIfManaged(sbyte* _Left, sbyte* _Right)
	{
		if (IsManagedCodeAllowed())
		{
			AssignSbyte(IdentitySbyte(_Left), _Right);
		}
		else
		{
			*_Left = *_Right;
		}
	}

	/// <summary>
	/// Reinterprets fy as fu and releases it through ReleaseFu. ReleaseGr and ReleaseJn below
	/// follow the same cast-and-forward pattern for their types.
	/// </summary>
	internal static unsafe void ReleaseFy(std.fy* a)
	{
		ReleaseFu((std.fu*)a);
	}

	internal static unsafe std.co* ConvertBtToCoAlt(std.bt* a)
	{
		return ConvertCeToCo((std.ce*)a);
	}

	/// <summary>
	/// AssignGe and AssignGf both reinterpret the target as gh, run the shared AssignRange, and
	/// return the original pointer so calls can be chained.
	/// </summary>
	internal static unsafe std.ge* AssignGe(std.ge* a, std.ff* A_0, std.fe* A_1)
	{
		AssignRange((std.gh*)a, A_0, A_1);
		return a;
	}

	internal static unsafe std.gf* AssignGf(std.gf* a, std.ff* A_0, std.fe* A_1)
	{
		AssignRange((std.gh*)a, A_0, A_1);
		return a;
	}

	internal static unsafe void ReleaseGr(std.gr* a)
	{
		ReleaseGo((std.go*)a);
	}

	/// <summary>
	/// Same destroy-then-maybe-free pattern as DeleteLineLoop, with a 32-byte block: ReleaseEu
	/// always runs, and delete runs only when bit 0 of A_0 is set.
	/// </summary>
	internal static unsafe void* DeleteEu(std.eu* a, uint A_0)
	{
		ReleaseEu(a);
		if ((A_0 & 1u) != 0u)
		{
			delete(a, 32uL);
		}
		return a;
	}

	internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, v.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Always returns false, which decides the branch taken in CopyCharSafe and CopyCharIfManaged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsManagedCodeAllowed()
	{
		return false;
	}

	/// <summary>
	/// Returns _Where unchanged and ignores _Size, so the caller owns the storage.
	/// </summary>
	internal static unsafe void* PlacementNewRaw(ulong _Size, void* _Where)
	{
		return _Where;
	}

	/// <summary>
	/// Scales the displacement by param * scaleFactor before ScaleAndAdd combines it with origin,
	/// so param 2 with scale 0.5 moves by the same amount as param 1 with scale 1.
	/// </summary>
	internal static Vector3d OffsetPointAlongDirection(Vector3d origin, Vector3d direction, double param, double scaleFactor)
	{
		return origin.ScaleAndAdd(direction, param * scaleFactor);
	}

	/// <summary>
	/// True when the cross product of v1 and v2 is parallel to n as judged by IsParallel, meaning n
	/// is perpendicular to both input vectors.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AreCoplanarWithNormal(Vector3d v1, Vector3d v2, Vector3d n)
	{
		return v1.Cross(v2).IsParallel(n);
	}

	/// <summary>
	/// Tests whether the fourth point lies on the plane through the first three. Points beyond the
	/// fourth are ignored, and fewer than four points throw IndexOutOfRangeException.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ArePlanar(Vector3d[] pts)
	{
        Vector3d pt;
		Vector3d vector3d1 = (Vector3d) null;
        Plane3d plane3d;
        plane3d = new Plane3d(pts[0], pts[1], pts[2]);
        // A normal shorter than 1e-6 means the first three points give no usable plane, for
        // example when they are collinear, and the quad counts as not planar.
        if (plane3d.NormalVector.Length() < 1E-06)
            return false;
        pt = pts[3];
        vector3d1 = (Vector3d) null;
        // The value returned by ProjectPointOntoPlane must be within 1e-4 in absolute size for the
        // fourth point to count as on the plane.
        return Math.Abs(plane3d.ProjectPointOntoPlane(pt, ref vector3d1)) < 1E-04;
	}

	/// <summary>
	/// Exchanges the two caller variables through the ref parameters. No Vector3d object is
	/// changed.
	/// </summary>
	internal static void SwapVectors(ref Vector3d p1, ref Vector3d p2)
	{
		Vector3d vector3d = p1;
		p1 = p2;
		p2 = vector3d;
	}

	/// <summary>
	/// Returns the four corners in an order that matches a reference winding. The default output is
	/// the input order 0,1,2,3. If the first test fails and the second passes, corners 2 and 3 are
	/// swapped (output 0,1,3,2). Otherwise corners 0 and 3 are swapped (output 3,1,2,0).
	/// </summary>
	internal static Vector3d[] OrderQuadPoints(Vector3d[] pts)
	{
		Vector3d p = pts[0];
		Vector3d p2 = pts[1];
        Vector3d p3;
        Vector3d p4;
		Vector3d vector3d1;
		Vector3d vector3d_1;
		p4 = pts[2];
		p3 = pts[3];
		Vector3d vector3d4 = new Vector3d(p, p2);
		Vector3d vector3d5 = new Vector3d(p, p4);
		Vector3d vector3d6 = new Vector3d(p2, p4);
		vector3d_1 = new Vector3d(p2, p3);
		vector3d1 = new Vector3d(p4, p3);
		// The reference normal comes from the first three corners: the cross product of the 0-1
		// and 1-2 edge vectors, normalised.
		Vector3d vector3d7 = vector3d4.Cross(vector3d6).NormalizeInPlace();
		// If the triangle 0,2,3 turns the same way as the reference, the input order is kept.
		if (!vector3d5.Cross(vector3d1).IsParallel(vector3d7))
		{
			// Otherwise, if the triangle 0,1,3 matches the reference, swapping p3 and p4 puts
			// corner 3 before corner 2 in the output.
			if (vector3d4.Cross(vector3d_1).IsParallel(vector3d7))
			{
				Vector3d vector3d = p3;
				p3 = p4;
				p4 = vector3d;
			}
			else
			{
				// Neither test matched, so corners 0 and 3 trade places instead.
				Vector3d vector3d2 = p;
				p = p3;
				p3 = vector3d2;
			}
		}
        Vector3d[] result;
		result = new Vector3d[4];
		result[0] = p;
		result[1] = p2;
		result[2] = p4;
		result[3] = p3;
		return result;
	}

	/// <summary>
	/// Counts only supplemental geometry whose type value is 305 or 300. Any other type is skipped,
	/// and an empty collection gives 0.
	/// </summary>
	internal static int CountSupplementalGeometry(ICadDagComponent component)
	{
		IEnumerator<ICadSupplementalGeometry> enumerator;

		int num = 0;
		enumerator = component.SupplementalGeometry.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				ICadSupplementalGeometry current = enumerator.Current;
				if ((int)current.SupplementalGeometryType == 305 || (int)current.SupplementalGeometryType == 300)
				{
					num++;
				}
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		return num;
	}

	/// <summary>
	/// Creates the geometry first, gives it the name read from the native entity (after
	/// CorrectDefaultCatiaName) as both PublishedName and Name, and only then adds it to the
	/// parent, so it is already fully named when it is attached.
	/// </summary>
	internal static unsafe ICadSupplementalGeometry CreateNamedGeometry(ICadDagComponent parentComponent, void* pEntity, SupplementalGeometryType type)
	{
        ICadSupplementalGeometry supplementalGeometry;
		string text = CPrcUtil.GetName(pEntity);
		text = CPrcUtil.CorrectDefaultCatiaName(text);
		supplementalGeometry = parentComponent.CreateCadGeometry(null, type);
		supplementalGeometry.PublishedName = text;
		((ICadEntity)supplementalGeometry).Name = text;
		parentComponent.AddGeometry(supplementalGeometry);
		return supplementalGeometry;
	}

	/// <summary>
	/// Replaces each corner in place. vector3d2 accumulates the four corners through Add and
	/// AddInPlace, and each corner becomes vector3d2 plus the unit direction from vector3d2 towards
	/// that corner scaled by 0.7071067811865475 (√2/2).
	/// </summary>
	internal static void OffsetQuadCorners(Vector3d[] points)
	{
		Vector3d vector3d = points[0].Add(points[1]);
        Vector3d vector3d2 = vector3d.AddInPlace(points[2]).AddInPlace(points[3]);
        // All four offset directions are worked out before any entry of points is overwritten, so
        // each offset is based on the original corners and not on corners that were already moved.
        Vector3d vector3d3 = points[0].Subtract(vector3d2).NormalizeInPlace().ScaleInPlace(0.7071067811865475);
        Vector3d vector3d4 = points[1].Subtract(vector3d2).NormalizeInPlace().ScaleInPlace(0.7071067811865475);
        Vector3d vector3d5 = points[2].Subtract(vector3d2).NormalizeInPlace().ScaleInPlace(0.7071067811865475);
        Vector3d vector3d6 = points[3].Subtract(vector3d2).NormalizeInPlace().ScaleInPlace(0.7071067811865475);
        Vector3d vector3d7 = vector3d2.Add(vector3d3);
		points[0] = vector3d7;
        Vector3d vector3d8 = vector3d2.Add(vector3d4);
		points[1] = vector3d8;
        Vector3d vector3d9 = vector3d2.Add(vector3d5);
		points[2] = vector3d9;
        Vector3d vector3d10 = vector3d2.Add(vector3d6);
		points[3] = vector3d10;
	}

	/// <summary>
	/// Rebuilds the vertex and normal lists through the matrix and swaps them into the primitives.
	/// Positions use TransformPosition and normals use TransformNormal, so normals are handled as
	/// directions and not moved as points.
	/// </summary>
	internal static void TransformPrimitives(IPrimitives primitives, Matrix4x4 transform)
	{
        Vector3d vector3d;
        Vector3d vector3d2;
        IEnumerator<ImmutablePrimitiveCoord> enumerator;
        IEnumerator<ImmutablePrimitiveCoord> enumerator2;

        // The lists are sized ahead from VertexCount and NormalCount, so appending does not
        // trigger repeated growth.
        List<Coords3f> list = new List<Coords3f>(primitives.VertexCount);
		List<Coords3f> list2 = new List<Coords3f>(primitives.NormalCount);
		vector3d2 = new Vector3d();
		enumerator = primitives.Vertices.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
                ImmutablePrimitiveCoord current = enumerator.Current;
				vector3d2.X = current.X;
				vector3d2.Y = current.Y;
				vector3d2.Z = current.Z;
				// One scratch vector is refilled for every coordinate and then replaced by the
				// transform result. Results are stored narrowed to float.
				vector3d2 = transform.TransformPosition(vector3d2);
                Coords3f coords3f = (Coords3f) new ImmutablePrimitiveCoord((float) vector3d2.X, (float) vector3d2.Y, (float) vector3d2.Z);
				list.Add(coords3f);
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		vector3d = new Vector3d();
		enumerator2 = primitives.Normals.GetEnumerator();
		try
		{
			while (enumerator2.MoveNext())
			{
                ImmutablePrimitiveCoord current2 = enumerator2.Current;
				vector3d.X = current2.X;
				vector3d.Y = current2.Y;
				vector3d.Z = current2.Z;
				vector3d = transform.TransformNormal(vector3d);
                Coords3f coords3f2 = (Coords3f) new ImmutablePrimitiveCoord((float) vector3d.X, (float) vector3d.Y, (float) vector3d.Z);
				list2.Add(coords3f2);
			}
		}
		finally
		{
			if (enumerator2 != null)
			{
				enumerator2.Dispose();
			}
		}
		// Both lists are complete before anything is replaced, so an exception during either
		// enumeration leaves the primitives unchanged.
		primitives.ReplaceVertices(list);
		primitives.ReplaceNormals(list2);
	}

	/// <summary>
	/// Returns whatever bti produces for this curve, including null.
	/// </summary>
	internal static unsafe ICadSupplementalGeometry TryCreateSupplementalGeometry(ICadDagComponent component, void* pRICurve, double scaleFactor, Matrix4x4 mirrorTransform)
	{
		ICadSupplementalGeometry cadSupplementalGeometry = bti(component, pRICurve, scaleFactor, mirrorTransform);
        if (cadSupplementalGeometry != null)
            return cadSupplementalGeometry;
		return null;
	}

	/// <summary>
	/// Two points count as far apart once their distance reaches 19999.0. A distance of exactly
	/// 19999.0 already returns true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AreFarApart(Vector3d pt1, Vector3d pt2)
	{
		return pt1.DistanceBetween(pt2) >= 19999.0;
	}

	/// <summary>
	/// Returns its argument unchanged. The Forward, Identity, Dereference-free pass-through helpers
	/// below do the same for their own pointer types and change no memory.
	/// </summary>
	internal static unsafe std.NativeBlock24A* ForwardCk(std.NativeBlock24A* _Val)
	{
		return _Val;
	}

	internal static unsafe std.NativeBlock24B* ForwardCl(std.NativeBlock24B* _Val)
	{
		return _Val;
	}

	internal static unsafe LineLoop** ForwardLineLoopPtr(LineLoop** _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.cr* ForwardCr(std.cr* _Arg)
	{
		return _Arg;
	}

	internal static unsafe LineLoop** ForwardLineLoopPtrAlt(LineLoop** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Point2f** ForwardPoint2fPtr(Point2f** _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.ct* ForwardCt(std.ct* _Arg)
	{
		return _Arg;
	}

	internal static unsafe Point2f** ForwardPoint2fPtrAlt(Point2f** _Arg)
	{
		return _Arg;
	}

	internal static unsafe LineLoop* ForwardLineLoop(LineLoop* _Arg)
	{
		return _Arg;
	}

	internal static unsafe Point2f* ForwardPoint2f(Point2f* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, p.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal static double AbsoluteValue(double _Xx)
	{
		return Math.Abs(_Xx);
	}

	/// <summary>
	/// Hands the exception_ptr storage to the CRT's __ExceptionPtrDestroy. The block must not be
	/// used as a live exception_ptr afterwards.
	/// </summary>
	internal static unsafe void DestroyExceptionPtr(std.exception_ptr* a)
	{
		__ExceptionPtrDestroy(a);
	}

	internal static long MaxInt64()
	{
		return 9223372036854775807L;
	}

	[SpecialName]
	internal static unsafe std.ba* AssignBa(std.ba* a, std.ba* A_0)
	{
        return a;
	}

	/// <summary>
	/// Unlike AllocateBytesSized, this sends every size to AllocateRaw, including sizes of 4096
	/// bytes or more and zero.
	/// </summary>
	internal static unsafe void* AllocateBytes(ulong _Bytes)
	{
		return AllocateRaw(_Bytes);
	}

	internal static unsafe void ResetContainerBase(std._Container_base0* a)
	{
	}

	internal static unsafe void AssignContainerBase(std._Container_base0* a, std._Container_base0* A_0)
	{
	}

	internal static unsafe void AssignContainerAllocator(std._Container_base0* a, std._Fake_allocator* A_0)
	{
	}

	internal static unsafe void ResetIteratorBase(std._Iterator_base0* a, void* A_0)
	{
	}

	/// <summary>
	/// Copies the first 8 bytes of _Right into a and returns a, so only the leading pointer-sized
	/// field is assigned.
	/// </summary>
	internal static unsafe std._Iterator_base12* AssignIteratorBase12(std._Iterator_base12* a, std._Iterator_base12* _Right)
	{
		*(long*)a = *(long*)_Right;
		return a;
	}

	internal static unsafe std._Fake_proxy_ptr_impl* InitProxyPtr(std._Fake_proxy_ptr_impl* a, std._Fake_allocator* A_0, std._Container_base0* A_1)
	{
		return a;
	}

	internal static unsafe void ResetProxyPtr(std._Fake_proxy_ptr_impl* a)
	{
	}

	internal static unsafe sbyte* GetCtime64(long* _Time)
	{
		return _ctime64(_Time);
	}

	/// <summary>
	/// Reinterprets jn as jo and destroys it through DestroyJo.
	/// </summary>
	internal static unsafe void ReleaseJn(std.jn* a)
	{
		DestroyJo((std.jo*)a);
	}

	/// <summary>
	/// Passes the size straight to malloc. FreePointer below is the matching null-tolerant release.
	/// </summary>
	internal static unsafe void* AllocateUi(ulong uiSize)
	{
		return malloc(uiSize);
	}

	internal static unsafe void FreePointer(void* ptr)
	{
		if (ptr != null)
		{
			free(ptr);
		}
	}

	/// <summary>
	/// Projects every vertex of every annotation's visual representation onto the normalised axis
	/// and writes the lowest and highest projections through min and max. With no vertices at all,
	/// min stays +∞ and max stays -∞, which callers can use to spot an empty set.
	/// </summary>
	internal static unsafe void ComputeAxisExtent(List<ICadGdtAnnotation> annotations, Vector3d axis, float* min, float* max)
	{
		// Normalising first makes each projection a distance along the axis. For axis (0,0,2) and
		// a vertex at z = 5, the value is 5 and not 10.
		axis = axis.Normalize();
		*min = float.PositiveInfinity;
		*max = float.NegativeInfinity;
        foreach (ICadGdtAnnotation annotation in annotations)
        {
            IEnumerator<ImmutablePrimitiveCoord> enumerator;
            enumerator = annotation.VisualRepresentation.Vertices.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ImmutablePrimitiveCoord coord = enumerator.Current;
                    // The axis components are rounded to float before the dot product, and the sum
                    // is stored as float, so the extent has single-precision accuracy.
                    float pointInSplitDirection = (float) (coord.X * (double) (float) axis.X + coord.Y * (double) (float) axis.Y + coord.Z * (double) (float) axis.Z);
                    if ((double) pointInSplitDirection < (double) *min)
                        *min = pointInSplitDirection;
                    if ((double) pointInSplitDirection > (double) *max)
                        *max = pointInSplitDirection;
                }
            }
            finally
            {
                if (enumerator != null)
                    enumerator.Dispose();
            }
        }
    }

    /// <summary>
    /// Marks every fingerprint in itemsToShow as shown in the view through CPrcUtil.SetShowInView.
    /// An empty list changes nothing.
    /// </summary>
    internal static void ShowViews(INamedView view, List<ICoreFingerprint> itemsToShow)
	{
		List<ICoreFingerprint>.Enumerator enumerator = itemsToShow.GetEnumerator();
		if (enumerator.MoveNext())
		{
			while (true)
			{
				CPrcUtil.SetShowInView(view, enumerator.Current, true);
				if (!enumerator.MoveNext())
				{
					break;
				}
			}
		}
	}

    /// <summary>
    /// Appends one strip vertex. norIndex and posIndex are offsets into flat x,y,z arrays, so
    /// dividing by 3 gives the entry index, and *vertIndex is pushed onto the strip and then
    /// advanced.
    /// </summary>
    internal static unsafe void AddTriStripVertex(IPartMesh mesh, TriStrip triStrip, int norIndex, int posIndex, int* vertIndex)
    {
        // Offsets must be below three times the list count. With 4 normals, offset 11 passes and
        // maps to entry 3, while offset 12 is reported and raised through _CxxThrowException.
        if (norIndex >= mesh.NormalList.Count * 3)
        {
            CPrcModel.PrintLine("Bad normal index " + norIndex);
            _CxxThrowException((void*)null, (_s__ThrowInfo*)null);
        }
        if (posIndex >= mesh.PositionList.Count * 3)
        {
            CPrcModel.PrintLine("Bad position index " + posIndex);
            _CxxThrowException((void*)null, (_s__ThrowInfo*)null);
        }
        // Both maps gain one entry per call and the counter advances by one, so the strip's vertex
        // numbers keep pointing at the matching map entries as long as the caller starts
        // *vertIndex at the maps' current count.
        mesh.Vertex2NormalMap.Add(norIndex / 3);
        mesh.Vertex2PositionMap.Add(posIndex / 3);
        triStrip.vertexList.Add(*vertIndex);
        *vertIndex = *vertIndex + 1;
    }

    /// <summary>
    /// Sends each line loop through the native TextRenderer, collects the renderer's output points
    /// into one PolySegments group, then adds the original lines as separate PolyLine index lists.
    /// Both groups come from NewOrReusePrimitiveGroup with the same colour.
    /// </summary>
    internal static unsafe void WriteLinesToPrimitives(IPrimitives primitives, List<List<Vector3d>> lines, TextRenderer* textRenderer, Color4f color)
    {
        // A null line list adds nothing and makes no renderer calls.
        if (lines == null)
            return;
        // Order of calls on the renderer: BeginTextRender once, then a
        // BeginLineLoop/AddTextPoint.../EndLineLoop pair for each line, then BeginTextBatch before
        // any results are read.
        BeginTextRender(textRenderer);
        List<Vector3d>.Enumerator enumerator;
        foreach (List<Vector3d> list in lines)
        {
            BeginLineLoop(textRenderer);
            enumerator = list.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    Vector3d current = enumerator.Current;
                    float y0 = (float) current.Z;
                    float y1 = (float) current.Y;
                    float x = (float) current.X;
                    // Points are passed as X, Y, Z in that order despite the local variable names.
                    AddTextPoint(textRenderer, x, y1, y0);
                }
                while (enumerator.MoveNext());
            }
            EndLineLoop(textRenderer);
        }
        BeginTextBatch(textRenderer);
        List<int> intList = new List<int>();
        // GetLineCount is evaluated again on every pass, and each output point becomes a new
        // vertex in primitives.
        for (int index = 0; index < GetLineCount(textRenderer); ++index)
        {
            // Axes are exchanged on the way back: the vertex x comes from GetLineZ and z from
            // GetLineX, while y comes from GetLineY.
            float y = GetLineY(textRenderer, index);
            float x = GetLineZ(textRenderer, index);
            float z = GetLineX(textRenderer, index);
            intList.Add(primitives.AddVertex(x, y, z));
        }
        // All renderer points go into one index list of the PolySegments group.
        primitives.NewOrReusePrimitiveGroup(PrimitiveType.PolySegments, color).AddVertexIndexList2(intList);
        // Each input line becomes its own index list in the PolyLine group with its original
        // coordinates. These vertices are added again and are not shared with the PolySegments
        // points.
        IPrimitiveGroup primitiveGroup = primitives.NewOrReusePrimitiveGroup(PrimitiveType.PolyLine, color);
        foreach (List<Vector3d> list in lines)
        {
            intList = new List<int>();
            enumerator = list.GetEnumerator();
            if (enumerator.MoveNext())
            {
                do
                {
                    Vector3d current = enumerator.Current;
                    float z = (float) current.Z;
                    float y = (float) current.Y;
                    float x = (float) current.X;
                    intList.Add(primitives.AddVertex(x, y, z));
                }
                while (enumerator.MoveNext());
            }
            primitiveGroup.AddVertexIndexList2(intList);
        }
    }

    /// <summary>
    /// Orders points by Y, highest first, and then by X, lowest first. Example: Y 5 against Y 3
    /// gives -1, so the Y 5 point sorts first; equal Y with X 1 against X 2 also gives -1.
    /// </summary>
    internal static int CompareTuplePoints(Tuple<Vector3d, string> a, Tuple<Vector3d, string> b)
	{
        double num1 = a.Item1.Y - b.Item1.Y;
        double num2;
        // Y values are compared for exact equality, so points whose Y differs by any amount are
        // never ordered by X.
        if (num1 == 0.0)
        {
            num2 = a.Item1.X - b.Item1.X;
            return num2 == 0.0 ? 0 : num2 > 0.0 ? 1 : -1;
        }
		return num1 > 0.0 ? -1 : 1;
	}

	/// <summary>
	/// One unsigned comparison covers the inclusive range 10111 to 10130: 10130 - 10111 = 19
	/// passes, 10131 gives 20 and fails, and 10110 wraps to uint.MaxValue and fails.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsEntityTypeInRange(A3DEEntityType eType)
	{
		return (uint)((int)eType - 10111) <= 19u;
	}

	/// <summary>
	/// Maps a markup type, and for some types its subtype, to a GdtType value after writing both
	/// numbers to the console. Types not listed fall through to 666.
	/// </summary>
	internal static GdtType MapMarkupType(A3DEMarkupType eType, A3DEMarkupSubType eSubTyp)
	{
        string text1;
        string text2;
        int num;
		num = (int)eType;
        text1 = num.ToString();
        Console.WriteLine("eType " + text1);
        num = (int)eSubTyp;
        text2 = num.ToString();
        Console.WriteLine(" eSubTyp " + text2);
        switch ((int)eType)
        {
            case 1:
                return (GdtType) 300;
            case 2:
                return (GdtType) 301;
            case 7:
                // For type 7, subtype 2 gives 303, and subtype 1 or any other subtype gives 314.
                // Types 13 and 15 below follow the same shape.
                if ((int)eSubTyp != 1)
                {
                    if ((int)eSubTyp == 2)
                        return (GdtType) 303;
                }
                return (GdtType) 314;
            case 9:
                return (GdtType) 302;
            case 12:
                return (GdtType) 306;
            case 13:
                // For type 13, subtype 2 gives 305 and every other subtype gives 304.
                if ((int)eSubTyp != 1)
                {
                    if ((int)eSubTyp == 2)
                        return (GdtType) 305;
                }
                return (GdtType) 304;
            case 14:
                return (GdtType) 316;
            case 15:
                // For type 15, subtype 5 gives 315 and every other subtype gives 313.
                if ((int)eSubTyp != 1)
                {
                    if ((int)eSubTyp == 5)
                        return (GdtType) 315;
                }
                return (GdtType) 313;
        }
		return (GdtType) 666;
	}

	/// <summary>
	/// Display name for each dimension type. Values without a case, including any added to the enum
	/// later, give "Unknown".
	/// </summary>
	internal static string DimensionTypeName(EA3DMDDimensionType type)
	{
		switch (type)
		{
		case EA3DMDDimensionType.A3D_MD_DISTANCE:
			return "Distance";
		case EA3DMDDimensionType.A3D_MD_DISTANCE_OFFSET:
			return "Distance Offset";
		case EA3DMDDimensionType.A3D_MD_LENGTH:
			return "Length";
		case EA3DMDDimensionType.A3D_MD_LENGTH_CURVILINEAR:
			return "Length Curvilinear";
		case EA3DMDDimensionType.A3D_MD_ANGLE:
			return "Angle";
		case EA3DMDDimensionType.A3D_MD_RADIUS:
			return "Radius";
		case EA3DMDDimensionType.A3D_MD_RADIUS_TANGENT:
			return "Radius Tangent";
		case EA3DMDDimensionType.A3D_MD_RADIUS_CYLINDER:
			return "Radius Cylinder";
		case EA3DMDDimensionType.A3D_MD_RADIUS_EDGE:
			return "Radius Edge";
		case EA3DMDDimensionType.A3D_MD_DIAMETER:
			return "Diameter";
		case EA3DMDDimensionType.A3D_MD_DIAMETER_TANGENT:
			return "Diameter Tangent";
		case EA3DMDDimensionType.A3D_MD_CYLINDER:
			return "Cylinder";
		case EA3DMDDimensionType.A3D_MD_EDGE:
			return "Edge";
		case EA3DMDDimensionType.A3D_MD_CONE:
			return "Cone";
		case EA3DMDDimensionType.A3D_MD_CHAMFER:
			return "Chamfer";
		case EA3DMDDimensionType.A3D_MD_SLOPE:
			return "Slope";
		default:
			return "Unknown";
		}
	}

	/// <summary>
	/// Display name for each GD&amp;T type. The line-profile value is shown as "Linear Profile",
	/// and unlisted values give "Unknown".
	/// </summary>
	internal static string GdtTypeName(EA3DGDTType type)
	{
		switch (type)
		{
		case EA3DGDTType.A3D_GDT_NONE:
			return "None";
		case EA3DGDTType.A3D_GDT_STRAIGHTNESS:
			return "Straightness";
		case EA3DGDTType.A3D_GDT_FLATNESS:
			return "Flatness";
		case EA3DGDTType.A3D_GDT_CIRCULARITY:
			return "Circularity";
		case EA3DGDTType.A3D_GDT_CYLINDRICITY:
			return "Cylindricity";
		case EA3DGDTType.A3D_GDT_LINE_PROFILE:
			return "Linear Profile";
		case EA3DGDTType.A3D_GDT_SURFACE_PROFILE:
			return "Surface Profile";
		case EA3DGDTType.A3D_GDT_ANGULARITY:
			return "Angularity";
		case EA3DGDTType.A3D_GDT_PERPENDICULARITY:
			return "Perpendicularity";
		case EA3DGDTType.A3D_GDT_PARALLELISM:
			return "Parallelism";
		case EA3DGDTType.A3D_GDT_POSITION:
			return "Position";
		case EA3DGDTType.A3D_GDT_CONCENTRICITY:
			return "Concentricity";
		case EA3DGDTType.A3D_GDT_SYMMETRY:
			return "Symmetry";
		case EA3DGDTType.A3D_GDT_CIRCULAR_RUNOUT:
			return "Circular Runout";
		case EA3DGDTType.A3D_GDT_TOTAL_RUNOUT:
			return "Total Runout";
		default:
			return "Unknown";
		}
	}

	/// <summary>
	/// The case values are circled-capital-letter symbols, each mapped to the name of a
	/// material-condition modifier. Any other character gives "Unknown".
	/// </summary>
	internal static string MaterialConditionName([MarshalAs(UnmanagedType.U2)] char c)
	{
		switch (c)
		{
		case '\u24BB':
			return "Free State";
		case '\u24C1':
			return "Least Material Condition";
		case '\u24C2':
			return "Maximum Material Condition";
		case '\u24C5':
			return "Projected Tolerance Zone";
		case '\u24C8':
			return "Regardless of Feature Size";
		case '\u24C9':
			return "Tangent Plane";
		case '\u24CA':
			return "Unequal Bilateral";
		default:
			return "Unknown";
		}
	}

	/// <summary>
	/// Returns a new list of the product's imported views whose ActionId equals importActionId, in
	/// enumeration order. An empty list means none matched.
	/// </summary>
	internal static List<INamedView> GetImportedViewsByAction(ICadDocument cadDoc, int importActionId)
	{
        IEnumerator<INamedView> enumerator;
        
        List<INamedView> result;
		enumerator = cadDoc.GetProduct().ImportedViews.GetEnumerator();
		result = new List<INamedView>();
		try
		{
			while (enumerator.MoveNext())
			{
                INamedView current = enumerator.Current;
				if (((ICadEntity)current).ActionId == importActionId)
				{
					result.Add(current);
				}
			}
		}
		finally
		{
			if (enumerator != null)
			{
				enumerator.Dispose();
			}
		}
		return result;
	}

	internal static unsafe void DestroyCc(std.cc* a)
	{
	}

	internal static unsafe void DestroyCd(std.cd* a)
	{
	}

	internal static unsafe std.cr* AssignCrAl(std.cr* a, std.cr* _Al)
	{
		return a;
	}

	internal static unsafe std.ct* AssignCtAl(std.ct* a, std.ct* _Al)
	{
		return a;
	}

	/// <summary>
	/// Reinterprets the pointer as cn without changing its value. The other Convert helpers below
	/// do the same for their type pairs.
	/// </summary>
	internal static unsafe std.cn* ConvertBuToCn(std.bu* a)
	{
		return (std.cn*)a;
	}

	internal static unsafe void DestroyCdBxty(std.cd._Bxty* a)
	{
	}

	internal static unsafe std.co* AssignCoAl(std.co* a, std.co* _Al)
	{
		return a;
	}

	internal static unsafe std.ko* ConvertKrToKo(std.kr* a)
	{
		return (std.ko*)a;
	}

	internal static unsafe std.cr* ConvertDbToCr(std.db* a)
	{
		return (std.cr*)a;
	}

	internal static unsafe std.cr* ConvertDbToCrAlt(std.db* a)
	{
		return (std.cr*)a;
	}

	/// <summary>
	/// Returns the pointer whose value is larger and _Left on a tie. It returns one of the inputs
	/// and copies no value.
	/// </summary>
	internal static unsafe ulong* MaxUlongPtr(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if (*_Left >= *_Right)
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	internal static unsafe std.ct* ConvertDcToCt(std.dc* a)
	{
		return (std.ct*)a;
	}

	internal static unsafe std.ct* ConvertDcToCtAlt(std.dc* a)
	{
		return (std.ct*)a;
	}

	internal static unsafe std.cn* ConvertCcToCn(std.cc* a)
	{
		return (std.cn*)a;
	}

	internal static unsafe void SwapBu(std.bu* a, std.bu* _Right)
	{
	}

	internal static unsafe void DestroyCdAlt(std.cd* a)
	{
	}

	internal static unsafe std.co* ConvertCeToCo(std.ce* a)
	{
		return (std.co*)a;
	}

	internal static unsafe std.co* ConvertCeToCoAlt(std.ce* a)
	{
		return (std.co*)a;
	}

	internal static unsafe void SwapBt(std.bt* a, std.bt* _Right)
	{
	}

	/// <summary>
	/// Copies one 16-bit UTF-16 unit from _Right to _Left through a ushort view. CopyUshortAlt and
	/// AssignChar do the same copy.
	/// </summary>
	internal static unsafe void CopyUshort(char* _Left, char* _Right)
	{
		*(ushort*)_Left = *(ushort*)_Right;
	}

	internal static unsafe void CopyUshortAlt(char* _Left, char* _Right)
	{
		*(ushort*)_Left = *(ushort*)_Right;
	}

	/// <summary>
	/// Copies the source into the destination as a 16-byte buffer through strcpy_s and returns its
	/// error code instead of writing past 16 bytes.
	/// </summary>
	internal static unsafe int CopyStringChecked(d.ks* _Destination, sbyte* _Source)
	{
		return strcpy_s((sbyte*)_Destination, 16uL, _Source);
	}

	/// <summary>
	/// Uppercases the string in place through _strupr_s with the same 16-byte size limit and
	/// returns its error code.
	/// </summary>
	internal static unsafe int UpperCaseString(d.ks* _String)
	{
		return _strupr_s((sbyte*)_String, 16uL);
	}

	internal static unsafe void SwapCr(std.cr* _Left, std.cr* _Right)
	{
	}

	/// <summary>
	/// The _Val1 argument is not read. The block is reinterpreted as di and reset through ResetDi.
	/// ConstructDcFromCt does the same with dj and ResetDj.
	/// </summary>
	internal static unsafe std.db* ConstructDbFromCr(std.db* a, std._One_then_variadic_args_t __unnamed000, std.cr* _Val1)
	{
		ResetDi((std.di*)a);
		return a;
	}

	internal static unsafe void SwapCt(std.ct* _Left, std.ct* _Right)
	{
	}

	internal static unsafe std.dc* ConstructDcFromCt(std.dc* a, std._One_then_variadic_args_t __unnamed000, std.ct* _Val1)
	{
		ResetDj((std.dj*)a);
		return a;
	}

	internal static unsafe sbyte* IdentitySbytePtr(sbyte* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Returns _Left whenever *_Right is at least *_Left and _Right otherwise, which is the pointer
	/// to the smaller value, with _Left on a tie.
	/// </summary>
	internal static unsafe ulong* MaxPtr(ulong* _Left, ulong* _Right)
	{
		ulong* result;
		if (*_Right >= *_Left)
		{
			result = _Left;
		}
		else
		{
			result = _Right;
		}
		return result;
	}

	internal static unsafe std.cn* IdentityCnArg(std.cn* _Arg)
	{
		return _Arg;
	}

	internal static ulong IdentityUlong(ulong _Len)
	{
		return _Len;
	}

	internal static unsafe std.co* IdentityCoArg(std.co* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.km* IdentityKm(std.km* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// The kp argument is not read. The block is reset through ResetKm and returned.
	/// </summary>
	internal static unsafe std.kx* ConstructKxFromKp(std.kx* a, std._One_then_variadic_args_t __unnamed000, std.kp* _Val1, std._Zero_then_variadic_args_t* b)
	{
		std._Zero_then_variadic_args_t _Zero_then_variadic_args_t = *b;
		ResetKm((std.km*)a);
		return a;
	}

	internal static unsafe void ReleasePoint2fRange(Point2f* _First, Point2f* _Last, std.ct* _Al)
	{
	}

	internal static unsafe void NoOpCharPtrPtr(char** _Obj)
	{
	}

	/// <summary>
	/// Copies the 8-byte pointer value stored at a into _Obj. The other pointer-to-pointer Assign
	/// helpers below do the same and return _Location where they return anything.
	/// </summary>
	internal static unsafe void AssignCharPtrPtr(char** _Obj, char** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe char* IdentityCharPtr(char* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void NoOpSbytePtrPtr(sbyte** _Obj)
	{
	}

	internal static unsafe void AssignSbytePtrPtr(sbyte** _Obj, sbyte** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe std.cd* IdentityCd(std.cd* _Val)
	{
		return _Val;
	}

	internal static unsafe std.cd* IdentityCdAlt(std.cd* _Val)
	{
		return _Val;
	}

	internal static unsafe std.cf* IdentityCf(std.cf* _Val)
	{
		return _Val;
	}

	internal static unsafe std.cf* IdentityCfAlt(std.cf* _Val)
	{
		return _Val;
	}

	internal static unsafe sbyte* IdentitySbyte(sbyte* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Copies one byte and returns the destination so calls can be chained.
	/// </summary>
	internal static unsafe sbyte* AssignSbyte(sbyte* _Location, sbyte* a)
	{
        *_Location = *a;
        return _Location;
	}

	internal static unsafe char* IdentityChar(char* _Val)
	{
		return _Val;
	}

	internal static unsafe char* AssignChar(char* _Location, char* a)
	{
		*(ushort*)_Location = *(ushort*)a;
		return _Location;
	}

	/// <summary>
	/// Reads the pointer held in the first 8 bytes of the block and frees it through FreeCl only
	/// when it is non-null. The field itself is left unchanged. FreeDh does the same with FreeCk.
	/// </summary>
	internal static unsafe void FreeDg(std.dg* a)
	{
		std.NativeBlock24B* num = *(std.NativeBlock24B**)a;
        if (num != null)
            FreeCl(num);
    }

	internal static unsafe void FreeDh(std.dh* a)
	{
		std.NativeBlock24A* num = *(std.NativeBlock24A**)a;
        if (num != null)
            FreeCk(num);
    }

	/// <summary>
	/// Allocates room for _Count elements of 48 bytes each. Zero elements gives null, and the size
	/// decides which allocator serves the request.
	/// </summary>
	internal static unsafe std.kn* AllocateKn(std.ko* a, ulong _Count)
	{
        void* blkptr;

		// 384307168202282325 is the largest count whose product with 48 still fits in a ulong (it
		// gives 18446744073709551600). Larger counts call buk before the multiplication.
		if (_Count > 384307168202282325L)
		{
			buk();
		}
		ulong num = _Count * 48;
		// Blocks of 4096 bytes or more come from cen, smaller nonzero blocks from AllocateRaw.
		// Example: 100 elements is 4800 bytes and goes to cen, while 10 elements is 480 bytes and
		// goes to AllocateRaw.
		if (num >= 4096)
            blkptr = cen(num);
		else if (num != 0)
            blkptr = AllocateRaw(num);
		else
            blkptr = null;
        return (std.kn*)blkptr;
	}

	/// <summary>
	/// Fixed limit of 9223372036854775806 that does not depend on the argument.
	/// </summary>
	internal static unsafe ulong MaxCountBu(std.bu* a)
	{
		return 9223372036854775806uL;
	}

	internal static unsafe std.cn* IdentityCn(std.cn* a)
	{
		return a;
	}

	internal static unsafe std.co* IdentityCo(std.co* a)
	{
		return a;
	}

	/// <summary>
	/// Reinterprets lc as kz and hands it to cap.
	/// </summary>
	internal static unsafe void ReleaseLc(std.lc* a)
	{
		cap((std.kz*)a);
	}

	internal static unsafe std.cn* ConvertBuToCnAlt(std.bu* a)
	{
		return (std.cn*)a;
	}

	/// <summary>
	/// 2^63 - 1, the same count limit that AllocateCharArray enforces for 2-byte elements.
	/// </summary>
	internal static unsafe ulong MaxCountCn(std.cn* A_0)
	{
		return 9223372036854775807uL;
	}

	/// <summary>
	/// No count limit for 1-byte elements, matching AllocateSbyteArray, which has no overflow
	/// check.
	/// </summary>
	internal static unsafe ulong MaxCountCo(std.co* A_0)
	{
		return ulong.MaxValue;
	}

	/// <summary>
	/// Same limit as AllocateKn uses for 48-byte elements.
	/// </summary>
	internal static unsafe ulong MaxCountKo(std.ko* A_0)
	{
		return 384307168202282325uL;
	}

	/// <summary>
	/// Same limit as AllocateLineLoopArray uses for 24-byte elements.
	/// </summary>
	internal static unsafe ulong MaxCountCr(std.cr* A_0)
	{
		return 768614336404564650uL;
	}

	/// <summary>
	/// Same limit as AllocatePoint2fArray uses for 12-byte elements.
	/// </summary>
	internal static unsafe ulong MaxCountCt(std.ct* A_0)
	{
		return 1537228672809129301uL;
	}

	internal static unsafe std.cn* ConvertCcToCnAlt(std.cc* a)
	{
		return (std.cn*)a;
	}

	internal static unsafe std.ko* ConvertKrToKoAlt(std.kr* a)
	{
		return (std.ko*)a;
	}

	/// <summary>
	/// Resets the block through ResetKm and returns it. The tag argument only selects this
	/// overload.
	/// </summary>
	internal static unsafe std.kr* ConstructKrZero(std.kr* a, std._Zero_then_variadic_args_t A_0)
	{
		ResetKm((std.km*)a);
		return a;
	}

	internal static unsafe sbyte* IdentitySbyteArg(sbyte* _Arg)
	{
		return _Arg;
	}

	internal static unsafe char* IdentityCharArg(char* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void** IdentityVoidPtrPtr(void** _Arg)
	{
		return _Arg;
	}

	internal static unsafe int* IdentityIntPtr(int* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.NativeBlockI* IdentityKt(std.NativeBlockI* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void** IdentityVoidPtrPtrAlt(void** _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Stores the address b itself, not the value it points to, in the first 8 bytes of a.
	/// InitLjFromThis, InitLjExact and AssignLsFromPtr do the same.
	/// </summary>
	internal static unsafe std.NativeBlock8B* AssignLjFromPtr(std.NativeBlock8B* a, void** b)
	{
		*(long*)a = (long)(nint)b;
		return a;
	}

	internal static unsafe std.ba* IdentityBa(std.ba* a)
	{
		return a;
	}

	/// <summary>
	/// Exchange, not swap: it returns the old pointer from _Val and stores the pointer from
	/// _New_val in it, while *_New_val keeps its value. ExchangeKnPtr behaves the same.
	/// </summary>
	internal static unsafe std.kn* SwapKn(std.kn** _Val, std.kn** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (std.kn*)result;
	}

	/// <summary>
	/// Reads the 8-byte pointer stored at _It. The other Dereference helpers below do the same for
	/// their types.
	/// </summary>
	internal static unsafe LineLoop* DereferenceLineLoopIt(LineLoop** _It)
	{
		return (LineLoop*)(nint)(*(long*)_It);
	}

	internal static unsafe LineLoop* DereferenceLineLoopIt2(LineLoop** _It)
	{
		return (LineLoop*)(nint)(*(long*)_It);
	}

	internal static unsafe LineLoop* DereferenceLineLoopSe(LineLoop** _Se)
	{
		return (LineLoop*)(nint)(*(long*)_Se);
	}

	internal static unsafe Point2f* DereferencePoint2fIt(Point2f** _It)
	{
		return (Point2f*)(nint)(*(long*)_It);
	}

	/// <summary>
	/// Passes the copy on to cbs with the same arguments and returns its result.
	/// </summary>
	internal static unsafe Point2f* CopyPoint2fRange(Point2f* _First, ulong _Count, Point2f* _Dest)
	{
		return cbs(_First, _Count, _Dest);
	}

	internal static unsafe Point2f* DereferencePoint2fIt2(Point2f** _It)
	{
		return (Point2f*)(nint)(*(long*)_It);
	}

	internal static unsafe Point2f* DereferencePoint2fSe(Point2f** _Se)
	{
		return (Point2f*)(nint)(*(long*)_Se);
	}

	internal static unsafe Point2f* DereferencePoint2fVal(Point2f** _Val)
	{
		return (Point2f*)(nint)(*(long*)_Val);
	}

	internal static unsafe std.cn* IdentityCnAlt(std.cn* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Allocates _Capacity + 1 characters by raising *_Capacity, allocating, and then lowering it
	/// again, so the caller sees its capacity unchanged. Example: capacity 7 requests 8 chars (16
	/// bytes). If AllocateCharArray throws, the stored capacity stays one higher.
	/// </summary>
	internal static unsafe char* GetCharBuffer(std.cn* _Al, ulong* _Capacity)
	{
		*(long*)_Capacity = *(long*)_Capacity + 1;
		ulong num = (ulong)(*(long*)_Capacity);
		char* result = AllocateCharArray(_Al, num);
		*(long*)_Capacity = *(long*)_Capacity + -1;
		return result;
	}

	internal static unsafe void AssignCharPtrAlt(char** _Obj, char** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe std.co* IdentityCoAlt(std.co* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void AssignSbytePtrAlt(sbyte** _Obj, sbyte** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe std.kp* IdentityKp(std.kp* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std._Zero_then_variadic_args_t* IdentityZeroArgs(std._Zero_then_variadic_args_t* _Arg)
	{
		return _Arg;
	}

	internal static unsafe LineLoop* IdentityLineLoop(LineLoop* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void ReleaseLineLoopAt(std.cr* __unnamed000, LineLoop* _Ptr)
	{
		ReleaseLineLoop(_Ptr);
	}

	internal static unsafe char** IdentityCharPtrPtr(char** _Val)
	{
		return _Val;
	}

	internal static unsafe char** IdentityCharPtrPtrAlt(char** _Arg)
	{
		return _Arg;
	}

	internal static unsafe char** AssignCharPtrPtrAlt(char** _Location, char** a)
	{
        *(long*)_Location = *(long*)a;
        return _Location;
	}

	internal static unsafe sbyte** IdentitySbytePtrPtr(sbyte** _Val)
	{
		return _Val;
	}

	internal static unsafe sbyte** IdentitySbytePtrPtrAlt(sbyte** _Arg)
	{
		return _Arg;
	}

	internal static unsafe sbyte** AssignSbytePtrPtrAlt(sbyte** _Location, sbyte** a)
	{
        *(long*)_Location = *(long*)a;
        return _Location;
	}

	internal static unsafe void AssignKnPtr(std.kn** _Obj, std.kn** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe void NoOpKnPtr(std.kn** _Obj)
	{
	}

	internal static unsafe std.NativeBlockH* IdentityLm(std.NativeBlockH* _Val)
	{
		return _Val;
	}

	internal static unsafe void NoOpKoLm(std.ko* __unnamed000, std.NativeBlockH* _Ptr)
	{
	}

	/// <summary>
	/// Returns the old pointer from _Val and stores in it the value found at _New_val, which is
	/// left unchanged.
	/// </summary>
	internal static unsafe std.kn* ExchangeKnPtr(std.kn** _Val, void** _New_val)
	{
		long result = *(long*)_Val;
		*(long*)_Val = *(long*)_New_val;
		return (std.kn*)result;
	}

	/// <summary>
	/// Byte size for _Count 48-byte elements, with the same overflow limit as AllocateKn and buk
	/// called when it is exceeded.
	/// </summary>
	internal static ulong MaxBytesKn(ulong _Count)
	{
		if (_Count > 384307168202282325L)
		{
			buk();
		}
		return _Count * 48;
	}

	/// <summary>
	/// Size-based dispatch shared with the typed allocators: 4096 bytes or more go to cen, 1 to
	/// 4095 to AllocateRaw, and 0 gives null without any allocation.
	/// </summary>
	internal static unsafe void* AllocateBytesSized(ulong _Bytes)
	{
		if (_Bytes >= 4096)
		{
			return cen(_Bytes);
		}
		if (_Bytes != 0)
		{
			return AllocateRaw(_Bytes);
		}
        return null;
	}

	/// <summary>
	/// Reads the count through the pointer and allocates that many LineLoop slots. AllocatePoint2fs
	/// does the same for Point2f.
	/// </summary>
	internal static unsafe LineLoop* AllocateLineLoops(std.cr* _Al, ulong* _Count)
	{
		return AllocateLineLoopArray(_Al, (ulong)(*(long*)_Count));
	}

	internal static unsafe Point2f* AllocatePoint2fs(std.ct* _Al, ulong* _Count)
	{
		return AllocatePoint2fArray(_Al, (ulong)(*(long*)_Count));
	}

	/// <summary>
	/// Reinterprets the block as lp and fills it through InsertLp. ConstructLo does the same.
	/// </summary>
	internal static unsafe std.ln* ConstructLn(std.ln* a, std.kn* A_0, std.km* A_1)
	{
		InsertLp((std.lp*)a, A_0, A_1);
		return a;
	}

	internal static unsafe std.lo* ConstructLo(std.lo* a, std.kn* A_0, std.km* A_1)
	{
		InsertLp((std.lp*)a, A_0, A_1);
		return a;
	}

	internal static unsafe void NoOpDp(std.dp* a)
	{
	}

	/// <summary>
	/// Compares the two stored pointers by address. The kp argument is not used.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool LessPtr(std.kp* a, void** _Left, void** _Right)
	{
		return *_Left < *_Right;
	}

	internal static unsafe std.ko* IdentityKo(std.ko* a)
	{
		return a;
	}

	/// <summary>
	/// 24 bytes per LineLoop, the same block size DeleteLineLoop frees. Zero elements gives null.
	/// </summary>
	internal static unsafe LineLoop* AllocateLineLoopArray(std.cr* a, ulong _Count)
	{
        void* blkptr;

		// 768614336404564650 is the largest count whose product with 24 fits in a ulong. Above it,
		// buk is called.
		if (_Count > 768614336404564650L)
		{
			buk();
		}
		ulong num = _Count * 24;
		if (num >= 4096)
            blkptr = cen(num);
		else if (num != 0)
            blkptr = AllocateRaw(num);
		else
            blkptr = null;
        return (LineLoop*)blkptr;
	}

	/// <summary>
	/// 12 bytes per Point2f with limit 1537228672809129301, the largest count whose product with 12
	/// fits in a ulong. Example: 400 points is 4800 bytes and goes to cen.
	/// </summary>
	internal static unsafe Point2f* AllocatePoint2fArray(std.ct* a, ulong _Count)
	{
        void* blkptr;

		if (_Count > 1537228672809129301L)
		{
			buk();
		}
		ulong num = _Count * 12;
		if (num >= 4096)
            blkptr = cen(num);
		else if (num != 0)
            blkptr = AllocateRaw(num);
		else
            blkptr = null;
        return (Point2f*)blkptr;
	}

	internal static unsafe std.kp* ConvertKxToKp(std.kx* a)
	{
		return (std.kp*)a;
	}

	internal static unsafe std.NativeBlock8B* InitLjFromThis(std.NativeBlock8B* a, void** _This_arg)
	{
		*(long*)a = (long)(nint)_This_arg;
		return a;
	}

	internal static unsafe std.piecewise_construct_t* IdentityPiecewise(std.piecewise_construct_t* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.NativeBlock8B* IdentityLj(std.NativeBlock8B* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.ba* IdentityBaAlt(std.ba* _Arg)
	{
		return _Arg;
	}

	/// <summary>
	/// Passes the piecewise-construct arguments through to cey unchanged. The ko argument is not
	/// used.
	/// </summary>
	internal static unsafe void ConstructLmPiecewise(std.ko* __unnamed000, std.NativeBlockH* _Ptr, std.piecewise_construct_t* a, std.NativeBlock8B* b, std.ba* c)
	{
		cey(_Ptr, a, b, c);
	}

	internal static unsafe void AssignKnPtrAlt(std.kn** _Obj, std.kn** a)
	{
		*(long*)_Obj = *(long*)a;
	}

	internal static unsafe std.kn** IdentityKnPtr(std.kn** _Arg)
	{
		return _Arg;
	}

	internal static unsafe bool* IdentityBoolPtr(bool* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.kn** IdentityKnPtrAlt(std.kn** _Arg)
	{
		return _Arg;
	}

	internal static unsafe Point2f* IdentityPoint2fPtr(Point2f* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe Point2f* IdentityPoint2fVal(Point2f* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Unlike GetCharBuffer, this allocates exactly *_Count characters, without room for an extra
	/// element.
	/// </summary>
	internal static unsafe char* GetCharBufferAlt(std.cn* _Al, ulong* _Count)
	{
		return AllocateCharArray(_Al, (ulong)(*(long*)_Count));
	}

	internal static unsafe char** IdentityCharPtrPtrArg(char** _Arg)
	{
		return _Arg;
	}

	internal static unsafe char** AssignCharPtrPtrArg(char** _Location, char** a)
	{
        *(long*)_Location = *(long*)a;
        return _Location;
	}

	/// <summary>
	/// Element size is one byte, so the count is the byte size and there is no overflow check
	/// before the cen or AllocateRaw dispatch.
	/// </summary>
	internal static unsafe sbyte* AllocateSbyteBuffer(std.co* _Al, ulong* _Count)
	{
        void* blkptr;

		ulong num = (ulong)(*(long*)_Count);
		if (num >= 4096)
            blkptr = cen(num);
		else if (num != 0)
            blkptr = AllocateRaw(num);
		else
            blkptr = null;
        return (sbyte*)blkptr;
	}

	internal static unsafe sbyte** IdentitySbytePtrPtrArg(sbyte** _Arg)
	{
		return _Arg;
	}

	internal static unsafe sbyte** AssignSbytePtrPtrArg(sbyte** _Location, sbyte** a)
	{
        *(long*)_Location = *(long*)a;
        return _Location;
	}

	internal static unsafe void ReleaseLineLoopLocation(LineLoop* _Location)
	{
		ReleaseLineLoop(_Location);
	}

	internal static unsafe std.kn** IdentityKnPtrVal(std.kn** _Val)
	{
		return _Val;
	}

	internal static unsafe std.kn** AssignKnPtrLocation(std.kn** _Location, std.kn** a)
	{
        *(long*)_Location = *(long*)a;
        return _Location;
	}

	internal static unsafe void NoOpLm(std.NativeBlockH* _Location)
	{
	}

	internal static unsafe std.km* IdentityKm2(std.km* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// Byte size for _Count LineLoop elements at 24 bytes each, with the same limit as
	/// AllocateLineLoopArray.
	/// </summary>
	internal static ulong MaxBytesLineLoop(ulong _Count)
	{
		if (_Count > 768614336404564650L)
		{
			buk();
		}
		return _Count * 24;
	}

	/// <summary>
	/// Byte size for _Count Point2f elements at 12 bytes each, with the same limit as
	/// AllocatePoint2fArray.
	/// </summary>
	internal static ulong MaxBytesPoint2f(ulong _Count)
	{
		if (_Count > 1537228672809129301L)
		{
			buk();
		}
		return _Count * 12;
	}

	/// <summary>
	/// Reinterprets the block address as void** without reading from it.
	/// </summary>
	internal static unsafe void** ConvertKtToVoidPtrPtr(std.NativeBlockI* _Val)
	{
		return (void**)(nint)_Val;
	}

	/// <summary>
	/// 2-byte characters. The limit 9223372036854775807 keeps _Count * 2 at or below ulong.MaxValue
	/// - 1, and the product then goes through the same 4096-byte dispatch.
	/// </summary>
	internal static unsafe char* AllocateCharArray(std.cn* a, ulong _Count)
	{
		if (_Count > 9223372036854775807L)
		{
			buk();
		}
		ulong num = _Count * 2;
        void* blkptr;
		if (num >= 4096)
            blkptr = cen(num);
		else if (num != 0)
            blkptr = AllocateRaw(num);
		else
            blkptr = null;
        return (char*)blkptr;
	}

	/// <summary>
	/// Byte allocation without a count limit: 4096 or more goes to cen, nonzero smaller sizes to
	/// AllocateRaw, and zero gives null.
	/// </summary>
	internal static unsafe sbyte* AllocateSbyteArray(std.co* a, ulong _Count)
	{
        void* blkptr;

		if (_Count >= 4096)
            blkptr = cen(_Count);
		else if (_Count != 0)
            blkptr = AllocateRaw(_Count);
		else
            blkptr = null;
        return (sbyte*)blkptr;
	}

	internal static unsafe std.ln* IdentityLn(std.ln* _Arg)
	{
		return _Arg;
	}

	internal static unsafe bool* IdentityBoolPtrAlt(bool* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.NativeBlock8B* InitLjExact(std.NativeBlock8B* a, std._Exact_args_t __unnamed000, void** _This_arg)
	{
		*(long*)a = (long)(nint)_This_arg;
		return a;
	}

	internal static unsafe std.kn** IdentityKnPtrArg(std.kn** _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.kn** AssignKnPtrArg(std.kn** _Location, std.kn** a)
	{
        *(long*)_Location = *(long*)a;
        return _Location;
	}

	/// <summary>
	/// Forwards to JoinLineLoops with the destination slot and the source loop. The allocator
	/// argument is not used.
	/// </summary>
	internal static unsafe void ConstructLineLoopAt(std.cr* __unnamed000, LineLoop* _Ptr, LineLoop* a)
	{
		JoinLineLoops(_Ptr, a);
	}

	/// <summary>
	/// Byte size for _Count 2-byte characters, with the same limit as AllocateCharArray.
	/// </summary>
	internal static ulong MaxBytesCharArray(ulong _Count)
	{
		if (_Count > 9223372036854775807L)
		{
			buk();
		}
		return _Count * 2;
	}

	internal static ulong IdentityCount(ulong _Count)
	{
		return _Count;
	}

	internal static unsafe std.ba* IdentityBaExact(std.ba* a, std._Exact_args_t A_0)
	{
		return a;
	}

	internal static unsafe std.ls* AssignLsFromPtr(std.ls* a, void** _Arg)
	{
		*(long*)a = (long)(nint)_Arg;
		return a;
	}

	internal static unsafe LineLoop* JoinLineLoopsAlt(LineLoop* _Location, LineLoop* a)
	{
		return JoinLineLoops(_Location, a);
	}

	/// <summary>
	/// Reads the 8-byte value stored at _Tuple and returns it as a void**, which undoes
	/// AssignLjFromPtr.
	/// </summary>
	internal static unsafe void** DereferenceLj(std.NativeBlock8B* _Tuple)
	{
		return (void**)(*(long*)_Tuple);
	}

	internal static unsafe std.NativeBlock8B* IdentityLjAlt(std.NativeBlock8B* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void** IdentityVoidPtrPtrArg(void** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, o.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Reads the key as three two-digit decimal fields, each divided by 100. Example 123456: r =
	/// 12/100 = 0.12, g = 34/100 = 0.34, b = 56/100 = 0.56. Keys of 1000000 or more make r 1.0 or
	/// higher.
	/// </summary>
	internal static unsafe void FaceKeyToRgb(int faceKey, double* r, double* g, double* b)
	{
        int num1 = faceKey / 10000;
        int num2 = faceKey - num1 * 10000;
        int num3 = num2 / 100;
        *r = num1 / 100.0;
        *g = num3 / 100.0;
        *b = (num2 - num3 * 100) / 100.0;
	}

	/// <summary>
	/// Same linear membership test as ContainsEntityType, returning false for an empty list.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ContainsEntityTypeAlt(A3DEEntityType eType, List<int> entityTypes)
	{
		using (List<int>.Enumerator enumerator = entityTypes.GetEnumerator())
		{
			if (enumerator.MoveNext())
			{
				while (enumerator.Current != (int)eType)
				{
                    bool flag1 = enumerator.MoveNext();
                    if (!flag1) return false;
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Requires a leading "{{" and a trailing " }}" with a space, so "{{name }}" matches but
	/// "{{name}}" does not.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDoubleBraceTag(string str)
	{
		return str.StartsWith("{{") && str.EndsWith(" }}");
    }

	internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, h.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	internal static unsafe void* PlacementNew(ulong __unnamed000, void* _Where, m.__clr_placement_new_t __unnamed002)
	{
		return _Where;
	}

	/// <summary>
	/// Puts unHigh in the upper 32 bits and unLow in the lower 32. Example: high 1, low 2 gives
	/// 4294967298.
	/// </summary>
	internal static ulong Pack2UInt32AsUInt64(uint unHigh, uint unLow)
	{
		return (ulong)unHigh << 32 | unLow;
	}

	/// <summary>
	/// Destroy-then-maybe-free for a 56-byte block: cgm always runs, and delete runs only when bit
	/// 0 of A_0 is set.
	/// </summary>
	internal static unsafe void* DeleteMFWrapper(MFWrapper* a, uint A_0)
	{
		cgm(a);
		if ((A_0 & 1u) != 0u)
		{
			delete(a, 56uL);
		}
		return a;
	}

	/// <summary>
	/// Stores the Media Foundation WMV3 video subtype in blc. SetRgb32Format stores the RGB32
	/// subtype in blb.
	/// </summary>
	internal static void SetWmv3Format()
	{
		blc = MFVideoFormat_WMV3;
	}

	internal static void SetRgb32Format()
	{
		blb = MFVideoFormat_RGB32;
	}

	/// <summary>
	/// Always throws. The exception carries both the original load failure and the exception raised
	/// while cleaning up after it, so neither is lost.
	/// </summary>
	internal static void ThrowHandlerException(Exception innerException, Exception nestedException)
	{
		throw new ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new ModuleLoadException(errorMessage);
	}

	/// <summary>
	/// Always throws a ModuleLoadException with the given text. InitializeLanguageSupport passes
	/// the stage message read from its GCHandle slot.
	/// </summary>
	internal static void ThrowModuleLoadExceptionWithInner(string errorMessage, Exception innerException)
	{
		throw new ModuleLoadException(errorMessage, innerException);
	}

	/// <summary>
	/// Adds the handler to the ModuleUninitializer list. RegisterUnloadEvents uses this to attach
	/// OnDomainUnload.
	/// </summary>
	internal static void RegisterUninitializer(EventHandler handler)
	{
		ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}

	/// <summary>
	/// Returns false when __scrt_native_dllmain_reason is 0 or 1 and true for any other value.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool __scrt_is_safe_for_managed_code()
	{
        uint num;
        num = __scrt_native_dllmain_reason;
        switch (num)
        {
            case 0:
            case 1:
                return false;
            default:
                return true;
        }
    }

	[SecuritySafeCritical]
	internal static unsafe int KeepAliveCookie(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

    /// <summary>
    /// True in either of two cases: cha() holds and bmg is false, or chb() holds, bmm is false and
    /// the native startup state is 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    [SecuritySafeCritical]
    internal static bool ShouldRunExitCallbacks()
	{
		return (cha() && !bmg) || (chb() && !bmm && __scrt_current_native_startup_state == (__scrt_native_startup_state)0);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsStartupComplete()
	{
		return bme;
	}

	/// <summary>
	/// With the count at 0, OnDomainUnload takes no action.
	/// </summary>
	internal static void ResetHandlerCount()
	{
		HandlersRegistered = 0;
	}

	/// <summary>
	/// Clearing the flag lets a later OnDomainUnload run its exit path again.
	/// </summary>
	internal static void ResetExitInProgress()
	{
		ExitInProgress = 0;
	}

	internal static void ResetModuleInitialized()
	{
		ModuleInitialized = false;
	}

	internal static void ResetUnloadProgress()
	{
		UnloadProgress = (Progress)0;
	}

	internal static void ResetStartupProgress()
	{
		StartupProgress = (Progress)0;
	}

	internal static void ResetRegistrationProgress()
	{
		RegistrationProgress = (Progress)0;
	}

	internal static void ResetShutdownProgress()
	{
		ShutdownProgress = (Progress)0;
	}

	/// <summary>
	/// Sets the stage message before che runs, so a failure inside che is reported as a failure
	/// while initialising the default appdomain.
	/// </summary>
	[SecuritySafeCritical]
	internal static unsafe void InitializeDefaultAppDomain(LanguageSupport* a)
	{
        SetStoredMessage((ok*)a, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        che();
    }

    /// <summary>
    /// The stage message changes before the handler is registered, so a failure during registration
    /// reports the unload-event stage.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void RegisterUnloadEvents(LanguageSupport* a)
    {
        SetStoredMessage((ok*)a, "The C++ module failed to load during registration for the unload events.\n");
        RegisterUninitializer(new EventHandler(OnDomainUnload));
    }

    [SecurityCritical]
    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// Runs _exit_callback, then clears bmg. If bmj is set it also calls _cexit and only afterwards
    /// resets the native startup state and bmj. Finally it clears bmm and always returns 0.
    /// </summary>
    [SecurityCritical]
    internal static unsafe int RunExitCallbacks(void* cookie)
    {
        _exit_callback();
        bmg = false;
        if (bmj)
        {
            _cexit();
            __scrt_current_native_startup_state = (__scrt_native_startup_state)0;
            bmj = false;
        }
        bmm = false;
        return 0;
    }

    /// <summary>
    /// Runs once per registration cycle: it needs a nonzero HandlersRegistered and must be the
    /// caller that flips ExitInProgress from 0 to 1. It decrements bmh, runs the app exit callback,
    /// and calls chv only when this decrement brought bmh to 0.
    /// </summary>
    [PrePrepareMethod]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    internal static void OnDomainUnload(object A_0, EventArgs A_1)
    {
        if (HandlersRegistered != 0 && Interlocked.Exchange(ref ExitInProgress, 1) == 0)
        {
            // The result of the decrement is captured before the callback runs, so chv depends on
            // whether this call released the last count and not on changes made during the
            // callback.
            bool flag = Interlocked.Decrement(ref bmh) == 0;
            RunAppExitCallback();
            if (flag)
            {
                chv();
            }
        }
    }

    /// <summary>
    /// Undoes the bmh increment from InitializeLanguageSupport after a failed start: decrement, run
    /// the exit callback, and call chv if the count reached 0. Any exception raised during this
    /// cleanup is rethrown together with the original failure.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void HandleStartupFailure(LanguageSupport* a, Exception innerException)
    {
        try
        {
            bool flag = Interlocked.Decrement(ref bmh) == 0;
            RunAppExitCallback();
            if (flag)
            {
                chv();
            }
        }
        catch (Exception value)
        {
            // The cleanup exception and the original exception both go into the nested-exception
            // wrapper.
            ThrowHandlerException(innerException, value);
        }
        catch
        {
            ThrowHandlerException(innerException, null);
        }
    }

    /// <summary>
    /// Allocates the GCHandle slot in the first 8 bytes of the block. It must run before any Set or
    /// Get of the stage message.
    /// </summary>
    [SecurityCritical]
    internal static unsafe LanguageSupport* AllocateLanguageSupport(LanguageSupport* a)
    {
        AllocateStoredHandle((ok*)a);
        return a;
    }

    /// <summary>
    /// Frees the GCHandle and zeroes the slot. The block cannot carry a message after this.
    /// </summary>
    [SecurityCritical]
    internal static unsafe void FreeLanguageSupport(LanguageSupport* a)
    {
        FreeStoredHandle((ok*)a);
    }

    /// <summary>
    /// Loads the module in stages with an error message for each stage. If anything throws, a bmh
    /// increment that already happened is undone and a ModuleLoadException carrying the last stage
    /// message is thrown.
    /// </summary>
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [DebuggerStepThrough]
    internal static unsafe void InitializeLanguageSupport(LanguageSupport* a)
    {
        bool flag1;
        flag1 = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            SetStoredMessage((ok*)a, "The C++ module failed to load.\n");
            // The increment and the flag are set inside a finally of a constrained region, which a
            // thread abort cannot interrupt partway, so flag1 is true exactly when bmh was raised.
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref bmh);
                flag1 = true;
            }
            // Stages run from here that call SetStoredMessage, such as InitializeDefaultAppDomain
            // and RegisterUnloadEvents, replace the message that the catch blocks report.
            chs(a);
        }
        catch (Exception value)
        {
            // Cleanup runs only when the increment happened, so a failure in SetStoredMessage does
            // not decrement a count it never raised.
            if (flag1)
            {
                HandleStartupFailure(a, value);
            }
            ThrowModuleLoadExceptionWithInner(GetStoredMessage((ok*)a), value);
        }
        catch
        {
            if (flag1)
            {
                HandleStartupFailure(a, null);
            }
            ThrowModuleLoadExceptionWithInner(GetStoredMessage((ok*)a), null);
        }
    }

    /// <summary>
    /// Treats the first 8 bytes as a GCHandle and returns its target as a string. The slot must
    /// hold a live handle from AllocateStoredHandle.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe string GetStoredMessage(ok* a)
    {
        IntPtr value = (IntPtr) (*(long*) a);
        GCHandle gcHandle = (GCHandle) value;
        return (string) gcHandle.Target;
    }

    /// <summary>
    /// Replaces the handle's target with the message and returns the block for chaining. The handle
    /// must already exist.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ok* SetStoredMessage(ok* a, string t)
    {
        IntPtr value = (IntPtr) (*(long*) a);
        GCHandle gcHandle = (GCHandle) value;
        gcHandle.Target = (object) t;
        return a;
    }

    /// <summary>
    /// Zeroing the slot after Free removes the stale handle value, so the slot shows that no live
    /// handle is left.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeStoredHandle(ok* a)
    {
        IntPtr value = (IntPtr) (*(long*) a);
        GCHandle gcHandle = (GCHandle) value;
        gcHandle.Free();
        *(long*) a = 0L;
    }

    /// <summary>
    /// Allocates a handle with a null target and stores its 64-bit value in the block.
    /// SetStoredMessage fills in the target later.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe ok* AllocateStoredHandle(ok* a)
    {
        IntPtr gcHandle = (IntPtr) GCHandle.Alloc(null);
        *(long*) a = gcHandle.ToInt64();
        return a;
    }

    /// <summary>
    /// Returns the handle stored in ExceptionHandle as a boxed GCHandle, or null when the field is
    /// null.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ValueType GetStoredValue()
    {
        if (ExceptionHandle != null)
        {
            IntPtr value = (IntPtr)ExceptionHandle;
            return (ValueType) GCHandle.FromIntPtr(value);
        }
        return (ValueType) null;
    }

    /// <summary>
    /// Clears ExceptionHandle before passing the new value to cih.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void SetStoredValue(object value)
    {
        ExceptionHandle = (void*) (IntPtr) 0L;
        cih(value);
    }

    /// <summary>
    /// Reports whether cii returns an object. The lock and init-ref helpers below use that object.
    /// </summary>
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    [SecurityCritical]
    internal static unsafe bool HasTlsObject()
    {
        return cii() != null;
    }

    /// <summary>
    /// Creates a fresh object through SetStoredValue and restarts the count when none exists, then
    /// counts this caller. Example: the first call creates the object and leaves the count at 1,
    /// and a second call raises it to 2.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void IncrementInitRef()
    {
        if (!HasTlsObject())
        {
            SetStoredValue(new object());
            InitRefCount = 0;
        }
        InitRefCount = InitRefCount + 1;
    }

    /// <summary>
    /// Each call undoes one IncrementInitRef, and cij runs when the count returns to 0. An extra
    /// call makes the count negative and skips cij.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void DecrementInitRef()
    {
        InitRefCount = InitRefCount + -1;
        if (InitRefCount == 0)
        {
            cij();
        }
    }

    /// <summary>
    /// Locks on the object returned by cii. ExitLock must be called on the same thread to release
    /// it.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        Monitor.Enter(cii());
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        Monitor.Exit(cii());
    }

    /// <summary>
    /// Takes the lock only when the object exists and reports whether it did, so a caller calls
    /// TryExitLock or ExitLock only after a true result.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool result = false;
        if (HasTlsObject())
        {
            EnterLock();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Releases the lock only when the object exists. The return value says whether Monitor.Exit
    /// was called.
    /// </summary>
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    [DebuggerStepThrough]
    internal static bool TryExitLock()
    {
        bool result = false;
        if (HasTlsObject())
        {
            ExitLock();
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Counts a reference and reports whether the object exists afterwards. The exit-list
    /// initialisers allocate their lists only when this is true.
    /// </summary>
    [SecurityCritical]
    [return: MarshalAs(UnmanagedType.U1)]
    [DebuggerStepThrough]
    internal static bool BeginInitRef()
    {
        IncrementInitRef();
        return HasTlsObject();
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static void EndInitRef()
    {
        DecrementInitRef();
    }

    /// <summary>
    /// Sets up the 256-byte exit list for boj and bon and returns 1. It returns 0 and allocates
    /// nothing when BeginInitRef reports no object.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        bool flag1 = true;
        int num = 0;
        if (BeginInitRef() == flag1)
        {
            IntPtr intPtr;
            // The block comes from Marshal.AllocHGlobal and is stored through EncodePointer. Begin
            // and end start equal, which marks an empty list.
            intPtr = Marshal.AllocHGlobal(256);
            boj = (delegate*<void>*) EncodePointer(intPtr.ToPointer());
            bon = boj;
            // 256 bytes divided by 8-byte function pointers gives 32 entries.
            bok = 32UL;
            num = 1;
        }
        return num;
    }

    /// <summary>
    /// Same setup as _initatexit_m for the app-domain fields, except that it returns 1 even when
    /// BeginInitRef returns false and the list is not allocated.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe int _initatexit_app_domain()
    {
        bool flag1 = true;
        if (BeginInitRef() == flag1)
        {
            IntPtr intPtr;
            intPtr = Marshal.AllocHGlobal(256);
            __onexitbegin_app_domain = (delegate*<void>*) EncodePointer(intPtr.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32UL;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetThisModuleHandle()
    {
        return typeof (ThisModule).Module.ModuleHandle;
    }

    /// <summary>
    /// Treats the incoming value, truncated to int, as a metadata token of this module, resolves it
    /// to a method handle, and returns the native entry point of that method.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        IntPtr functionPointer;
        RuntimeMethodHandle methodHandle;

        methodHandle = GetThisModuleHandle().ResolveMethodHandle((int)methodToken);
        functionPointer = methodHandle.GetFunctionPointer();
        return (delegate*<void*>) functionPointer.ToPointer();
    }
}
