/*
 * Plays recorded actions against Win32, MFC or WinForm dialogs through UI Automation. To find a
 * target, _FindTarget gets a dialog window handle from _FindDialogHandle, wraps it as an element
 * and searches it with _FindTargetElement. If that gives null, it falls back to
 * _FindTargetFromControl, which works from native control handles. The three lookup steps are
 * virtual; CCEActionPlayer overrides two of them to find CCE dialogs. An XmlValidation always
 * passes _CanPlay and dumps the dialog's controls. A left selection tries a list item, then a tree
 * item, before the base player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.UiaSupport;
using Autodesk.Inventor.UiaModel;
using UIAutomationClient;
using win32;

namespace Autodesk.Inventor.UiaPlayer
{
   /// <summary>
   /// A regular win32/mfc based window
   /// </summary>
   [UISource(AutomationObjectSource.Dialog)]
   class DialogActionPlayer : UiaActionPlayer
   {
      public DialogActionPlayer() : base()
      {}

      /// <summary>
      /// For validation, it cannot be stopped by any reason.
      /// </summary>
      /// <param name="action"></param>
      /// <param name="ctx"></param>
      /// <returns></returns>
      protected override bool _CanPlay(UserActionBase action, UserActionContext ctx)
      {
         // An XmlValidation is allowed whatever the context holds, so the dump always runs.
         if (action is XmlValidation)
            return true;

         return base._CanPlay(action, ctx);
      }

      protected override void _Play(ActionValidation action)
      {
         if (action is XmlValidation)
         {
            DialogElementCollection col = new DialogElementCollection();
            // The dialog to dump is looked up by application alone, so WindowAncestorName plays no
            // part here. The flag passed on says whether the application is Inventor.
            var h = NativeHelper.FindDialog(action.Application);
            col.DumpCollection(h, (action.Application == ApplicationType.APP_INVENTOR));
            return;
         }

         base._Play(action);
      }

      protected virtual IntPtr _FindDialogHandle(UserActionBase action)
      {
         if (!string.IsNullOrEmpty(action.WindowAncestorName))
         {
            // With an ancestor name, the dialog is looked up by that name within the action's
            // application.
            return NativeHelper.FindDialog(action.WindowAncestorName, action.Application);
         }
         else
         {
            return NativeHelper.FindDialog(action.Application);
         }
      }

      protected virtual IUIAutomationElement _FindTargetElement(IUIAutomationElement dialog, UserActionBase action)
      {
         if (dialog == null)
            return null;

         IUIAutomationElement parent = null;
         IUIAutomationElement controlInWindow = null;
         // When there is neither an AutomationId nor a Name, a child can only be reached by
         // position, and only a LegacyAction carries ChildId.
         if (string.IsNullOrEmpty(action.AutomationId) && string.IsNullOrEmpty(action.Name))
         {
            if (action is LegacyAction)
            {
               // Only Legacy Action has ChildId member
               var parentMFC = dialog.FindByAutomationIdAndName(action.ParentAutomationId, action.ParentName, TreeScope.TreeScope_Descendants);
               if (parentMFC == null)
                  return null;

               return parentMFC.FindByIndex((action as LegacyAction).ChildId);
            }
            else
            {
               // Any other action type without an id or name cannot be located, so it fails, and
               // the message includes its PDB.
               throw new PlayerException("MFC Action: empty AutomationId and Name: " + action.PDB);
            }
         }

         if (!string.IsNullOrEmpty(action.ParentAutomationId) || !string.IsNullOrEmpty(action.ParentName))
         {
            // The scope includes the dialog element itself, so the dialog can serve as the parent.
            parent = dialog.FindByAutomationIdAndName(action.ParentAutomationId, action.ParentName, TreeScope.TreeScope_Element | TreeScope.TreeScope_Descendants);
         }

         if (parent != null)
         {
            controlInWindow = parent.FindByAutomationIdAndName(action.AutomationId, action.Name, TreeScope.TreeScope_Descendants);
         }

         // This runs when there is no parent, or when the control was not found under it. The
         // search then covers the whole dialog, the dialog included.
         if (controlInWindow == null)
         {
            controlInWindow = dialog.FindByAutomationIdAndName(action.AutomationId, action.Name, TreeScope.TreeScope_Element | TreeScope.TreeScope_Descendants);
         }

         // CCEViewAccessible found and the CheckBox is NOT enabled
         if (controlInWindow != null && controlInWindow.CurrentIsEnabled == 0)
         {
            // A disabled control counts as not found, so _FindTarget goes on to the native handle
            // search.
            return null;
         }

         return controlInWindow;
      }

      protected virtual IUIAutomationElement _FindTargetFromControl(IntPtr dialogHandle, UserActionBase action)
      {
         System.Collections.Generic.List<IntPtr> handles = _FindControlsById(dialogHandle, action.AutomationId);
         if (handles.Count == 0)
            return null;

         // A single handle is returned without checking its name or class.
         if (handles.Count == 1)
            return UiaContext.Automation.ElementFromHandle(handles[0]);

         IUIAutomationElement locator = null;
         // With several handles, each is compared on name, AutomationId and class, and the last
         // match wins. For example, with three handles where the second and third match, the third
         // is returned; if none match, the result is null.
         foreach (var hWnd in handles)
         {
            var element = UiaContext.Automation.ElementFromHandle(hWnd);
            if (string.Equals(element.CurrentName, action.Name) &&
                string.Equals(element.CurrentAutomationId, action.AutomationId) &&
                string.Equals(element.CurrentClassName, action.ClassName))
            {
               locator = element;
            }
         }

         return locator;
      }

      /// <summary>
      /// Either WinForm or Win32 control, just get its element dynamically
      /// Ancestor
      /// </summary>
      /// <param name="action"></param>
      /// <returns></returns>
      protected override IUIAutomationElement _FindTarget(UserActionBase action)
      {
         var dialogHandle = this._FindDialogHandle(action);
         if (dialogHandle == IntPtr.Zero)
            return null;

         var dialog = UiaContext.Automation.ElementFromHandle(dialogHandle);
         var controlInWindow = _FindTargetElement(dialog, action);
         if (controlInWindow == null)
         {
            // Control might be invisible or disabled, then it COULD NOT be found with cached AutomationElement
            controlInWindow = _FindTargetFromControl(dialogHandle, action);
         }
         return controlInWindow;
      }

      protected override void _Play(UserActionSelection action)
      {
         // Any selection other than LEFT goes straight to the base player.
         if (action.SelectionType == SelectionType.LEFT)
         {
            // First, try ListItem selection
            if (_PlayListItem(Target))
               return;

            // Second, try TreeItem selection
            if (_PlayTreeItem(action, Target))
               return;

            base._Play(action);
            return;
         }
         base._Play(action);
      }

      static bool _PlayTreeItem(UserActionSelection action, IUIAutomationElement target)
      {
         if (target.CurrentControlType == UIA_ControlTypeIds.UIA_TreeItemControlTypeId)
         {
            // We need to call Select() here to trigger the corresponding behavior.
            (target.GetCurrentPattern(UIA_PatternIds.UIA_SelectionItemPatternId) as IUIAutomationSelectionItemPattern).Select();
            // Select sets the selection state, and the synthesized click then runs the item's
            // click handling as well.
            Autodesk.UiaSupport.InputHelper.SynthesizeMouseClick(target, System.Windows.Input.MouseButton.Left);
            return true;
         }
         return false;
      }

      static bool _PlayListItem(IUIAutomationElement target)
      {
         if (target != null && target.CurrentControlType == UIA_ControlTypeIds.UIA_ListItemControlTypeId)
         {
            // Only list items whose control-view parent is a List are handled here. They also need
            // the ScrollItem pattern; otherwise the method returns false and the tree-item path is
            // tried next.
            var parent = UiaContext.Automation.ControlViewWalker.GetParentElement(target);
            if (parent != null && parent.CurrentControlType == UIA_ControlTypeIds.UIA_ListControlTypeId)
            {
               // scroll the element into the view
               IUIAutomationScrollItemPattern item = target.GetCurrentPattern(UIA_PatternIds.UIA_ScrollItemPatternId) as IUIAutomationScrollItemPattern;
               if (item != null)
               {
                  item.ScrollIntoView();
                  InputHelper.SynthesizeMouseClick(target, System.Windows.Input.MouseButton.Left);
                  return true;
               }
            }
         }

         return false;
      }
   }
}
