/*
 * Declares Win32 constants and structure shapes for working with native controls: combo-box style
 * bits, and tree-view, tooltip and list-view item records. The IntPtr fields make each structure's
 * size follow the process's pointer width.
 */
using System;

namespace Autodesk.Inventor.UiaPlayer
{
    static class ComboBoxStyle
    {
        /// <summary>
        /// The first three styles share the low two bits, and CBS_DROPDOWNLIST equals CBS_SIMPLE |
        /// CBS_DROPDOWN. A drop-down list is therefore identified by (style &amp; 3) == 3, not by
        /// testing a single bit.
        /// </summary>
        public const uint CBS_SIMPLE = 0x0001U;
        public const uint CBS_DROPDOWN = 0x0002U;
        public const uint CBS_DROPDOWNLIST = 0x0003U;
        public const uint CBS_OWNERDRAWFIXED = 0x0010U;
        public const uint CBS_OWNERDRAWVARIABLE = 0x0020U;
        public const uint CBS_AUTOHSCROLL = 0x0040U;
        public const uint CBS_HASSTRINGS = 0x0200U;
        public const uint CBS_NOINTEGRALHEIGHT = 0x0400U;
    }

    public struct TVITEM
    {
        public int mask;
        public IntPtr hItem;
        public int state;
        public int stateMask;
        public IntPtr pszText;
        public int cchTextMax;
        public int iImage;
        public int iSelectedImage;
        public int cChildren;
        public IntPtr lParam;
    }

    internal struct TOOLINFO_ENUM
    {
        public int cbSize;
        public int uFlags;
        public IntPtr hwnd;
        public IntPtr uId;
        public RECT rect;
        public IntPtr hinst;
        public IntPtr lpszText;
        public IntPtr lParam;
    }
    internal struct LVITEM
    {
        public int mask;
        public int iItem;
        public int iSubItem;
        public int state;
        public int stateMask;
        public IntPtr pszText;
        public int cchTextMax;
        public int iImage;
        public IntPtr lParam;
        public int iIndent;
    }
}
