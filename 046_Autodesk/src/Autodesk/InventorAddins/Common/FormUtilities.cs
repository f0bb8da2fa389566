using System;
using System.Drawing;
using System.Windows.Forms;



namespace Autodesk.InventorAddins.Common
{
    /// <summary>
    /// Provides utility methods for Windows.Forms.
    /// </summary>
    public static class FormUtilities
    {
        /// <summary>
        /// Keeps a form visible inside the current screen's area.
        /// </summary>
        /// <param name="form"></param>
        public static void EnsureFormVisible(Form form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }

            // DisplayRectangle is client-sized. Offsetting it by Location approximates the
            // window's on-screen rectangle.
            Rectangle formRect = form.DisplayRectangle;
            formRect.Offset(form.Location);

            Boolean formIsVisible = false;
            foreach (Screen scr in Screen.AllScreens)
            {
                // Overlapping any working area by even one pixel counts as visible.
                if (scr.WorkingArea.IntersectsWith(formRect))
                {
                    formIsVisible = true;
                    break;
                }
            }

            if (formIsVisible == false)
            {
                // Centres the form on the primary working area. For example, a 1920x1040 area at
                // 0,0 with a 400x300 form gives Top 370 and Left 760.
                Rectangle screenArea = Screen.PrimaryScreen.WorkingArea;
                form.Top = (screenArea.Top + screenArea.Height / 2) - form.Height / 2;
                form.Left = (screenArea.Left + screenArea.Width / 2) - form.Width / 2;
            }
        }


        /// <summary>
        /// Restores a form from a minimized state.
        /// </summary>
        /// <param name="form"></param>
        public static void Restore(Form form)
        {
            if (form == null)
            {
                throw new ArgumentNullException("form");
            }
            if (!form.IsHandleCreated)
            {
                // ShowWindow needs a real window, so this fails before a handle exists.
                throw new InvalidOperationException();
            }

            SafeNativeMethods.ShowWindow(form.Handle, WinAPI.SW.Restore);
        }
        /// <summary>
        /// Checks whether a specific button is the active control of the container. Validation helper function
        /// </summary>
        /// <param name="container"></param>
        /// <param name="buttonToCheck"></param>
        /// <returns></returns>
        public static Boolean IsSpecificButtonClicked(ContainerControl container, Control buttonToCheck)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }


            // If there is no active control and buttonToCheck is null, this returns true.
            return object.ReferenceEquals(container.ActiveControl, buttonToCheck);
        }


        /// <summary>
        /// Sets the form location and size if the location is poitns is on screen and the size is greater than the size-check
        /// </summary>
        /// <param name="form"></param>
        /// <param name="pt"></param>
        /// <param name="sizeA"></param>
        /// <param name="minWidth"></param>
        /// <param name="minHeight"></param>
        /// <remarks>
        /// The reason for this method is since a form has Left,Top, right,Bottom we can add size to two points(Left) for right and top to for bottom to get those 
        /// points and use them to check if the form is on a valid screen location. This prevents issue of trying to render a form that cannot be seen at this 
        /// Points location.
        /// </remarks>
        public static void SetFormLocationAndSize(Form form, Point pt, Size sizeA, Int32 minWidth, Int32 minHeight)
        {
            // Both comparisons are strict: a width equal to minWidth is rejected. On any failure
            // the form is left unchanged.
            if (sizeA.Width > minWidth && sizeA.Height > minHeight)
                if (PointAndSizeIsOnScreen(pt, sizeA))
                {
                    form.Location = pt;
                    form.Size = sizeA;
                }
        }



        public static Boolean PointIsOnScreen(Point pt)
        {
            foreach (Screen scr in Screen.AllScreens)
            {
                // use WorkingArea 
                if (scr.WorkingArea.Contains(pt))
                {
                    return true;
                }
            }
            return false;
        }


        public static Boolean PointAndSizeIsOnScreen(Point pt, Size sizeA)
        {

            // Point + Size gives the bottom-right corner: (100,50) + (800,600) = (900,650).
            // Rectangle.Contains excludes the right and bottom edges, so a form ending exactly at
            // a working area's edge fails. The two corners may lie on different screens.
            Point newPT = pt + sizeA;
            return (PointIsOnScreen(pt) && PointIsOnScreen(newPT));
        }


    }
}
