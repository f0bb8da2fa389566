/*
 * Walks a tree-view control's visible items through window messages and records the first item's
 * text, the visible and selected item texts and their counts as XML attributes. The walk starts at
 * TVGN_ROOT and follows TVGN_NEXTVISIBLE until the control returns a null handle, reusing one
 * unmanaged text buffer for every TVM_GETITEM call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    public class TreeCtrlAttributes : WindowAttributes
    {
        public TreeCtrlAttributes()
        {
        }
        public TreeCtrlAttributes(IntPtr hWnd)
            : base(hWnd)
        {
            //Get the visible items
            IntPtr hItem = WIN32API.SendMessage(hWnd, WindowsMessage.TVM_GETNEXTITEM, (int)UIMExplorerWindow.TreeNodeEnum.TVGN_ROOT, IntPtr.Zero);
            List<string> visibleItems = new List<string>();
            List<string> selectedItems = new List<string>();

            //alloc memory for the name
            IntPtr pszText = Marshal.AllocHGlobal(1024);
            while (hItem != IntPtr.Zero)
            {
                TVITEM item = new TVITEM();
                item.mask = (int)UIMExplorerWindow.TVITEMFlag.TVIF_TEXT | 0x0008/*TVIF_STATE*/;
                item.stateMask = 0x2;//TVIS_SELECTED
                item.hItem = hItem;
                item.pszText = pszText;
                item.cchTextMax = 512;
                //get the item
                WIN32API.SendMessage(hWnd, WindowsMessage.TVM_GETITEM, 0, ref item);
                //get the root item
                string currentItem = Marshal.PtrToStringAuto(item.pszText);
                // RootItem takes the first non-empty text found, normally the root's, and later
                // items do not overwrite it.
                if (string.IsNullOrEmpty(RootItem))
                {
                    RootItem = currentItem;
                }
                visibleItems.Add(currentItem);
                // TVIF_STATE is in the mask, so the control fills in the selected bit of
                // item.state.
                if ((item.state & 0x2) > 0)//TVIS_SELECTED
                {
                    selectedItems.Add(currentItem);
                }
                hItem = WIN32API.SendMessage(hWnd, WindowsMessage.TVM_GETNEXTITEM, 6/*TVGN_NEXTVISIBLE*/, hItem);
            }
            Marshal.FreeHGlobal(pszText);

            //store the visible items
            VisibleCount = visibleItems.Count;
            // Texts are joined with semicolons; for example, items A and B give "A;B" and a count
            // of 2. An empty tree gives a count of 0, an empty string and a null RootItem.
            VisibleItems = string.Join(";", visibleItems);
            //store the selected items
            SelectedCount = selectedItems.Count;
            SelectedItems = string.Join(";", selectedItems);
        }

        [System.Xml.Serialization.XmlAttribute]
        public string RootItem { get; set; }
        
        [System.Xml.Serialization.XmlAttribute]
        public int VisibleCount { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string VisibleItems {get;set;}

        [System.Xml.Serialization.XmlAttribute]
        public int SelectedCount { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public string SelectedItems { get; set; }

    }
}
