/*
 * Adds a serializable ButtonCount to a toolbar's base window attributes, built either empty or
 * from a window handle.
 */
using System;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    public class ToolBarCtrlAttributes : WindowAttributes
    {
        public ToolBarCtrlAttributes()
        {
        }

        public ToolBarCtrlAttributes(IntPtr hWnd)
            : base(hWnd)
        {
        }

        [System.Xml.Serialization.XmlAttribute]
        public int ButtonCount { get; set; }
    }
}
