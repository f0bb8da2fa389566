using System;
using System.Windows.Input;
using Autodesk.UiaSupport;
using Autodesk.Inventor.UiaModel;
using win32;
using UIAutomationClient;

namespace Autodesk.Inventor.UiaPlayer
{
   /// <summary>
   /// Two scenarios
   /// 1. Win32 menu, which is not maintained anymore
   /// 2. WinForm popup menu, ContextMenu
   /// </summary>
   [UISource(AutomationObjectSource.ContextMenu)]
   class ContextMenuActionPlayer : UiaActionPlayer
   {
      /// <summary>
      /// For validation, it cannot be stopped by any reason.
      /// </summary>
      /// <param name="action"></param>
      /// <param name="ctx"></param>
      /// <returns></returns>
      protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
      {
         // XML validation always plays, whatever state the base checks would require.
         if (action is XmlValidation)
            return true;

         return base._CanPlay(action, ctx);
      }

      protected override IUIAutomationElement _FindTarget(UserActionBase action)
      {
         // When no WinForm context menu is found, the search falls back to a Win32 menu item
         // looked up by name.
         var menu = UiaContext.FindContextMenu();
         if (menu == null)
         {
            // try Win32Control
            return UiaContext.FindContextMenuItem(action.Name);
         }
         else
         {
            // FindByName always took time.
            // Try to find its immediate child first. But some case it would be a submenu
            // like Case 16153, we need enumerate all the descendant controls as well
            var item = menu.FindByName(action.Name, TreeScope.TreeScope_Children);
            // The Win32 MenuItem in Menu
            if (item ==null)
            {
               // Name lookup among direct children failed, so all descendants are searched by
               // AutomationId to reach submenu items.
               item = menu.FindByAutomationId(action.AutomationId, TreeScope.TreeScope_Descendants);
            }
            return item;
         }
      }

      protected override void _Play(ActionValidation action)
      {
         // Other validations run the base play, and then the menu dump and close below still
         // follow.
         if (!(action is XmlValidation))
         {
            base._Play(action);
         }

         // Handle menu validation
         var menu = FindMenuElement();
         if (menu != null)
         {
            DumpAttributes(menu);
            // WinForm menus are closed by a message to their window. Any other menu gets an Escape
            // key press.
            CloseMenu(menu.CurrentFrameworkId == "WinForm");
         }
      }

      private IUIAutomationElement FindMenuElement()
      {
         IUIAutomationElement element = null;

         // Win32 Menu is built on a 'Popup' window, which is child of inventor window
         // Though recently it's become a CoreWindow.
         var parPopup = UiaContext.FindInventor()?.FindByClassName("Popup", TreeScope.TreeScope_Children);
         // Other cases, the popup windows is under desktop root
         if (parPopup != null)
         {
            // The first descendant that is a Menu or a List is taken, which covers both WinForm
            // and Win32 popups.
            var condWinForm = UiaContext.Automation.CreatePropertyCondition(UIA_PropertyIds.UIA_ControlTypePropertyId, UIA_ControlTypeIds.UIA_MenuControlTypeId);
            var condWin32 = UiaContext.Automation.CreatePropertyCondition(UIA_PropertyIds.UIA_ControlTypePropertyId, UIA_ControlTypeIds.UIA_ListControlTypeId);
            element = parPopup.FindFirst(TreeScope.TreeScope_Descendants, UiaContext.Automation.CreateOrCondition(condWinForm, condWin32));
            if (element != null)
               return element;
         }

         // find the one under root window
         element = UiaContext.Automation.GetRootElement().FindByControlType(UIA_ControlTypeIds.UIA_MenuControlTypeId, TreeScope.TreeScope_Children);
         if (element != null)
            return element;

         // if the AppName is also 'Windows.Form', it's a form under foreground window.
         element = UiaContext.FindWinFormPopupMenu();
         return element;
      }

      private void DumpAttributes(IUIAutomationElement menuElement)
      {
         var col = new ContextMenuCollection();
         col.DumpCollection(menuElement);
      }

      private void CloseMenu(bool bIsWinForm)
      {
         if (bIsWinForm)
         {
            // Send the WinForm window a WM_MBUTTONUP message
            IUIAutomationElement element = UiaContext.FindWinFormWindows();
            if (element != null)
            {
               // If no WinForm window is found, the code falls through to the Escape key below.
               win32.WIN32API.SendMessage(element.CurrentNativeWindowHandle, 0x0208 /*WM_MBUTTONUP*/, 0, (IntPtr)win32.WIN32API.SW_HIDE);
               return;
            }
         }

         // Send the 'Esc' key for winform menu popup and Win32 menu
         InputHelper.SimulateKeyboardInput(VirtualKeyShort.ESCAPE, ModifierKeys.None);
      }
   }
}
