using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.Common.WinAPI;

namespace Autodesk.iLogic.Common.Utility
{
	/// <summary>
    /// Methods that all Windows Forms dialogs can call.
    /// </summary>
    public static class FormUtilities
	{
		/// <summary>
		/// Move the form onto the working area of a screen if it's not visible.
		/// </summary>
		public static void EnsureFormVisible(Form form)
		{
			if (form == null)
				throw new ArgumentNullException("form");

			// The client area is shifted by Location to get screen coordinates. Overlapping any
			// working area, even by one pixel, counts as visible.
			Rectangle rect = form.DisplayRectangle;
			rect.Offset(form.Location);

			bool visible = false;
			foreach (Screen screen in Screen.AllScreens)
			{
				if (screen.WorkingArea.IntersectsWith(rect))
				{
					visible = true;
					break;
				}
			}

			if (!visible)
			{
				// Move the form to the center of the primary screen
				Rectangle displayRect = Screen.PrimaryScreen.WorkingArea;
				// Example: working area 0,0 1920x1040 and form 800x600 give Top 220 and Left 560.
				form.Top = displayRect.Top + displayRect.Height / 2 - form.Height / 2;
				form.Left = displayRect.Left + displayRect.Width / 2 - form.Width / 2;
			}
		}

		/// <summary>
		/// Wrapper to restore a window which is maximized or minimized to normal.
		/// For rationale about use of this method in place of Form.WindowState, see:
		/// http://stackoverflow.com/a/19153086
		/// </summary>
		public static void Restore(Form form)
		{
			if (form == null)
				throw new ArgumentNullException("form");

			// Reading Handle would create the handle, so a missing handle is treated as an error
			// instead.
			if (!form.IsHandleCreated)
				throw new InvalidOperationException();

			SafeNativeMethods.ShowWindow(form.Handle, SW.Restore);
		}

		/// <summary>
		/// This method determines whether the Button which has been clicked, if any one has,
		/// was the specified Button.
		/// </summary>
		public static bool IsSpecificButtonClicked(ContainerControl container, Control buttonToCheck)
		{
			if (container == null)
				throw new ArgumentNullException("container");

			// Relies on the clicked button having taken focus. A null buttonToCheck matches when
			// nothing is active.
			return container.ActiveControl == buttonToCheck;
		}

		/// <summary>
		/// Sets the form location and size, but only if the provided size is larger
		/// than the provided mimimum allowed size and the provided space would fit within the
		/// visible screen space.
		/// </summary>
		/// <param name="form">The form for which to set location and size</param>
		/// <param name="pt">The form location</param>
		/// <param name="sizeA">The form size</param>
		/// <param name="minWidth">The minimum width at which to set the provided form size</param>
		/// <param name="minHeight">The minimum height at which to set the provided form size</param>
		public static void SetFormLocationAndSize(Form form, Point pt, Size sizeA, Int32 minWidth, Int32 minHeight)
		{
			// A size equal to the minimum is rejected. A default 0,0 size is therefore never
			// applied for non-negative minimums.
			if (sizeA.Width > minWidth &&
				sizeA.Height > minHeight &&
				PointAndSizeIsOnScreen(pt, sizeA))
			{
				form.Location = pt;
				form.Size = sizeA;
			}
		}

		public static Boolean PointIsOnScreen(Point pt)
		{
			foreach (Screen screen in Screen.AllScreens)
			{
				if (screen.WorkingArea.Contains(pt))
				{
					return true;
				}
			}

			return false;
		}

		public static Boolean PointAndSizeIsOnScreen(Point pt, Size sizeA)
		{
			// The far corner is exclusive, so a form flush to the edge is rejected. Example: area
			// width 1920, X 1120, width 800 gives 1920, which Contains excludes. The two corners
			// may lie on different screens.
			Point pt2 = pt + sizeA;

			return PointIsOnScreen(pt) && PointIsOnScreen(pt2);
		}
	}
}
