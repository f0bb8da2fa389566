/*
 * Lazily loads one shared ResourceDictionary of error and warning texts and looks strings up using
 * the enum value itself as the key, returning an empty string for missing keys.
 */
using System.Windows;

namespace Autodesk.Inventor.Dialogs.FileDialog
{
    static class FileDialogErrorResources
    {
        static private ResourceDictionary _resources;
        static public ResourceDictionary Instance
        {
            get
            {
                // The XAML is loaded on first access and reused afterwards.
                if (_resources == null)
                {
                    _resources = Module.LoadXAML(@"/InvDialogs;component/Resources/FileDialog/FileDialogErrorResources.xaml") as ResourceDictionary;
                }

                return _resources;
            }
        }

        static public string GetResourceString (this EPathNameResult errorCode)
        {
            if (!Instance.Contains(errorCode))
            {
                return string.Empty;
            }

            // A stored value that is not a string comes back as null.
            return Instance[errorCode] as string;
        }

        static public string GetResourceString(this FileDialogInPlaceWarningType warningType)
        {
            if (!Instance.Contains(warningType))
            {
                return string.Empty;
            }

            return Instance[warningType] as string;
        }
    }
}
