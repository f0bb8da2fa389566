/*
 * Computes where to place a dialog so that its bottom-right corner meets the bottom-right corner
 * of the application's active view, working from the view's top, left, height and width.
 */
using Inventor;

namespace SharedViews
{
   public class SharedViewsUi
   {
      private readonly SharedViewsAddInServer _addInServer;

      public SharedViewsUi(SharedViewsAddInServer addInServer)
      {
         _addInServer = addInServer;
      }

      /// <summary>
      /// Example: a view with top 100, left 50, height 600 and width 800, and a dialog of height
      /// 200 and width 300, gives top 500 and left 550. When there is no add-in server or active
      /// view it returns false and leaves both outputs at 0.
      /// </summary>
      public bool TryGetLowerRightDialogPosition(double dialogHeight, double dialogWidth,
         out double positionTop, out double positionLeft)
      {
         positionTop = positionLeft = 0;
         double viewTop = 0, viewLeft = 0, viewHeight = 0, viewWidth = 0;
         if (!GetActiveViewRect(ref viewTop, ref viewLeft, ref viewHeight, ref viewWidth))
         {
            return false;
         }

         positionTop = viewTop + viewHeight - dialogHeight;
         positionLeft = viewLeft + viewWidth - dialogWidth;
         return true;
      }

      private bool GetActiveViewRect(ref double vtop, ref double vleft, ref double vheight, ref double vwidth)
      {
         if (_addInServer == null)
         {
            return false;
         }

         View view = _addInServer.InventorApplication.ActiveView;
         if (view == null)
         {
            return false;
         }

         vtop = view.Top;
         vleft = view.Left;
         vheight = view.Height;
         vwidth = view.Width;
         return true;
      }
   }
}
