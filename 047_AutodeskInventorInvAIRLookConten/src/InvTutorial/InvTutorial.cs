/*
 * Declares three tutorial pointer styles and two Win32-shaped structs of ints: a point, and a
 * rectangle given by its left, top, right and bottom edges.
 */
using System.Windows;

namespace Autodesk.Inventor.InvAIRLookContent.InvTutorial
{
    public enum PointerStyleEnum
    {
        InCanvas,
        ModelBrowser,
        SampleScreen
    }

    public struct W32POINT
    {
        public int x;
        public int y;
    }

    public struct W32RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }
}
