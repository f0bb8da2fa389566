/*
 * Depth-first searches of a WPF visual tree return the first element that is either a
 * RibbonItemControl whose bound RibbonItem has a given Id, or an instance of a given type; the
 * class also imports the Win32 DestroyWindow function. Both searches test the current element
 * before its children, visit children in index order, stop at the first match, and return null
 * when nothing matches or the start element is null.
 */
using System;
using System.Windows.Media;
using Autodesk.Windows;
using System.Runtime.InteropServices;

namespace Autodesk.Inventor.InvAIRLookContent
{
    internal class AcUtil
    {
        public static Visual FindChildById(Visual element, string id)
        {
            if (element == null)
                return null;

            // The test is exact type equality, so subclasses of RibbonItemControl never match
            // here, though the search still descends into them.
            if (element.GetType() == typeof(RibbonItemControl))
            {
                RibbonItemControl item = element as RibbonItemControl;
                // The cast throws InvalidCastException if a RibbonItemControl's DataContext is not
                // a RibbonItem.
                if (item != null && item.DataContext != null &&
                    ((RibbonItem)item.DataContext).Id == id)
                {
                    return element;
                }
            }

            Visual foundChild = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                // A child that is not a Visual becomes null through the as-cast and is skipped by
                // the null check at the top.
                foundChild = FindChildById(VisualTreeHelper.GetChild(
                  element, i) as Visual, id);

                if (foundChild != null)
                    break;
            }
            return foundChild;
        }

        public static Visual FindChildByType(Visual element, Type typeToFind)
        {
            if (element == null)
                return null;

            // Unlike the exact-type test in FindChildById, IsInstanceOfType also matches
            // subclasses and implementers of typeToFind.
            if (typeToFind.IsInstanceOfType(element))
            {
                return element;
            }

            Visual foundChild = null;
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                foundChild = FindChildByType(VisualTreeHelper.GetChild(
                  element, i) as Visual, typeToFind);

                if (foundChild != null)
                    break;
            }
            return foundChild;
        }
        [DllImport("user32.dll")]
        public static extern IntPtr DestroyWindow(IntPtr hWnd);

    }


}
