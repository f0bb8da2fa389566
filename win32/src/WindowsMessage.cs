namespace win32
{
    /// <summary>
    /// Messages of the common controls that the player reads their state with, as in CommCtrl.h.
    /// </summary>
    public static class WindowsMessage
    {
        public const int DTM_GETSYSTEMTIME = 0x1001;
        public const int HDM_GETITEMCOUNT = 0x1200;
        public const int TCM_GETITEMCOUNT = 0x1304;
        public const int TCM_GETCURSEL = 0x130B;
        public const int TVM_GETNEXTITEM = 0x110A;
        public const int TVM_GETITEM = 0x113E;
        public const int UDM_GETRANGE = 0x0466;
        public const int UDM_GETPOS32 = 0x0472;
    }
}
