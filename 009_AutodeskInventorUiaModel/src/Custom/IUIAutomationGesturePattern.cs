/*
 * Declares a COM custom UI Automation pattern, bound by its GUID, that exposes current and cached
 * position strings and calls to start, update and complete a gesture.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Inventor.UiaModel.Custom
{
    [Guid("92ba9491-7132-4ec4-8c4a-127939f7ed85")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUIAutomationGesturePattern : IUIAutomationPattern
    {
        string CurrentPosition { get; }
        string CachedPosition { get; }

        void StartGesture();
        void UpdatePosition(string newPosition);
        void CompleteGesture();
    }

}
