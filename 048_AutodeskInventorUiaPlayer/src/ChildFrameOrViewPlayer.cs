using System;
using UIAutomationClient;
using Autodesk.UiaSupport;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
   /// <summary>
   /// Child Frames under MDI Client View
   /// macro / make / part etc.
   /// most of cases they are under MDIClient View. But part drawing case is NOT
   /// So, it cannot be assumed that only three cases
   /// 1. under MDI View
   /// 2. under WindowForm
   /// 3. the only window under Inventor process
   /// 
   /// An alternate solution, enumerate the window, find the one with "AfxFrameOrView" classname and "window" controlType
   /// </summary>
   [UISource(AutomationObjectSource.ChildFrameOrView)]
   class ChildFrameOrViewPlayer : UiaActionPlayer
   {
      /// <summary>
      /// The lookup goes MDIClient, then the first "window" descendant, and requires that window's
      /// class to start with "AfxFrameOrView". Any miss falls back to the base lookup.
      /// </summary>
      protected override IUIAutomationElement _FindTarget(UserActionBase action)
      {
         var mdi = UiaContext.FindByClassName(UiaContext.FindInventor(), "MDIClient", TreeScope.TreeScope_Descendants);
         var win = mdi?.FindByLocalizedControlType("window", TreeScope.TreeScope_Descendants);
         // CurrentClassName is read only when win is non-null, and the result is compared to true
         // so that a null counts as false.
         var child = (win?.CurrentClassName.StartsWith("AfxFrameOrView")== true)
                 ? win.FindByAutomationIdAndName(action.AutomationId, action.Name, TreeScope.TreeScope_Children)
                 : null;
         return child != null ? child : base._FindTarget(action);
      }
   }
}
