/*
 * Supplies a lazily loaded, process-wide ResourceDictionary of browser data templates, plus an
 * Initialize entry point that constructs an InvBrowserCommTermFactory. Templates loads the XAML
 * dictionary on its first read and caches it. If the loaded component is not a ResourceDictionary,
 * the field stays null and the load is retried on the next read.
 */
using System;
using System.Windows;

namespace Autodesk.Inventor.UIModel.Browser
{
    internal static class Module
    {
        private static ResourceDictionary _Templates;

        /// <summary>
        /// The standard datatemplates of the Inventor BrowserPane control.
        /// </summary>
        static public ResourceDictionary Templates
        {
            get
            {
                if (_Templates == null)
                {
                    _Templates = Application.LoadComponent(new System.Uri("/InvUIModelBrowser;component/Resources/Theme/Templates.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary;
                }
                return _Templates;
            }
        }
    }

    public static class ModuleInterface
    {
        public static bool Initialize()
        {
            // The created instance is not stored, and Initialize returns true whatever happens.
            new InvBrowserCommTermFactory();
            return true;
        }
    }
}
