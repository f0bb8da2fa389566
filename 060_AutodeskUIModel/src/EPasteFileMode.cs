/*
 * File paste modes: none, single or multiple, valued 0, 1 and 2.
 */
using System;

namespace Autodesk.UIModel
{
    public enum EPasteFileMode
    {
        None = 0x0,
        Single = 0x1,
        Multiple = 0x2
    }
}
