/*
 * Draws small ascending and descending arrow bitmaps into an ImageList and attaches it to a
 * ListView's header control through Win32 messages, so column headers can show a sort arrow.
 * CreateHeaderSortImageList or SetHeaderImageList must run before UpdateHeader, which reads
 * ImgList. UpdateHeader rewrites every column's format and image index so the arrow appears only
 * on the sorted column.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Drawing_Resource_Transfer_Wizard
{
    public class ListViewUtil
    {
        /// <summary>
        /// Win32 message and flag values passed unchanged to SendMessage; the LVM_ messages go to
        /// the list view and HDM_SETIMAGELIST to its header window.
        /// </summary>
        public const int LVM_GETHEADER = 4127;
        public const int HDM_SETIMAGELIST = 4616;
        public const int LVM_SETCOLUMN = 4122;

        public const int LVCF_FMT = 0x1;
        public const int LVCF_IMAGE = 0x10;
        public const int LVCFMT_IMAGE = 2048;

        private const int HDI_FORMAT = 4;
        private const int HDI_IMAGE = 32;

        private const int HDF_LEFT = 0;
        private const int HDF_RIGHT = 1;
        private const int HDF_CENTER = 2;
        private const int HDF_STRING = 16384;
        private const int HDF_BITMAP_ON_RIGHT = 4096;
        private const int HDF_IMAGE = 2048;
        private const int HDF_SORTUP = 1024;
        private const int HDF_SORTDOWN = 512;

        /// <summary>
        /// Image order matters: index 0 is the ascending arrow and index 1 the descending one,
        /// matching the index UpdateHeader derives from SortOrder.
        /// </summary>
        private ImageList ImgList;

        // Defines the arrow type to be drawn.
        public enum ArrowType
        {
            Ascending,
            Descending
        }

        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam);


        /// <summary>
        /// Field order and types follow the native list-view column structure, because it is passed
        /// by reference to SendMessage with sequential layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct LVCOLUMN
        {
            public int mask;
            public int fmt;
            public int cx;
            public IntPtr pszText;
            public int cchTextMax;
            public int iSubItem;
            public int iImage;
            public int iOrder;
        }


        // methods ===========================================================
        [DllImport("User32", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, ref LVCOLUMN lParam);
        public void SetHeaderImageList(ImageList IList)
        {
            ImgList = IList;
        }

        public void CreateHeaderSortImageList(ListView list)
        {
            // create image list to be used in listview sorting
            ImgList = new ImageList();
            // The 8x8 size matches the bitmaps GetArrowBitmap draws. Magenta is the background
            // those bitmaps are filled with, so it becomes transparent.
            ImgList.ImageSize = new Size(8, 8);
            ImgList.TransparentColor = Color.Magenta;
            ImgList.Images.Add(GetArrowBitmap(ArrowType.Ascending));
            ImgList.Images.Add(GetArrowBitmap(ArrowType.Descending));

            var HeaderHandle = SendMessage(list.Handle, ListViewUtil.LVM_GETHEADER, 0, 0);
            HeaderHandle = SendMessage(HeaderHandle, ListViewUtil.LVM_GETHEADER, 0, 0);
            SendMessage(HeaderHandle, HDM_SETIMAGELIST, 0, ImgList.Handle);
        }

        /// <summary>
        /// Fills the 8x8 bitmap with magenta, then outlines a triangle with light and dark system
        /// pens. The apex is at the top for Ascending and at the bottom otherwise. The Graphics
        /// object is disposed, and the bitmap goes to the caller.
        /// </summary>
        public Bitmap GetArrowBitmap(ArrowType type)
        {
            var b = new Bitmap(8, 8);
            var g = Graphics.FromImage(b);

            var light = SystemPens.ControlLightLight;
            var dark = SystemPens.ControlDark;

            g.FillRectangle(Brushes.Magenta, 0, 0, 8, 8);
            if (type == ArrowType.Ascending)
            {
                g.DrawLine(light, 0, 7, 7, 7);
                g.DrawLine(light, 7, 7, 4, 0);
                g.DrawLine(dark, 3, 0, 0, 7);
            }
            else
            {
                g.DrawLine(light, 4, 7, 7, 0);
                g.DrawLine(dark, 3, 7, 0, 0);
                g.DrawLine(dark, 0, 0, 7, 0);
            }
            g.Dispose();

            return b;
        }

        public void UpdateHeader(ListView ListView1, int SortedColIdx, SortOrder SortedOrder)
        {
            IntPtr HeaderHandle = SendMessage(ListView1.Handle, ListViewUtil.LVM_GETHEADER, 0, 0);

            // ImgList.Handle is read outside the try, so calling this before an image list is set
            // throws to the caller instead of showing the message box.
            SendMessage(HeaderHandle, HDM_SETIMAGELIST, 0, ImgList.Handle);

            try
            {
                int i;
                ListViewUtil.LVCOLUMN LVC;

                var loopTo = ListView1.Columns.Count - 1;
                for (i = 0; i <= loopTo; i++)
                {
                    // The mask makes the control apply only fmt and iImage. The other fields are
                    // still zeroed on each pass so the struct is fully assigned before it is sent.
                    LVC.mask = ListViewUtil.LVCF_FMT | ListViewUtil.LVCF_IMAGE;

                    // Left and center columns put the image to the right of the text; any other
                    // alignment gets right-aligned text without that flag.
                    switch (ListView1.Columns[i].TextAlign)
                    {
                        case HorizontalAlignment.Left:
                            {
                                LVC.fmt = HDF_LEFT | HDF_STRING | HDF_BITMAP_ON_RIGHT;
                                break;
                            }

                        case HorizontalAlignment.Center:
                            {
                                LVC.fmt = HDF_CENTER | HDF_STRING | HDF_BITMAP_ON_RIGHT;
                                break;
                            }
                        default:
                            {
                                LVC.fmt = HDF_RIGHT | HDF_STRING;
                                break;
                            }
                    }

                    // With SortOrder.None no column gets the image flag, so no arrow is shown.
                    if (SortedOrder != SortOrder.None)
                    {
                        LVC.fmt |= LVCFMT_IMAGE;
                    }

                    // SortOrder values None, Ascending and Descending are 0, 1 and 2. The sorted
                    // column therefore gets image 0 for ascending and 1 for descending, and every
                    // other column gets -1 for no image.
                    if (i == SortedColIdx)
                    {
                        LVC.iImage = (int)SortedOrder - 1;
                    }
                    else
                    {
                        LVC.iImage = -1;
                    }

                    LVC.cchTextMax = 0;
                    LVC.cx = 0;
                    LVC.iOrder = 0;
                    LVC.iSubItem = 0;
                    LVC.pszText = (IntPtr)0;
                    SendMessage(ListView1.Handle, ListViewUtil.LVM_SETCOLUMN, i, ref LVC);
                }
            }

            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var e = ex;
                // Any failure in the loop is shown in a modal message box instead of being thrown.
                Interaction.MsgBox(e.Message, MsgBoxStyle.ApplicationModal);
                ProjectData.ClearProjectError();
            }
        }
    }
}
