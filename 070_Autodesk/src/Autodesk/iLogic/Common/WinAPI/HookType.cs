namespace Autodesk.iLogic.Common.WinAPI
{
    /// <summary>
    /// The kinds of Windows hooks (the values of SetWindowsHookEx).
    /// </summary>
    public enum HookType
    {
        WH_GETMESSAGE = 3,
    }
}
