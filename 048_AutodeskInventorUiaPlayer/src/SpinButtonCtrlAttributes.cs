/*
 * Records an up-down (spin) control's orientation, range and current position as XML attributes.
 * Orientation comes from its UI Automation element; the range and position come from messages sent
 * to its window handle.
 */
using System;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    public class SpinButtonCtrlAttributes : WindowAttributes
    {
        public SpinButtonCtrlAttributes()
        {
        }
        public SpinButtonCtrlAttributes(IntPtr hWnd)
             : base(hWnd)
         {
             Orientation = UIAElement.CurrentOrientation.ToString();
             //get the range
             int range = WIN32API.SendMessage(hWnd, WindowsMessage.UDM_GETRANGE, 0, IntPtr.Zero).ToInt32();
             // UDM_GETRANGE packs the minimum in the high word and the maximum in the low word;
             // for example, a result of 0x00000064 gives min 0, max 100 and SpinRange "[0 100]".
             int min = range >> 16;
             int max = range & 0xffff;
             SpinRange = "[" + min.ToString() + " " + max.ToString() + "]";
             //get the position value
             SpinPos = WIN32API.SendMessage(hWnd, WindowsMessage.UDM_GETPOS32, 0, IntPtr.Zero).ToInt32();
         }
        [System.Xml.Serialization.XmlAttribute]
        public string Orientation { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public string SpinRange { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public int SpinPos { get; set; }
    }
}
