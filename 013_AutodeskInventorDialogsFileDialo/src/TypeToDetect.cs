// The checks that FileDialogChangeDetector runs on its timer; bit flags, several may be pending at once.
using System;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    [Flags]
    public enum TypeToDetect
    {
        eDetectFileNameChange = 0x1,
        eDetectCurrentDirContentChange = 0x2,
        eDetectSearchConditionTextChange = 0x4,
    }
}
