/*
 * Sends one path to the Recycle Bin through the shell32 SHFileOperation call, using a delete
 * operation whose flags request undo and suppress all UI. Drives of network, unknown or no-root
 * type are rejected with an IOException before the call. A nonzero return code or an aborted
 * operation is also raised as an IOException.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// Moves files to the Windows Recycle Bin using the Shell API.
/// </summary>
internal static class RecycleBin
{
    /// <summary>
    /// FO_DELETE combined with FOF_ALLOWUNDO recycles the file instead of deleting it permanently.
    /// </summary>
    private const uint FO_DELETE = 0x0003;
    private const ushort FOF_SILENT = 0x0004;           // Don't display UI
    private const ushort FOF_NOCONFIRMATION = 0x0010;   // No confirmation dialog
    private const ushort FOF_ALLOWUNDO = 0x0040;        // Send to Recycle Bin (not permanent)
    private const ushort FOF_NOERRORUI = 0x0400;        // No error UI

    /// <summary>
    /// Field order and types must match the native structure, and the Unicode charset pairs the
    /// struct with the wide-character entry point.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct SHFILEOPSTRUCT
    {
        public IntPtr hwnd;
        public uint wFunc;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pFrom;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pTo;
        public ushort fFlags;
        [MarshalAs(UnmanagedType.Bool)]
        public bool fAnyOperationsAborted;
        public IntPtr hNameMappings;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string lpszProgressTitle;
    }

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern int SHFileOperation(ref SHFILEOPSTRUCT lpFileOp);

    /// <summary>
    /// Sends the file at <paramref name="path"/> to the Windows Recycle Bin.
    /// </summary>
    public static void SendToRecycleBin(string path)
    {
        if (string.IsNullOrWhiteSpace(path))
        {
            throw new ArgumentException("Path is required.", nameof(path));
        }

        // "C:\a\b.txt" yields "C:\", which is checked below; a relative path such as "b.txt"
        // yields an empty root, so the drive check is skipped.
        var drive = Path.GetPathRoot(path);
        if (!string.IsNullOrEmpty(drive))
        {
            var driveType = new DriveInfo(drive).DriveType;
            // The shell cannot recycle on these drive types, and a delete with these flags could
            // remove the file outright.
            if (driveType == DriveType.Network || driveType == DriveType.Unknown || driveType == DriveType.NoRootDirectory)
            {
                throw new IOException(
                    $"Cannot move to the Recycle Bin: path is on a network or unsupported drive type ({driveType}). " +
                    $"File: {path}");
            }
        }

        var fileOp = new SHFILEOPSTRUCT
        {
            wFunc = FO_DELETE,
            pFrom = path + "\0\0", // double-null terminated
            fFlags = FOF_SILENT | FOF_NOCONFIRMATION | FOF_ALLOWUNDO | FOF_NOERRORUI
        };

        var result = SHFileOperation(ref fileOp);
        if (result != 0)
        {
            throw new IOException($"Failed to move file to the Recycle Bin (SHFileOperation returned 0x{result:X}): {path}");
        }
        // This flag is checked separately because it can be set even when the call returns zero.
        if (fileOp.fAnyOperationsAborted)
        {
            throw new IOException($"Move to the Recycle Bin was aborted: {path}");
        }
    }
}
