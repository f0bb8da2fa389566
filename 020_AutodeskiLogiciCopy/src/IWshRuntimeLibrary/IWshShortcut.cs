/*
 * Describes the Windows Script Host shortcut interface for COM interop, exposing only its full
 * name, its target path and Save.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IWshRuntimeLibrary
{
    [ComImport]
    [DefaultMember("FullName")]
    [Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [TypeIdentifier]
    public interface IWshShortcut
    {
        [DispId(0)]
        string FullName { [DispId(0)] [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// Reserves the COM vtable slots of members that are not declared here. This keeps
        /// TargetPath and Save at their native slot positions, so these placeholders must not be
        /// removed or reordered.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void _VtblGap1_9();

        [DispId(1005)]
        string TargetPath { [DispId(1005)] [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] get; [param: In] [DispId(1005)] [param: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall)] set; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        void _VtblGap2_5();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2001)]
        void Save();
    }
}
