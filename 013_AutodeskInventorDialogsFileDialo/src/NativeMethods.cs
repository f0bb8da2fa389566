// The Windows shell, COM memory, window manager and shell link calls that the file dialog makes (shell32, ole32, dwmapi).
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal static class NativeMethods
    {
        public const int NOERROR = 0;

        /// <summary>The shell's item attributes (SFGAO_*).</summary>
        [Flags]
        public enum SFGAOF : uint
        {
            SFGAO_NONE = 0,
            SFGAO_LINK = 0x00010000,
            SFGAO_STREAM = 0x00400000,
            SFGAO_FILESYSANCESTOR = 0x10000000,
            SFGAO_FOLDER = 0x20000000,
            SFGAO_FILESYSTEM = 0x40000000,
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern int SHParseDisplayName(string pszName, IntPtr pbc, out IntPtr ppidl, SFGAOF sfgaoIn, out SFGAOF psfgaoOut);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern bool SHGetPathFromIDListW(IntPtr pidl, StringBuilder pszPath);

        [DllImport("shell32.dll")]
        public static extern IntPtr ILClone(IntPtr pidl);

        [DllImport("shell32.dll")]
        public static extern void ILFree(IntPtr pidl);

        [DllImport("ole32.dll")]
        public static extern void CoTaskMemFree(IntPtr pv);

        [DllImport("dwmapi.dll")]
        public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attribute, ref int value, int size);

        public const int DWMWA_USE_IMMERSIVE_DARK_MODE = 20;

        /// <summary>The app command of a WM_APPCOMMAND's lParam: its high word without the device bits.</summary>
        public static long GET_APPCOMMAND_LPARAM(nint lParam)
        {
            return (short)((((long)lParam) >> 16) & ~0xF000);
        }

        [ComImport, Guid("00021401-0000-0000-C000-000000000046")]
        public class ShellLink
        {
        }

        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F9-0000-0000-C000-000000000046")]
        public interface IShellLinkW
        {
            void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, IntPtr pfd, uint fFlags);
        }

        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000010b-0000-0000-C000-000000000046")]
        public interface IPersistFile
        {
            void GetClassID(out Guid pClassID);
            [PreserveSig] int IsDirty();
            void Load([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, uint dwMode);
        }
    }
}
