namespace win32
{
    /// <summary>
    /// One window message as recorded: its code and both parameters.
    /// </summary>
    public struct WIN32_MSG
    {
        public int message;
        public ulong wParam;
        public ulong lParam;
    }
}
