using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// Helper class to display a Datatemplate based on InvBrowserEntry.IsExtraInformationEnabled.
    /// </summary>
    class IPropertySelector : DataTemplateSelector
    {
        // Cache the datatemplate so that we have to create it only once.
        private static DataTemplate _DataTemplate;

        /// <summary>
        /// The template is static and shared by all selectors. Until an entry with extra
        /// information is seen, null is returned; after that the cached template is returned for
        /// every item, whatever its flag.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (_DataTemplate == null)
            {
                var entry = item as InvBrowserEntry;
                if (entry != null && entry.IsExtraInformationEnabled)
                {
                    var element = container as FrameworkElement;
                    if (element != null)
                    {
                        _DataTemplate = element.FindResource("IPropertyButtonDataTemplate") as DataTemplate;
                    }
                }
            }

            return _DataTemplate;
        }
    }
}
