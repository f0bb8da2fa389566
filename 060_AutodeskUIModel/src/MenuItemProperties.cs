/*
 * Adds context-menu support for WPF elements. RecognizesAccessKey is an attached bool, false by
 * default, that can be set on any element. HookContextMenuToUIElement is an extension method on
 * UIMItem: it reads each context menu entry's InputGestureText as a key gesture and adds an input
 * binding to the target element. That binding runs the owning item's MenuItemSelectedCmd with the
 * menu entry as its parameter, so a hot key reaches the same command as selecting the entry.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Autodesk.UIModel
{
    public static class MenuItemProperties
    {
        #region RecognizesAccessKey
        //Used for context menu with "&" in its text
        //if true, underline "&"
        public static readonly DependencyProperty RecognizesAccessKeyProperty =
            DependencyProperty.RegisterAttached("RecognizesAccessKey",
            typeof(bool), typeof(MenuItemProperties),
            new FrameworkPropertyMetadata(false));

        public static bool GetRecognizesAccessKey(DependencyObject obj)
        {
            return (bool)obj.GetValue(RecognizesAccessKeyProperty);
        }

        public static void SetRecognizesAccessKey(DependencyObject obj, bool value)
        {
            obj.SetValue(RecognizesAccessKeyProperty, value);
        }
        #endregion

        #region Hooking context menu model to ui element
        public static void HookContextMenuToUIElement(
            this UIMItem item,
            UIElement uiElement)
        {
            // With no item, no context menu or a null Items collection, the element is left
            // untouched and keeps its existing bindings.
            if (item != null &&
                item.ContextMenu != null &&
                item.ContextMenu.Items != null)
            {
                // Clearing first means calling this again replaces the earlier hot keys instead of
                // adding duplicates; it also removes every other input binding already on the
                // element.
                uiElement.InputBindings.Clear();
                foreach (UIMItem menuItem in item.ContextMenu.Items)
                {
                    UIMContextMenuItem contextMenuItem = menuItem as UIMContextMenuItem;

                    if (contextMenuItem != null && contextMenuItem.InputGestureText != null)
                    {
                        // get key gesture
                        KeyGestureConverter gestureConverter = new KeyGestureConverter();
                        // Text that is not a valid gesture, such as a letter with no modifier
                        // key, binds no hot key; the other items are still bound.
                        KeyGesture keyGesture;
                        try
                        {
                            keyGesture = gestureConverter.ConvertFromString(contextMenuItem.InputGestureText) as KeyGesture;
                        }
                        catch (System.NotSupportedException)
                        {
                            continue;
                        }
                        InputBinding binding = new InputBinding(item.MenuItemSelectedCmd, keyGesture);
                        binding.CommandParameter = contextMenuItem;

                        // add hot key
                        uiElement.InputBindings.Add(binding);
                    }
                }
            }
        }
        #endregion
    }
}
