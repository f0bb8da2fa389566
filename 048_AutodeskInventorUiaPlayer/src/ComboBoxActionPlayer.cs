using System;
using System.Windows.Input;
using Autodesk.UiaSupport;
using UIAutomationClient;
using win32;
using Autodesk.Inventor.UiaModel;

namespace Autodesk.Inventor.UiaPlayer
{
    /// <summary>
    /// ComboBox is probably the most complicated control among all.
    /// Most of all comboBoxes are not named, finding it by classname is not sustainable.
    /// 
    /// It directly sends window messages to the edit control of the comboBox if it's possible.
    /// 
    /// 
    /// Situations: To read more on COMBOBOX,
    /// CBS_DROPDOWN = 0x0002, // it's editable
    /// CBS_DROPDOWNLIST = 0x0003   // it's read-only
    /// </summary>
    [UISource(AutomationObjectSource.ComboBox)]
    internal class ComboBoxActionPlayer : UiaActionPlayer
    {
      public ComboBoxActionPlayer() : base()
      { }

      protected override IUIAutomationElement _FindTarget(UserActionBase action)
      {
         // according to ParentAutomationId.
         IUIAutomationElement comboBox = null;

         // A selection with a parent name looks for the open dropdown list, a "ComboLBox" window
         // named after the parent. The item is then found by its name.
         if (action is UserActionSelection && !string.IsNullOrEmpty(action.ParentName))
         {
            // NOTE: It may happen that not the whole windows need to be investigated.
            var desktop = UiaContext.Automation.GetRootElement();
            // The search covers every descendant of the desktop root, so it can take a long time.
            var typeCond = UiaContext.Automation.CreatePropertyCondition(UIA_PropertyIds.UIA_ClassNamePropertyId, "ComboLBox");
            var parCond = UiaContext.Automation.CreatePropertyCondition(UIA_PropertyIds.UIA_NamePropertyId, action.ParentName);
            var parentPopup = desktop?.FindFirst(TreeScope.TreeScope_Descendants, UiaContext.Automation.CreateAndCondition(typeCond, parCond));
            comboBox = parentPopup?.FindByName(action.Name, TreeScope.TreeScope_Descendants);
         }
         else if (!string.IsNullOrEmpty(action.ParentAutomationId) ||
                  !string.IsNullOrEmpty(action.ParentName))
         {
            // Every condition given below is combined with the "ComboBox" class condition. The
            // search is limited to the active frame.
            var condition = UiaContext.Automation.CreatePropertyCondition(UIA_PropertyIds.UIA_ClassNamePropertyId, "ComboBox");
            // By default, this would be a case sensitive searching for the internal ParentAutomationId
            if (!string.IsNullOrEmpty(action.ParentAutomationId))
            {
               var condId = UiaContext.Automation.CreatePropertyCondition(UIA_PropertyIds.UIA_AutomationIdPropertyId, action.ParentAutomationId);
               condition = UiaContext.Automation.CreateAndCondition(condition, condId);
            }

            if (!string.IsNullOrEmpty(action.ParentName))
            {
               var condName = UiaContext.Automation.CreatePropertyCondition(UIA_PropertyIds.UIA_NamePropertyId, action.ParentName);
               condition = UiaContext.Automation.CreateAndCondition(condition, condName);
            }

            var frame = UiaContext.FindActiveFrame();
            var parent = frame?.FindFirst(TreeScope.TreeScope_Descendants, condition);
            comboBox = parent?.FindByAutomationId(action.AutomationId, TreeScope.TreeScope_Descendants);
         }
         else
         {
            // This branch runs when there is no parent ID or name. FindComboBox's result is used
            // without a null check.
            comboBox = UiaContext.FindComboBox().FindByName(action.Name, TreeScope.TreeScope_Children);
         }

         if (comboBox == null)
         {
            // A missing combo box throws instead of returning null.
            throw new PlayerException("ComboBox Player: Cannot find its target");
         }

         return comboBox;
      }

      /// <summary>
      /// Send message directly to native dropdown edit control.
      /// </summary>
      /// <param name="action"></param>
      protected override void _Play(UserActionValue action)
      {
         IntPtr haw = IntPtr.Zero;
         try
         {
          // Reading the handle can throw once the element is gone. A zero handle means there is no
          // native window to message.
          haw = Target.CurrentNativeWindowHandle;
         }
         catch (System.Exception)
         {};
         if (haw != IntPtr.Zero)
         {
            const int WM_CHAR = 0x0102;

            // clear the text of the control (WM_SETTEXT)
            WIN32API.SendMessage(haw, 0x000C, 0, IntPtr.Zero);   

            // post the characters one by one
            string strVal = action.NewValue;
            // Characters are sent synchronously and one at a time, as if typed. An empty NewValue
            // leaves the control cleared.
            foreach (char c in strVal)
            {
               win32.WIN32API.SendMessage(haw, WM_CHAR, c, IntPtr.Zero);
            }
         }
         else
         {
            base._Play(action);
         }
      }

      protected override void _Play(UserActionSelection action)
      {
         if (action.SelectionType == SelectionType.LEFT)
         {
            // Scroll the item into view first, so the synthesized click lands on visible screen
            // coordinates.
            var item = Target.GetCurrentPattern(UIA_PatternIds.UIA_ScrollItemPatternId) as IUIAutomationScrollItemPattern;
            item?.ScrollIntoView();
            InputHelper.SynthesizeMouseClick(Target, MouseButton.Left);
            return;
         }
         base._Play(action);
      }
   }
}
