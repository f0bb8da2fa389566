/*
 * Before reporting the click, moves keyboard focus from the focused element to the next one, then
 * follows the base button's click path.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.UIModel.Preset;
using Autodesk.UiaSupport;

namespace Autodesk.UIModel
{
    public class UIMOneClickButton : UIMButton
    {
        protected override void _OnClicked(Object parameter)
        {
            var focusedElement = Keyboard.FocusedElement as UIElement;
            if (focusedElement != null)
            {
                // Skipped when nothing has focus or the focused element is not a UIElement.
                focusedElement.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }

            base._OnClicked(parameter);
        }
    }
}
