using System;
using System.Runtime.InteropServices;

namespace Drawing_Resource_Transfer_Wizard
{
    /// <summary>
    /// The comdlg32 open-file structure in its Win32 field order, filled by WinAPIUtil.OpenFileDialog. A class, so
    /// that GetOpenFileName's [In, Out] writes back into it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class OPENFILENAME
    {
        public int nStructSize;
        public long hWndOwner;
        public IntPtr hInstance;
        public string sFilter;
        public string sCustomFilter;
        public int nMaxCustFilter;
        public int nFilterIndex;
        public IntPtr sFile;
        public int nMaxFile;
        public string sFileTitle;
        public int nMaxTitle;
        public string sInitialDir;
        public string sDialogTitle;
        public int flags;
        public short nFileOffset;
        public short nFileExtension;
        public string sDefFileExt;
        public IntPtr lCustData;
        public IntPtr fnHook;
        public string sTemplateName;
        public IntPtr reservedPtr;
        public int reservedInt;
        public int flagsEx;
    }
}
