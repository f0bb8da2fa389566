/*
 * Lazily loads one shared resource dictionary of dialog strings and context menus from a XAML
 * file, and offers lookups that return empty or null for unknown keys.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    internal static class FileDialogResources
    {
        public static ResourceDictionary Instance
        {
            get
            {
                // Loaded on first access and then cached; if the load yields null, the next access
                // tries again.
                if (_resources == null)
                {
                    _resources = Module.LoadXAML("/InvDialogs;component/Resources/FileDialog/FileDialogRes.xaml") as ResourceDictionary;
                }
                return _resources;
            }
        }
        public static string GetResourceString(string key)
        {
            if (!Instance.Contains(key))
            {
                return string.Empty;
            }
            // A key whose value is not a string returns null, not an empty string.
            return (Instance[key] as string);
        }
        public static ContextMenu GetResourceContextMenu(string key)
        {
            if (!Instance.Contains(key))
            {
                return null;
            }

            // Returns null when the value under the key is not a ContextMenu.
            return (Instance[key] as ContextMenu);
        }
        private static ResourceDictionary _resources;
    }
}
