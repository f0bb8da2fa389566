/*
 * Records a tab control's item count, the name of its selected tab and all item names as XML
 * attributes, combining window messages with the base class's UI Automation helpers.
 */
using System;
using Autodesk.Inventor.UiaModel;
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.Inventor.UiaPlayer
{
    public class TabCtrlAttributes : WindowAttributes
    {
        public TabCtrlAttributes()
        {
        }
        public TabCtrlAttributes(IntPtr hWnd)
            : base(hWnd)
        {
            //get tab item count
            ItemCount = WIN32API.SendMessage(hWnd, WindowsMessage.TCM_GETITEMCOUNT, 0, IntPtr.Zero).ToInt32();
            //get the cur sel
            int index= WIN32API.SendMessage(hWnd, WindowsMessage.TCM_GETCURSEL, 0, IntPtr.Zero).ToInt32();

            // The TCM_GETCURSEL index selects the automation child at the same position, so CurSel
            // holds that child's name.
            CurSel = this.GetUIAElementChildern().GetElement(index).CurrentName;

            ItemContent = this.DumpUIAElementItemName();
        }
        [System.Xml.Serialization.XmlAttribute]
        public int ItemCount { get; set; }
        
        [System.Xml.Serialization.XmlAttribute]
        public string CurSel { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public string ItemContent { get; set; }
    
    }
}
