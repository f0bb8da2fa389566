/*
 * Records a header control's item count, obtained by sending HDM_GETITEMCOUNT to its window
 * handle, and its item names, read through the base class's UI Automation helper, as XML
 * attributes.
 */
using System;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    public class HeaderCtrlAttributes : WindowAttributes
    {
        public HeaderCtrlAttributes()
        {
        }
        /// <summary>
        /// A failed HDM_GETITEMCOUNT returns -1, and ItemCount keeps that value.
        /// </summary>
        public HeaderCtrlAttributes(IntPtr hWnd)
            : base(hWnd)
        {
            //get the item count
            ItemCount = WIN32API.SendMessage(hWnd, WindowsMessage.HDM_GETITEMCOUNT, 0, IntPtr.Zero).ToInt32();
            //get the item name
            ItemContent = this.DumpUIAElementItemName();
        }

        [System.Xml.Serialization.XmlAttribute]
        public int ItemCount { get; set; }
        
        [System.Xml.Serialization.XmlAttribute]
        public string ItemContent { get; set; }
    
    }
}
