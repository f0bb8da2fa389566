/*
 * Declares, as static extern members of the partial Module1 class, the native routines the rest of
 * the class calls. These cover C runtime memory, string and number conversion functions, Win32
 * file, clipboard, resource, GDI and locale calls, and COM and OLE Automation string and variant
 * helpers. They also cover MFC and ATL string, array, map, file and archive operations, MSXML DOM
 * node operations, and C++ exception and thread-safe static initialization hooks. No member has a
 * managed body, so every call crosses into unmanaged code with raw pointers, and the lifetime of
 * what those pointers address follows the native library's rules rather than the garbage
 * collector. Many declarations come in construct/destruct or acquire/release pairs, and callers
 * must pair them on every path, including exceptional ones. The pinned static fields at the top
 * give native code stable addresses for shared exit-list and progress state.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1 {
    /// <summary>
    /// FixedAddressValueType keeps this field at one address for the whole life of the app domain,
    /// so native code can keep a pointer to it across garbage collections. It points to a slot
    /// holding parameterless void function pointers and, like every static here, is null until
    /// assigned.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;
    /// <summary>
    /// Untyped pointer at a fixed address; it starts as null, and whoever assigns it decides who
    /// owns and frees the memory behind it.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* ExitStateBuffer;
    /// <summary>
    /// Pinned 32-bit integer that starts at zero; its bit layout is defined by the code that writes
    /// it, not here.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitStateFlags;
    /// <summary>
    /// Pinned unsigned 64-bit value, so it can never go negative; a decrement below zero would wrap
    /// to a huge number instead.
    /// </summary>
    [FixedAddressValueType]
    internal static ulong __exit_list_size_app_domain;
    /// <summary>
    /// Same pointer-to-function-pointer type as __onexitend_app_domain and likewise pinned, so
    /// native code may hold both addresses at once.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    /// <summary>
    /// Pinned 32-bit counter that starts at zero until something writes it.
    /// </summary>
    [FixedAddressValueType]
    internal static int ExitStateCount;
    /// <summary>
    /// First of four pinned statics of type Tracking.Progress; the fixed address lets native code
    /// write into this storage through a pointer without it being moved.
    /// </summary>
    [FixedAddressValueType]
    internal static Tracking.Progress ProgressPrimary;
    /// <summary>
    /// Same type and pinning as ProgressPrimary; the two hold separate storage, so writes through a
    /// pointer to one never touch the other.
    /// </summary>
    [FixedAddressValueType]
    internal static Tracking.Progress ProgressSecondary;
    /// <summary>
    /// Pinned index that starts at zero; its valid range is set by the code that uses it.
    /// </summary>
    [FixedAddressValueType]
    internal static int ProgressIndex;
    /// <summary>
    /// Pinned flag that starts false until set.
    /// </summary>
    [FixedAddressValueType]
    internal static bool ProgressCompleted;
    /// <summary>
    /// Another pinned Tracking.Progress slot, separate from the primary, secondary and current
    /// ones.
    /// </summary>
    [FixedAddressValueType]
    internal static Tracking.Progress ProgressPending;
    /// <summary>
    /// Last of the pinned Tracking.Progress slots; like the others it begins zero-initialized.
    /// </summary>
    [FixedAddressValueType]
    internal static Tracking.Progress ProgressCurrent;

    /// <summary>
    /// Bound explicitly to the KERNEL32 export by name. It reverses EncodePointer, so a value must
    /// be decoded in the same process that encoded it, and decoding a raw pointer that was never
    /// encoded gives an unusable address. The ReliabilityContract promises no state corruption and
    /// success, which allows calls from inside a constrained execution region.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "DecodePointer")]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    [SecurityCritical]
    [SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* DecodePointer(void* _Ptr);
    /// <summary>
    /// Encodes a pointer with a value private to the current process, so a function pointer kept in
    /// writable memory is not directly callable. Store the encoded result and pass it through
    /// DecodePointer before each use. The attribute order differs from DecodePointer, which has no
    /// effect.
    /// </summary>
    [DllImport("KERNEL32.dll", EntryPoint = "EncodePointer")]
    [SuppressUnmanagedCodeSecurity]
    [SecurityCritical]
    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    public static extern unsafe void* EncodePointer(void* _Ptr);

    /// <summary>
    /// SetLastError = true makes the marshaler capture the thread's last Win32 error right after
    /// the call, so Marshal.GetLastWin32Error reports this call and not a later one; Cdecl makes
    /// the caller pop the arguments. This releases any message storage in the data block, usually
    /// one filled by __std_exception_copy, so pair each copy with one destroy.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_destroy(__std_exception_data* p0);
    /// <summary>Copy-assign an exception caught by reference.</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __std_exception_copy(__std_exception_data* p0, __std_exception_data* p1);
    /// <summary>Throw a C++ exception.</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    /// <summary>Replacement operator new, declared in &lt;new&gt;.</summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* @new(ulong p0);
    /// <summary>
    /// Takes three wide-string pointers for the expression, function and file, a line number and a
    /// reserved value. In the C runtime this reports a fatal invalid parameter and ends the
    /// process, so code after a call to it does not run.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void _invoke_watson(char* p0, char* p1, char* p2, uint p3, ulong p4);
    /// <summary>Replacement operator delete, declared in &lt;new&gt;.</summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0, ulong p1);

    /// <summary>
    /// Installs a process-wide handler that the C runtime calls when one of its functions gets an
    /// invalid argument. SetThreadInvalidParameterHandler, declared further down, takes precedence
    /// for a single thread.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetInvalidParameterHandler(sbyte* p0);

    /// <summary>
    /// Copy-constructs into caller-provided storage: p0 is the uninitialized target, p1 the source,
    /// and p0 comes back. The target must later go through StringDestruct exactly once.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringConstruct(ATL.NativeStringHandle* p0, ATL.NativeStringHandle* p1);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void DeleteArray(void* p0);
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void delete(void* p0);
    /// <summary>
    /// Builds the string from a null-terminated wide buffer. p1 is read up to its terminator, so
    /// the buffer must contain one.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringConstruct(ATL.NativeStringHandle* p0, char* p1);

    /// <summary>
    /// Returns zero when equal and a negative or positive value by ordering; compare the result
    /// with zero, not with -1 or 1.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringCompare(ATL.NativeStringHandle* p0, char* p1);

    /// <summary>
    /// Returns a pointer into the string's own buffer. It stays valid only until the string is
    /// changed or destroyed, so copy the characters if they must outlive that.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* StringGetChars(ATL.AtlStringHolder* p0);

    /// <summary>
    /// Assigns p1 into p0 and returns p0 so calls can be chained. Unlike StringConstruct, p0 must
    /// already hold a constructed string.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringAssign(ATL.NativeStringHandle* p0, ATL.NativeStringHandle* p1);

    /// <summary>
    /// Ends the life of a string built by any StringConstruct overload. The storage itself stays
    /// with the caller, and destroying twice is not allowed.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringDestruct(ATL.NativeStringHandle* p0);

    /// <summary>
    /// Default construction: p0 becomes an empty string ready for StringAssign or appends.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringConstruct(ATL.NativeStringHandle* p0);

    /// <summary>
    /// p0 is the source, p1 receives the result, and p2 is the count. For "abcdef" and 3 the result
    /// is "abc", and a count past the length yields the whole string.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringLeft(ATL.NativeStringHandle* p0, ATL.NativeStringHandle* p1, int p2);

    /// <summary>
    /// Same layout as StringLeft but takes from the end: "abcdef" with 2 gives "ef".
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringRight(ATL.NativeStringHandle* p0, ATL.NativeStringHandle* p1, int p2);

    /// <summary>
    /// p2 is the zero-based start and p3 the count: "abcdef", 1, 3 gives "bcd".
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringMid(ATL.NativeStringHandle* p0, ATL.NativeStringHandle* p1, int p2, int p3);

    /// <summary>
    /// Without a count it takes everything from the zero-based start: "abcdef" from 4 gives "ef".
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringMid(ATL.NativeStringHandle* p0, ATL.NativeStringHandle* p1, int p2);

    /// <summary>
    /// U2 keeps the argument a 16-bit wide character. Without it, platform invoke's default ANSI
    /// character set would pass a single byte.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringFromChar(ATL.NativeStringHandle* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    /// <summary>
    /// Changes p0 in place and returns the same pointer, so no second string is created.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringMakeUpper(ATL.NativeStringHandle* p0);

    /// <summary>
    /// In-place lowercase counterpart of StringMakeUpper, returning p0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringMakeLower(ATL.NativeStringHandle* p0);

    /// <summary>
    /// Searches for a substring starting at zero-based index p2. It returns the index of the first
    /// match or -1 when absent, so check for a negative result before using it. In "banana", "an"
    /// from 2 gives 3.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringFind(ATL.NativeStringHandle* p0, char* p1, int p2);
    /// <summary>
    /// Single-character search from zero-based index p2; the character is passed as 16 bits through
    /// U2. In "banana", 'n' from 3 gives 4, and a missing character gives -1.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringFind(ATL.NativeStringHandle* p0, [MarshalAs(UnmanagedType.U2)] char p1, int p2);
    /// <summary>
    /// p0 is the source, p1 receives the token, p2 lists delimiter characters and p3 is an in/out
    /// position. Each call starts at *p3, returns the next token and advances *p3. Once no token
    /// remains it sets *p3 to -1 and returns an empty string, which is the loop's stop condition.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringTokenize(ATL.NativeStringHandle* p0, ATL.NativeStringHandle* p1, char* p2, int* p3);
    /// <summary>
    /// Replaces every occurrence of p1 with p2 in place and returns how many were replaced: "a-b-c"
    /// with '-' to '+' returns 2.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringReplace(ATL.NativeStringHandle* p0, [MarshalAs(UnmanagedType.U2)] char p1, [MarshalAs(UnmanagedType.U2)] char p2);
    /// <summary>
    /// Inserts p2 at zero-based index p1 and returns the new length: "ac" with 'b' at 1 becomes
    /// "abc" and returns 3.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringInsert(ATL.NativeStringHandle* p0, int p1, [MarshalAs(UnmanagedType.U2)] char p2);

    /// <summary>
    /// Removes p2 characters from zero-based index p1 and returns the new length: "abcdef", 1, 2
    /// becomes "adef" and returns 4.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringDelete(ATL.NativeStringHandle* p0, int p1, int p2);
    /// <summary>
    /// Same result convention as StringCompare but ignores case, so "ABC" against "abc" gives zero.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringCompareNoCase(ATL.NativeStringHandle* p0, char* p1);

    /// <summary>
    /// U1 on the return maps a one-byte native bool. Without it the marshaler would read a
    /// four-byte Win32 BOOL, including bytes the callee never set.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool StringIsEmpty(ATL.AtlStringHolder* p0);

    /// <summary>
    /// Zero-based index into the string; the return is marshaled as a 16-bit character for the same
    /// reason as StringFromChar's argument.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U2)]
    internal static extern unsafe char StringGetAt(ATL.AtlStringHolder* p0, int p1);

    /// <summary>
    /// Appends the contents of p1 to the end of p0 in place; nothing is returned, so p0 itself is
    /// the result.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringAppend(ATL.AtlStringHolder* p0, ATL.AtlStringHolder* p1);

    /// <summary>
    /// Same signature and 16-bit return marshaling as StringGetAt, reading the character at
    /// zero-based position p1.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U2)]
    internal static extern unsafe char StringCharAt(ATL.AtlStringHolder* p0, int p1);

    /// <summary>
    /// Takes a wide-string pointer and returns a one-byte bool, marshaled through U1 like
    /// StringIsEmpty.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool TextCheckPrimary(char* p0);
    /// <summary>
    /// Same shape as TextCheckPrimary: a wide-string pointer in, a one-byte bool out.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern unsafe bool TextCheckSecondary(char* p0);
    /// <summary>
    /// Converts the leading numeric part of a wide string: "3.5kg" gives 3.5, and text with no
    /// number gives 0.0. A result of 0.0 therefore does not by itself mean failure; wcstod reports
    /// where parsing stopped.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double _wtof(char* p0);

    /// <summary>
    /// Takes the size in bytes as an unsigned 64-bit value; release the block with DeleteArray.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* NewArray(ulong p0);
    /// <summary>
    /// Writes up to p3 wide characters into p2 and returns the count including the terminator, or 0
    /// on failure. With p3 set to 0 it returns the needed size without writing, which lets a first
    /// call size the buffer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GetLocaleInfoW(uint p0, uint p1, char* p2, int p3);

    /// <summary>
    /// Compares p2 bytes, not characters, so two 5-character wide strings need a count of 10. Only
    /// the sign of the result is meaningful.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int memcmp(void* p0, void* p1, ulong p2);

    /// <summary>Creates a GUID.</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CoCreateGuid(_GUID* p0);

    /// <summary>Converts a string to a <see href="https://learn.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/floating-point-numeric-types">double</see> value.</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe double wcstod(char* p0, char** p1);

    /// <summary>
    /// Counts wide characters before the terminator, not bytes: "abc" gives 3, while its buffer
    /// needs 8 bytes including the terminator.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong wcslen(char* p0);

    /// <summary>
    /// Unlike memcpy, copies correctly when the source and destination ranges overlap. The count is
    /// in bytes and the destination pointer is returned.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memmove(void* p0, void* p1, ulong p2);
    /// <summary>
    /// Length in characters, excluding the terminator, so an empty string gives 0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringGetLength(ATL.AtlStringHolder* p0);
    /// <summary>
    /// Restores the module state that MaintainStateConstruct replaced. It must run on the same
    /// thread, in reverse order of nested constructs.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MaintainStateDestruct(AFX_MAINTAIN_STATE2* p0);
    /// <summary>Obtains the static module state for MFC</summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe AFX_MODULE_STATE* AfxGetStaticModuleState();
    /// <summary>
    /// Switches the current thread to module state p1, such as the one from
    /// AfxGetStaticModuleState, and records the previous state in p0. A skipped
    /// MaintainStateDestruct leaves the thread in the wrong module state.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe AFX_MAINTAIN_STATE2* MaintainStateConstruct(AFX_MAINTAIN_STATE2* p0, AFX_MODULE_STATE* p1);
    /// <summary>
    /// Writes p2 bytes from p1 to handle p0 and stores the count actually written in *p3, which can
    /// be less than p2. A zero return means failure, with the reason captured through SetLastError;
    /// p4 is null for synchronous handles.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int WriteFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);
    /// <summary><b>SetFilePointer</b> moves the file pointer of the specified file.</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint SetFilePointer(void* p0, int p1, int* p2, uint p3);
    /// <summary>
    /// On failure returns null and leaves the old block allocated, so assigning the result straight
    /// back to the only pointer would lose the block.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* realloc(void* p0, ulong p1);
    /// <summary>
    /// Returns nonzero on success. Each handle is closed once, after which its value may be reused
    /// by the system for another object.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CloseHandle(void* p0);
    /// <summary><b>ReadFile</b> reads data from the specified file or input/output (I/O) device. Reads occur at the position specified by the file pointer if supported by the device.</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ReadFile(void* p0, void* p1, uint p2, uint* p3, _OVERLAPPED* p4);
    /// <summary>
    /// On failure returns INVALID_HANDLE_VALUE, with all bits set, not null, so compare against
    /// that value before use. The other arguments are access, share mode, security attributes,
    /// creation disposition, flags and a template handle.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* CreateFileW(char* p0, uint p1, uint p2, _SECURITY_ATTRIBUTES* p3, uint p4, uint p5, void* p6);
    /// <summary>
    /// Stock objects belong to the system, so they never need DeleteObject and may be selected into
    /// any DC.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* GetStockObject(int p0);
    /// <summary>
    /// Copies p2 entries starting at index p1 into p3 and returns how many were copied. With p3
    /// null it returns the palette's entry count instead.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetPaletteEntries(HPALETTE__* p0, uint p1, uint p2, tagPALETTEENTRY* p3);

    /// <summary>
    /// Returns a new palette owned by the caller, to be released with DeleteObject once it is no
    /// longer selected into a DC.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HPALETTE__* CreateHalftonePalette(HDC__* p0);

    /// <summary>
    /// Fails for an object still selected into a DC, so put the previous object back with
    /// SelectObject first.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DeleteObject(void* p0);

    /// <summary>
    /// Runs GDI calls batched for the current thread. It is needed before reading pixels that GDI
    /// drew into a DIB section through the bits pointer from CreateDIBSection.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int GdiFlush();
    /// <summary>
    /// Pairs with GetDC, and p0 must be the window that was passed to GetDC. A DC from
    /// CreateCompatibleDC goes to DeleteDC instead.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int ReleaseDC(HWND__* p0, HDC__* p1);

    /// <summary>
    /// Releases a memory DC from CreateCompatibleDC. Objects selected into it should be swapped
    /// back out first so they can be deleted afterwards.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DeleteDC(HDC__* p0);

    /// <summary>
    /// Takes the destination DC, x, y, width and height, then the source DC, x, y, width and
    /// height, then a raster operation. Unequal sizes scale the image, and SetStretchBltMode on the
    /// destination decides how pixels are combined.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StretchBlt(HDC__* p0, int p1, int p2, int p3, int p4, HDC__* p5, int p6, int p7, int p8, int p9, uint p10);
    /// <summary>
    /// Returns the previous mode, or 0 on failure, so the old mode can be restored after drawing.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int SetStretchBltMode(HDC__* p0, int p1);
    /// <summary>
    /// Same as StretchBlt without a source width and height. The source rectangle matches the
    /// destination size, so no scaling happens.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int BitBlt(HDC__* p0, int p1, int p2, int p3, int p4, HDC__* p5, int p6, int p7, uint p8);
    /// <summary>
    /// Sets p2 color entries from index p1 in the DIB section selected into p0 and returns the
    /// number set. It only applies to formats of 8 bits per pixel or fewer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint SetDIBColorTable(HDC__* p0, uint p1, uint p2, tagRGBQUAD* p3);

    /// <summary>
    /// Returns the object previously selected. Select it back before the DC is released or deleted,
    /// and before deleting the object put in here.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* SelectObject(HDC__* p0, void* p1);
    /// <summary>
    /// Fills memory with only the low byte of p1, so 0x1234 fills with 0x34; the count is in bytes.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memset(void* p0, int p1, ulong p2);

    /// <summary>
    /// Returns the address of the calling thread's errno, so the value is per thread and must be
    /// read right after the call that set it.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int* _errno();

    /// <summary>
    /// Calls the current invalid-parameter handler with no details; with the default handler the
    /// process ends.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _invalid_parameter_noinfo();
    /// <summary>
    /// Overlapping source and destination ranges give an undefined result; memmove is the
    /// overlap-tolerant variant.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* memcpy(void* p0, void* p1, ulong p2);

    /// <summary>
    /// A null p0 makes a memory DC compatible with the screen. Its initial bitmap is 1x1 monochrome
    /// until SelectObject puts another bitmap in.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HDC__* CreateCompatibleDC(HDC__* p0);

    /// <summary>
    /// Returns the bitmap and stores a pointer to its pixel bits in *p3; the bits are freed with
    /// the bitmap by DeleteObject. Rows are padded to four-byte multiples: 24 bits per pixel at
    /// width 5 is 15 bytes, rounded up to 16.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HBITMAP__* CreateDIBSection(HDC__* p0, tagBITMAPINFO* p1, uint p2, void** p3, void* p4, uint p5);
    /// <summary>
    /// A null window gives a DC for the whole screen. Every non-null result must go back through
    /// ReleaseDC.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HDC__* GetDC(HWND__* p0);

    /// <summary>Causes the space assigned to pointer p to be deallocated; that is, made available for further allocation. If pointer p is <see href="https://learn.microsoft.com/en-us/cpp/c-runtime-library/reference/null-macro-constants">NULL</see>, no action occurs; if p does not match a pointer returned by <b>calloc</b>, <b>malloc</b>, or <b>realloc</b>, or is a pointer that has been freed, invalid heap information can be given, which can break subsequent heap operations.</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void free(void* p0);
    /// <summary>
    /// Size in bytes; returns null on failure. The block is released only with free, not with
    /// delete or DeleteArray.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* malloc(ulong p0);

    /// <summary>
    /// The returned handle belongs to the clipboard. The caller may lock and read it but must not
    /// free it, and it is only valid while the clipboard stays open.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* GetClipboardData(uint p0);
    /// <summary>
    /// Ends the session begun by OpenClipboard so other windows can use the clipboard; it must
    /// follow every successful OpenClipboard.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int CloseClipboard();
    /// <summary>
    /// On success the system takes ownership of p1, so the caller must neither free it nor keep
    /// writing to it. On a null return the caller still owns p1.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* SetClipboardData(uint p0, void* p1);
    /// <summary>
    /// Decrements the lock count. A zero return with last error 0 means the count reached zero, not
    /// a failure, which is why the captured last error matters here.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int GlobalUnlock(void* p0);
    /// <summary>
    /// Returns a pointer usable until the matching GlobalUnlock; movable memory must be locked
    /// before it is read or written.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* GlobalLock(void* p0);
    /// <summary>
    /// p0 holds the allocation flags and p1 the size in bytes; memory given to SetClipboardData is
    /// expected to be movable.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* GlobalAlloc(uint p0, ulong p1);
    /// <summary>
    /// Requires an open clipboard and makes the window passed to OpenClipboard its owner. If that
    /// window was null, a later SetClipboardData fails.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int EmptyClipboard();
    /// <summary>
    /// Returns a pointer to a thread object owned by MFC; the caller must not delete it.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWinThread* AfxGetThread();
    /// <summary>
    /// Fails while another window holds the clipboard, so callers may need to retry. Every success
    /// must be matched by CloseClipboard.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int OpenClipboard(HWND__* p0);

    /// <summary>
    /// Decrements the module's load count. Pointers into the module, including resource bytes from
    /// LockResource, become invalid once the count reaches zero.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FreeLibrary(HINSTANCE__* p0);
    /// <summary>
    /// p1 is reserved and must be null, and p2 carries the load flags. Loading as a data file is
    /// enough for reading resources.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__* LoadLibraryExW(char* p0, void* p1, uint p2);

    /// <summary>
    /// Size in bytes of the resource found by FindResourceW; 0 means failure.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint SizeofResource(HINSTANCE__* p0, HRSRC__* p1);
    /// <summary>
    /// Scans an icon or cursor directory held in resource bytes, with p1 nonzero for icons and zero
    /// for cursors. It returns the integer id of the best-fitting image, which is then passed to
    /// FindResourceW.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int LookupIconIdFromDirectory(byte* p0, int p1);
    /// <summary>
    /// Nothing is actually locked and nothing needs unlocking; the pointer stays valid while the
    /// module is loaded.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* LockResource(void* p0);
    /// <summary>
    /// Takes the module and the handle from FindResourceW; the result goes to LockResource to reach
    /// the bytes.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* LoadResource(HINSTANCE__* p0, HRSRC__* p1);
    /// <summary>
    /// p1 is the resource name and p2 its type. Integer ids are passed as pointers whose value is
    /// the id.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HRSRC__* FindResourceW(HINSTANCE__* p0, char* p1, char* p2);
    /// <summary>
    /// p1 is the byte size from SizeofResource, p2 is nonzero for an icon, and p3 is a format
    /// version; the system default icon size is used.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HICON__* CreateIconFromResource(byte* p0, uint p1, int p2, uint p3);

    /// <summary>
    /// Adds a desired width and height, where 0 means the system default, and load flags to the
    /// arguments of CreateIconFromResource.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HICON__* CreateIconFromResourceEx(byte* p0, uint p1, int p2, uint p3, int p4, int p5, uint p6);
    /// <summary>
    /// Pairs with __CxxRegisterExceptionObject on the same storage and runs when the handling block
    /// is left.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
    /// <summary>
    /// Reports the byte size of the storage that __CxxRegisterExceptionObject needs, so that
    /// storage can be reserved first.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int __CxxQueryExceptionSize();
    /// <summary>
    /// Examines exception pointers to tell whether the current exception is a rethrow of one
    /// already being handled.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxDetectRethrow(void* p0);
    /// <summary>
    /// Records the exception object in caller-provided storage sized by __CxxQueryExceptionSize;
    /// undo it with __CxxUnregisterExceptionObject.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
    /// <summary>
    /// Used as an exception filter: it checks the exception against the handler's type information,
    /// and its result decides whether that handler runs.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    /// <summary>
    /// Thread-local counterpart of SetInvalidParameterHandler; it applies only to the calling
    /// thread.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SetThreadInvalidParameterHandler(sbyte* p0);

    /// <summary>
    /// Ordinal comparison of UTF-16 code units, so 'B' sorts before 'a'; _wcsicmp ignores case.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int wcscmp(char* p0, char* p1);
    /// <summary>
    /// Stores a copy at index p1 and grows the array when p1 is at or past its size. Setting index
    /// 5 in a 3-element array grows it to 6, with the gap filled by empty strings.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringArraySetAtGrow(CStringArray* p0, long p1, ATL.NativeStringHandle* p2);
    /// <summary>
    /// Removes p2 elements from index p1 and shifts later ones down: removing 1 at index 0 of [a,
    /// b, c] leaves [b, c].
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringArrayRemoveAt(CStringArray* p0, long p1, long p2);

    /// <summary>The <b>VariantClear</b> function clears a <a href="https://docs.microsoft.com/windows/desktop/api/oaidl/ns-oaidl-variant">VARIANT</a> by setting the <i>vt</i> field to VT_EMPTY.</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VariantClear(tagVARIANT* p0);

    /// <summary>
    /// Sets the type to empty without freeing anything, so use it only on uninitialized storage. A
    /// variant that already holds a string or an interface goes through VariantClear instead.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void VariantInit(tagVARIANT* p0);

    /// <summary>The <c>SysFreeString</c> function frees a string allocated previously by <a href="https://docs.microsoft.com/windows/desktop/api/oleauto/nf-oleauto-sysallocstring">SysAllocString</a>, <a href="https://docs.microsoft.com/windows/desktop/api/oleauto/nf-oleauto-sysallocstring">SysAllocStringByteLen</a>, <a href="https://docs.microsoft.com/windows/desktop/api/oleauto/nf-oleauto-sysallocstring">SysAllocStringLen</a>, <a href="https://docs.microsoft.com/windows/desktop/api/oleauto/nf-oleauto-sysreallocstring">SysReAllocString</a>, or <a href="https://docs.microsoft.com/windows/desktop/api/oleauto/nf-oleauto-sysreallocstringlen">SysReAllocStringLen</a>.</summary>
    /// <remarks>
    /// A <b>NULL</b> pointer is a valid value for bstrString and will be ignored.
    /// </remarks>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void SysFreeString(char* p0);
    /// <summary>
    /// Copies a null-terminated wide string into a newly allocated string and returns null on
    /// failure; release the result with SysFreeString.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* SysAllocString(char* p0);

    /// <summary>
    /// Raises an error for the given HRESULT and does not return normally.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _com_issue_error(int p0);
    /// <summary>
    /// Assigns a null-terminated wide buffer into a constructed p0 and returns p0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringAssign(ATL.NativeStringHandle* p0, char* p1);

    /// <summary>
    /// Declared without DllImport; takes caller-owned critical section storage and two 32-bit
    /// values and returns an int status.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InitCriticalSection(_RTL_CRITICAL_SECTION* p0, uint p1, uint p2);

    /// <summary>
    /// Constructs into caller storage at p0 and returns the same pointer, the same shape as the
    /// other constructors here.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.CAtlComModule* ComModuleConstruct(ATL.CAtlComModule* p0);

    /// <summary>
    /// Takes the same module object as ComModuleConstruct; pair it with ComModuleUnlock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ComModuleLock(ATL.CAtlComModule* p0);

    /// <summary>
    /// Counterpart of ComModuleLock on the same object; every lock is matched by one unlock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ComModuleUnlock(ATL.CAtlComModule* p0);

    /// <summary>
    /// Appends a null-terminated wide buffer to p0 in place and returns p0 for chaining.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringAppendAssign(ATL.NativeStringHandle* p0, char* p1);

    /// <summary>
    /// Ends a StringGetBuffer session by setting the length to p1 explicitly, so the buffer does
    /// not need a terminator.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringReleaseBufferSetLength(ATL.AtlStringHolder* p0, int p1);
    /// <summary>
    /// Returns a writable buffer of at least p1 characters. The string must not be used through
    /// other calls until StringReleaseBuffer or StringReleaseBufferSetLength ends the session.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* StringGetBuffer(ATL.AtlStringHolder* p0, int p1);
    /// <summary>
    /// Ends a StringGetBuffer session and recomputes the length by scanning for a terminator
    /// written into the buffer.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringReleaseBuffer(ATL.AtlStringHolder* p0);

    /// <summary>Get the node type of the current node.</summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe MSXML2.tagDOMNodeType XmlGetNodeType(MSXML2.IXMLDOMNode* p0);

    /// <summary>
    /// p0 is the node and p1 receives the result, which is also returned. The parent of a document
    /// or of a detached node holds null.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlNodePtr* XmlGetParentNode(MSXML2.IXMLDOMNode* p0, XmlNodePtr* p1);

    /// <summary>
    /// Returns the child collection into p1; iterate it with XmlGetListLength and XmlGetListItem.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlNodeListPtr* XmlGetChildNodes(MSXML2.IXMLDOMNode* p0, XmlNodeListPtr* p1);

    /// <summary>
    /// The result holds null when the node has no children, so test it before use.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlNodePtr* XmlGetFirstChild(MSXML2.IXMLDOMNode* p0, XmlNodePtr* p1);

    /// <summary>
    /// Holds null after the last sibling, which ends a walk started with XmlGetFirstChild.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlNodePtr* XmlGetNextSibling(MSXML2.IXMLDOMNode* p0, XmlNodePtr* p1);

    /// <summary>
    /// Returns the node's attribute map into p1; walk it with XmlGetMapLength and XmlGetMapItem.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe NativeRefA* XmlGetAttributes(MSXML2.IXMLDOMNode* p0, NativeRefA* p1);

    /// <summary>
    /// p2 is the new child and p3 a variant naming the reference child. An empty or null reference
    /// inserts at the end, as XmlAppendChild does.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlNodePtr* XmlInsertBefore(MSXML2.IXMLDOMNode* p0, XmlNodePtr* p1, MSXML2.IXMLDOMNode* p2, _variant_t* p3);

    /// <summary>
    /// p2 must be a direct child of p0. The removed node comes back in p1 and can be inserted
    /// elsewhere.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlNodePtr* XmlRemoveChild(MSXML2.IXMLDOMNode* p0, XmlNodePtr* p1, MSXML2.IXMLDOMNode* p2);

    /// <summary>
    /// Adds p2 as the last child of p0; a node that already has a parent is moved, not copied.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlNodePtr* XmlAppendChild(MSXML2.IXMLDOMNode* p0, XmlNodePtr* p1, MSXML2.IXMLDOMNode* p2);

    /// <summary>
    /// Returns the document that owns p0; a node from another document must be cloned or imported
    /// before insertion.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlDocumentPtr* XmlGetOwnerDocument(MSXML2.IXMLDOMNode* p0, XmlDocumentPtr* p1);

    /// <summary>
    /// Evaluates the expression in p2 relative to p0; when nothing matches, the result holds null.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlNodePtr* XmlSelectSingleNode(MSXML2.IXMLDOMNode* p0, XmlNodePtr* p1, _bstr_t* p2);

    /// <summary>
    /// Sets the document property named by p1 to the variant in p2 and returns an HRESULT status.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int XmlSetProperty(MSXML2.IXMLDOMDocument2* p0, _bstr_t* p1, _variant_t* p2);

    /// <summary>
    /// Zero-based; an index at or past XmlGetListLength gives null.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlNodePtr* XmlGetListItem(MSXML2.IXMLDOMNodeList* p0, XmlNodePtr* p1, int p2);

    /// <summary>
    /// Returns the number of items, so valid indexes run from 0 to this value minus 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int XmlGetListLength(MSXML2.IXMLDOMNodeList* p0);

    /// <summary>
    /// Zero-based access into the attribute map, with the same range rule as XmlGetListItem.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlNodePtr* XmlGetMapItem(MSXML2.IXMLDOMNamedNodeMap* p0, XmlNodePtr* p1, int p2);

    /// <summary>
    /// Number of entries in the attribute map; 0 means no attributes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int XmlGetMapLength(MSXML2.IXMLDOMNamedNodeMap* p0);

    /// <summary>
    /// Sets attribute p1 on the element to the value in p2, replacing any existing value.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int XmlSetAttribute(MSXML2.IXMLDOMElement* p0, _bstr_t* p1, _variant_t* p2);

    /// <summary>
    /// Removes the named attribute; removing one that does not exist leaves the element unchanged.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int XmlRemoveAttribute(MSXML2.IXMLDOMElement* p0, _bstr_t* p1);

    /// <summary>
    /// Holds null for a document that has no root element yet.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlElementPtr* XmlGetDocumentElement(MSXML2.IXMLDOMDocument* p0, XmlElementPtr* p1);

    /// <summary>
    /// The new element belongs to the document but is not in the tree until it is appended or
    /// inserted.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlElementPtr* XmlCreateElement(MSXML2.IXMLDOMDocument* p0, XmlElementPtr* p1, _bstr_t* p2);

    /// <summary>
    /// Creates a text node from p2, not yet attached to the tree.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe NativeRefC* XmlCreateTextNode(MSXML2.IXMLDOMDocument* p0, NativeRefC* p1, _bstr_t* p2);

    /// <summary>
    /// p2 is the target and p3 the data, for example "xml" and "version='1.0'"; the result must
    /// still be inserted.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe NativeRefB* XmlCreateProcessingInstruction(MSXML2.IXMLDOMDocument* p0, NativeRefB* p1, _bstr_t* p2, _bstr_t* p3);

    /// <summary>
    /// Returns a 16-bit VARIANT_BOOL, -1 for success and 0 for failure, so test for nonzero rather
    /// than comparing with 1.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe short XmlLoad(MSXML2.IXMLDOMDocument* p0, _variant_t* p1);
    /// <summary>
    /// Returns an HRESULT; negative values are failures, and zero or positive values are success
    /// codes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int XmlSave(MSXML2.IXMLDOMDocument* p0, _variant_t* p1);

    /// <summary>
    /// Returns null on success and the same handle on failure, the reverse of most Win32 calls.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* LocalFree(void* p0);
    /// <summary>
    /// Puts the object into its running state and returns an HRESULT.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int OleRun(IUnknown* p0);
    /// <summary>
    /// Raises an MFC memory exception and does not return.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowMemoryException();
    /// <summary>
    /// Length in bytes excluding the terminator: a 3-character string gives 6.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint SysStringByteLen(char* p0);
    /// <summary>
    /// Nonzero on success. It fails if the file is missing or is open without delete sharing, with
    /// the reason in the captured last error.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int DeleteFileW(char* p0);

    /// <summary>
    /// Raises an MFC OLE exception carrying p0 and does not return.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowOleException(int p0);
    /// <summary>
    /// Raises an MFC invalid-argument exception and does not return.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void AfxThrowInvalidArgException();

    /// <summary>
    /// p2 is a locale and p3 flags. The result is a code for less, equal, greater or null rather
    /// than a signed difference, so compare it against those codes.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VarBstrCmp(char* p0, char* p1, uint p2, uint p3);

    /// <summary>
    /// Stores a copy of a wide buffer at index p1, growing the array as needed like the handle
    /// overload above.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringArraySetAtGrow(CStringArray* p0, long p1, char* p2);
    /// <summary>
    /// Returns INVALID_FILE_ATTRIBUTES, with all bits set, when the path is missing or unreadable,
    /// so check for that before testing individual bits.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetFileAttributesW(char* p0);
    /// <summary>
    /// p0 is the buffer size in characters, and the returned path ends with a backslash. The result
    /// is the length written without the terminator, or the required size with it when the buffer
    /// is too small.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint GetTempPathW(uint p0, char* p1);
    /// <summary>
    /// Assigns from a variant into p0 and returns p0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringAssign(ATL.NativeStringHandle* p0, tagVARIANT* p1);
    /// <summary>
    /// Takes the class id, an outer object that is null unless aggregating, context flags, an
    /// interface id and an out pointer. The out pointer carries a reference the caller must
    /// release, and COM must be initialized on the thread first.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int CoCreateInstance(_GUID* p0, IUnknown* p1, uint p2, _GUID* p3, void** p4);
    /// <summary>
    /// Needs room for 39 characters, 38 plus the terminator. Returns the count written including
    /// the terminator, or 0 when p2 is too small.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringFromGUID2(_GUID* p0, char* p1, int p2);

    /// <summary>
    /// Writes -1 for true or 0 for false to *p3. Text it cannot parse yields an error HRESULT, and
    /// the output should not be read then.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VarBoolFromStr(char* p0, uint p1, uint p2, short* p3);
    /// <summary>
    /// Copies exactly p1 characters, so the source may contain embedded nulls; with a null p0 it
    /// allocates p1 uninitialized characters.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* SysAllocStringLen(char* p0, uint p1);
    /// <summary>
    /// Takes narrow strings, and a null p1 only queries the current locale. The returned string
    /// belongs to the runtime and is overwritten by later calls.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe sbyte* setlocale(int p0, sbyte* p1);

    /// <summary>
    /// Converts p1 into p0 using flags p2 and target type p3. p0 may equal p1 for an in-place
    /// conversion.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int VariantChangeType(tagVARIANT* p0, tagVARIANT* p1, ushort p2, ushort p3);

    /// <summary>
    /// Runs application initialization on p0 and returns nonzero to continue or zero to stop
    /// startup.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int AppInitInstance(CWinApp* p0);
    /// <summary>
    /// Ends the application object built by AppConstruct; its storage stays with the caller.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void AppDestruct(CWinApp* p0);
    /// <summary>
    /// Constructs the application object in p0 with the wide name p1 and returns p0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CWinApp* AppConstruct(CWinApp* p0, char* p1);
    /// <summary>
    /// Builds from p2 narrow bytes converted to wide characters; the explicit count lets the input
    /// lack a terminator.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringConstruct(ATL.NativeStringHandle* p0, sbyte* p1, int p2);
    /// <summary>
    /// Builds from exactly p2 wide characters, so the input need not be terminated.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringConstruct(ATL.NativeStringHandle* p0, char* p1, int p2);
    /// <summary>
    /// Reads up to p2 bytes and returns how many were read; fewer than requested means the data ran
    /// out.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint ArchiveRead(CArchive* p0, void* p1, uint p2);
    /// <summary>
    /// Reads a string length prefix and stores a flag about the character width in *p1.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong AfxReadStringLength(CArchive* p0, int* p1);
    /// <summary>
    /// Writes p2 bytes into the archive buffer; the bytes reach the file at flush or close.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ArchiveWrite(CArchive* p0, void* p1, uint p2);
    /// <summary>
    /// Writes a length prefix for p1 characters, with p2 indicating wide characters.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void AfxWriteStringLength(CArchive* p0, ulong p1, int p2);
    /// <summary>
    /// Reads a time value into p1 and returns the archive for chaining.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CArchive* ArchiveReadTime(CArchive* p0, ATL.CTime* p1);
    /// <summary>
    /// Sets the schema number that the next object read from the archive reports.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ArchiveSetObjectSchema(CArchive* p0, uint p1);
    /// <summary>
    /// Closes the file handle; close any archive on it first.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FileClose(CFile* p0);
    /// <summary>
    /// Flushes and detaches the archive. Close the archive before the file it wraps, since it may
    /// still hold buffered bytes.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ArchiveClose(CArchive* p0);
    /// <summary>
    /// Takes the time by value and returns the archive for chaining.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CArchive* ArchiveWriteTime(CArchive* p0, ATL.CTime p1);
    /// <summary>
    /// Raises an archive exception with cause p0 and file name p1, and does not return.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void AfxThrowArchiveException(int p0, char* p1);
    /// <summary>
    /// Pushes buffered bytes to the file without closing the archive.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ArchiveFlush(CArchive* p0);
    /// <summary>
    /// Destroys the archive object; its storage stays with the caller.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ArchiveDestruct(CArchive* p0);
    /// <summary>
    /// p1 is the file, p2 the mode, p3 the buffer size and p4 an optional buffer. The file must
    /// outlive the archive.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CArchive* ArchiveConstruct(CArchive* p0, CFile* p1, uint p2, int p3, void* p4);
    /// <summary>
    /// Returns nonzero on success. On failure, details go into p3 when it is non-null instead of
    /// being thrown.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int FileOpen(CFile* p0, char* p1, uint p2, CFileException* p3);
    /// <summary>
    /// Constructs an exception object in caller storage, suitable for passing to FileOpen.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CException* FileExceptionConstruct(CException* p0);
    /// <summary>
    /// Destroys a file object from FileConstruct; close it first if it was opened.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FileDestruct(CFile* p0);
    /// <summary>
    /// Constructs an unopened file object in p0 for FileOpen to use.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CFile* FileConstruct(CFile* p0);
    /// <summary>
    /// p0 must be able to hold a full path. A backslash is added between the parts when needed, so
    /// C:\dir plus a.txt gives C:\dir\a.txt.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int PathAppendW(char* p0, char* p1);
    /// <summary>
    /// p1 is the destination capacity in characters, including the terminator. Returns 0 on success
    /// and an error code, after calling the invalid-parameter handler, when the source does not
    /// fit.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int wcscpy_s(char* p0, ulong p1, char* p2);
    /// <summary>
    /// Returns seconds since the Unix epoch as 64 bits and also stores them in *p0 when p0 is
    /// non-null.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe long _time64(long* p0);
    /// <summary>
    /// Removes leading and trailing whitespace in place and returns p0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringTrim(ATL.NativeStringHandle* p0);
    /// <summary>
    /// Removes every instance of p1 and returns how many were removed: "a-b-c" without '-' becomes
    /// "abc" and returns 2.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringRemove(ATL.NativeStringHandle* p0, [MarshalAs(UnmanagedType.U2)] char p1);
    /// <summary>
    /// Returns the string manager that backs p0, usable with the StringConstruct overload that
    /// takes one.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.IAtlStringMgr* StringGetManager(ATL.NativeStringHandle* p0);
    /// <summary>
    /// Constructs an empty string that allocates through manager p1.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringConstruct(ATL.NativeStringHandle* p0, ATL.IAtlStringMgr* p1);
    /// <summary>
    /// Sets p0 to two character ranges joined together, each given with an explicit length.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringConcatenate(ATL.AtlStringHolder* p0, char* p1, int p2, char* p3, int p4);
    /// <summary>
    /// Allocates room for p1 elements of p2 bytes each and links the new block at the head of the
    /// chain in *p0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CPlex* PlexCreate(CPlex** p0, ulong p1, ulong p2);
    /// <summary>
    /// Hashes a wide string key; equal strings give equal hashes.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint HashStringKey(char* p0);
    /// <summary>
    /// Reads an element count that was written by ArchiveWriteCount.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong ArchiveReadCount(CArchive* p0);
    /// <summary>
    /// Loads or stores p2 strings starting at p1, depending on the archive's direction.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ArchiveSerializeStrings(CArchive* p0, ATL.NativeStringHandle* p1, long p2);
    /// <summary>
    /// Writes an element count for ArchiveReadCount to read back.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ArchiveWriteCount(CArchive* p0, ulong p1);
    /// <summary>
    /// Frees p0 and every block linked after it.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void PlexFreeChain(CPlex* p0);
    /// <summary>
    /// Writes p2 bytes from p1 directly to the file, bypassing any archive buffering.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void FileWrite(CFile* p0, void* p1, uint p2);
    /// <summary>
    /// p2 is the base, where 0 detects 0x and 0 prefixes, and *p1 receives where parsing stopped,
    /// equal to p0 when there are no digits. "0x1F" in base 16 gives 31; overflow returns
    /// 4294967295 and sets errno.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe uint wcstoul(char* p0, char** p1, int p2);
    /// <summary>
    /// Returns null when the object is not of the target type, so check the result before use.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);
    /// <summary>
    /// Takes a wide-string pointer and returns an int result.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int TextEvaluate(char* p0);
    /// <summary>
    /// Returns the string's read-only buffer, valid until the string next changes.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* StringGetString(ATL.AtlStringHolder* p0);
    /// <summary>
    /// Copies the value for key p1 into p2 and returns nonzero when the key is found; p2 is left as
    /// it was otherwise.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int MapLookup(CMapStringToString* p0, char* p1, ATL.NativeStringHandle* p2);
    /// <summary>
    /// Returns the value slot for p1 and inserts an empty value when the key is missing, so it is
    /// not a pure lookup.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* MapItem(CMapStringToString* p0, char* p1);
    /// <summary>
    /// Fills the key and value at *p1 and advances *p1, which becomes null after the last entry.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MapGetNextAssoc(CMapStringToString* p0, __POSITION** p1, ATL.NativeStringHandle* p2, ATL.NativeStringHandle* p3);
    /// <summary>
    /// Empties the map; position values from MapGetNextAssoc become invalid afterwards.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MapRemoveAll(CMapStringToString* p0);
    /// <summary>
    /// Destroys the map in p0; its storage stays with the caller.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void MapDestruct(CMapStringToString* p0);
    /// <summary>
    /// Constructs an empty map in p0, with p1 as the allocation block size.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CMapStringToString* MapConstruct(CMapStringToString* p0, long p1);
    /// <summary>
    /// p2 is a VARIANT_BOOL: -1 copies descendants and 0 copies only the node; the clone has no
    /// parent.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe XmlNodePtr* XmlCloneNode(MSXML2.IXMLDOMNode* p0, XmlNodePtr* p1, short p2);
    /// <summary>
    /// Takes the character as an unsigned 16-bit value; nonzero means it is a decimal digit.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int iswdigit(ushort p0);
    /// <summary>
    /// Same convention as iswdigit; nonzero means a letter in the current locale.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int iswalpha(ushort p0);
    /// <summary>
    /// Capacity in characters, which is at least StringGetLength.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringGetAllocLength(ATL.AtlStringHolder* p0);
    /// <summary>
    /// Replaces each non-overlapping match of p1 with p2 and returns the count: "aaa" with "aa"
    /// replaced by "b" gives "ba" and 1.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringReplace(ATL.NativeStringHandle* p0, char* p1, char* p2);
    /// <summary>
    /// Appends another string to p0 in place and returns p0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringAppendAssign(ATL.NativeStringHandle* p0, ATL.AtlStringHolder* p1);
    /// <summary>
    /// Appends a null-terminated wide buffer to p0 in place.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringAppend(ATL.AtlStringHolder* p0, char* p1);

    /// <summary>
    /// Appends one 16-bit character, passed through U2, to p0 in place.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringAppendChar(ATL.AtlStringHolder* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    /// <summary>Searches for a character within a wide-character string</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe char* wcschr(char* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    /// <summary>
    /// Deletes an MFC exception object after it has been handled; heap-allocated exceptions leak
    /// without this call.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void ExceptionDelete(CException* p0);

    /// <summary>
    /// Appends a single narrow character, converted to wide, and returns p0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringAppendAssign(ATL.NativeStringHandle* p0, sbyte p1);

    /// <summary>The GetUserDefaultLCID function returns the user-default locale identifier for the current user.</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern uint GetUserDefaultLCID();
    /// <summary>
    /// Sets the string to empty while keeping the object alive.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringEmpty(ATL.AtlStringHolder* p0);

    /// <summary>
    /// Constructs a holder in p0 that allocates through manager p1.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.AtlStringHolder* StringHolderConstruct(ATL.AtlStringHolder* p0, ATL.IAtlStringMgr* p1);

    /// <summary>IAtlStringMgr accessor</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.IAtlStringMgr* AfxGetStringManager();

    /// <summary>
    /// Releases per-thread state; the calling thread should not use that state afterwards.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void TerminateThreadState();
    /// <summary>
    /// Returns the index of the last occurrence or -1: "a.b.c" with '.' gives 3.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int StringReverseFind(ATL.NativeStringHandle* p0, [MarshalAs(UnmanagedType.U2)] char p1);

    /// <summary>
    /// Case-insensitive ordering, with the same sign convention as wcscmp.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _wcsicmp(char* p0, char* p1);
    /// <summary>
    /// p1 is the mode: 0 checks existence, 2 write, 4 read and 6 both. Returns 0 when allowed and
    /// -1 otherwise, with errno set.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _waccess(char* p0, int p1);
    /// <summary>
    /// Destroys the array and its strings; the array's storage stays with the caller.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void StringArrayDestruct(CStringArray* p0);

    /// <summary>
    /// Constructs an empty array in p0 and returns p0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe CStringArray* StringArrayConstruct(CStringArray* p0);

    /// <summary>
    /// Appends a null-terminated narrow buffer, converted to wide, and returns p0.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ATL.NativeStringHandle* StringAppendAssign(ATL.NativeStringHandle* p0, sbyte* p1);

    /// <summary>Formats and stores date/time values in the locale-specific format.</summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe ulong strftime(sbyte* p0, ulong p1, sbyte* p2, tm* p3);

    /// <summary>
    /// Returns a pointer to a per-thread buffer that the next call overwrites, or null for a time
    /// it cannot represent.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe tm* _localtime64(long* p0);
    /// <summary>
    /// "42abc" gives 42 and non-numeric text gives 0; overflow is not visible in the result.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int _wtoi(char* p0);
    /// <summary>
    /// Returns nonzero when the current module is a DLL.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int AfxIsModuleDll();
    /// <summary>
    /// p0 is the module, p1 the reason code and p2 reserved; returns nonzero to report success.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int InternalDllMain(HINSTANCE__* p0, uint p1, void* p2);

    /// <summary>
    /// Returns the instance handle of the current module.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe HINSTANCE__* AfxGetInstanceHandleHelper();

    /// <summary>
    /// Same arguments as InternalDllMain.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int RawDllMain(HINSTANCE__* p0, uint p1, void* p2);
    /// <summary>
    /// Filter used during frame unwinding; its result decides how the unwind proceeds.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

    /// <summary>
    /// Waits while another thread initializes a guarded static; it is called with the lock from
    /// _Init_thread_lock held.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_wait_v2();
    /// <summary>
    /// Wakes threads blocked in _Init_thread_wait_v2 once the guarded static is finished.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_notify();
    /// <summary>
    /// Releases the lock taken by _Init_thread_lock; every lock needs one unlock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_unlock();
    /// <summary>
    /// Taken around each check of a guarded static's state; release it with _Init_thread_unlock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _Init_thread_lock();
    /// <summary>
    /// Returns an identifier for the current fiber as an untyped pointer.
    /// </summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern unsafe void* _getFiberPtrId();
    /// <summary>
    /// Runs registered exit handlers and flushes streams without ending the process.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void _cexit();
    /// <summary>
    /// Takes milliseconds; 0 gives the rest of the time slice to other ready threads.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void Sleep(uint p0);
    /// <summary>
    /// Ends the process at once without running exit handlers.
    /// </summary>
    [DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void abort();
    /// <summary>GS static cookie initialization</summary>
    [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
    [SuppressUnmanagedCodeSecurity]
    internal static extern void __security_init_cookie();
}
