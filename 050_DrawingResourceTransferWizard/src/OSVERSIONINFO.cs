using System.Runtime.InteropServices;

namespace Drawing_Resource_Transfer_Wizard
{
    /// <summary>
    /// The kernel32 version structure read by WinAPIUtil.IsWin2000Plus through GetVersionEx.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class OSVERSIONINFO
    {
        public int dwOSVersionInfoSize;
        public int dwMajorVersion;
        public int dwMinorVersion;
        public int dwBuildNumber;
        public int dwPlatformId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szCSDVersion;
    }
}
