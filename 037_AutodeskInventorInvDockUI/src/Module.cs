/*
 * Lazily loads and caches the shared style dictionary from the AdUIModel assembly's
 * Theme/Styles.xaml the first time StylesResource is read.
 */
using System;

using System.Windows;

namespace Autodesk.Inventor.InvDockUI
{
    public static class Module
    {
        private static ResourceDictionary _StylesResource;
        public static ResourceDictionary StylesResource
        {
            get
            {
                return _LoadResourcesIfNull(ref _StylesResource, @"/AdUIModel;component/Theme/Styles.xaml");
            }
        }
        
        private static ResourceDictionary _LoadResourcesIfNull(ref ResourceDictionary input, string resourePath)
        {
            if (input == null)
            {
                Uri resdll = new Uri(resourePath, UriKind.RelativeOrAbsolute);
                // The result is cached through the ref parameter, so each later read returns the
                // same dictionary without reloading. A resource that is not a ResourceDictionary
                // leaves null, and loading is tried again on the next read.
                input = Application.LoadComponent(resdll) as ResourceDictionary;
            }
            return input;
        }
    }
}
