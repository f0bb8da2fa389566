namespace win32
{
    /// <summary>
    /// Values of the Win32 tree view messages that the player walks a tree control's items with, as in
    /// CommCtrl.h.
    /// </summary>
    public static class UIMExplorerWindow
    {
        /// <summary>
        /// Which item TVM_GETNEXTITEM gets.
        /// </summary>
        public enum TreeNodeEnum
        {
            TVGN_ROOT = 0x0000
        }

        /// <summary>
        /// Which members of a TVITEM are asked for.
        /// </summary>
        public enum TVITEMFlag
        {
            TVIF_TEXT = 0x0001
        }
    }
}
