using System;
using System.Linq;
using UIAutomationClient;
using win32;
using Autodesk.UiaSupport;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
   /// <summary>
   /// support CCE related UI, which is very different from regular WinForm dialog.
   /// CCEViewAccessible do not appear in the dialog.
   /// </summary>
   [UISource(AutomationObjectSource.CCE)]
   class CCEActionPlayer : DialogActionPlayer
   {
      /// <summary>
      /// A dialog named by WindowAncestorName is tried first. If that name is empty or no such
      /// dialog is found, the CCE dialog is used.
      /// </summary>
      protected override IntPtr _FindDialogHandle(UserActionBase action)
      {
         IntPtr winHandle = IntPtr.Zero;

         if (!string.IsNullOrEmpty(action.WindowAncestorName))
         {
            // The application is always Inventor here, whatever action.Application says.
            winHandle = NativeHelper.FindDialog(action.WindowAncestorName, ApplicationType.APP_INVENTOR);
         } 
         
         if (winHandle == IntPtr.Zero)
         {
            return NativeHelper.FindCCEDialog();
         }
         else
         {
            return winHandle;
         }
      }



      /// <summary>
      /// exactly, find CCEViewAccessible
      /// </summary>
      /// <param name="dialog"></param>
      /// <param name="action"></param>
      /// <returns></returns>
      protected override IUIAutomationElement _FindTargetElement(IUIAutomationElement dialog, UserActionBase action)
      {
         // IDs of the form "CCEViewAccessible_<n>" have no element of their own, so the dialog
         // itself becomes the target.
         if (action.AutomationId?.StartsWith("CCEViewAccessible_") == true)
         {
            // just return dialog, playing an action will post a message the border window.
            return dialog;
         }
         else
         {
            return base._FindTargetElement(dialog, action);
         }
      }

      /// <summary>
      /// directly post a message to a command link button.
      /// this probably would not happen, because a radioButton is a button
      /// and CCELink automation id do not provide any element levle id, which causes _FindTargetElement
      /// return as null.
      /// </summary>
      /// <param name="action"></param>
      protected override void _Play(UserActionInvoke action)
      {
         // click on documented ribbon button
         if (action.AutomationId?.StartsWith("CCEViewAccessible_") == true)
         {
            // directly post a message to its parent
            IntPtr parent = Target.CurrentNativeWindowHandle;
            // The text after the first '_' is taken as the command id. If it does not parse, the
            // base invoke runs instead.
            if (Int32.TryParse(action.AutomationId.Split('_')[1], out int cmdId))
            {
               // 0x0111 WM_COMMAND
               win32.WIN32API.PostMessage(parent, 0x0111, cmdId, IntPtr.Zero);
               return;
            }
         }
         base._Play(action);
      }
   }
}
