using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// BlueDotDataTemplateSelector - Helper class to display a DataTemplate
    /// based on the InvBrowserEntry.BlueDot property
    /// </summary>
    class BlueDotDataTemplateSelector : DataTemplateSelector
    {
        // Cache the datatemplate so that we have to create it only once.
        private static DataTemplate _DataTemplate;

        /// <summary>
        /// Returns null until an entry with a BlueDot value is seen; from then on the cached
        /// template is returned for every item, including ones whose BlueDot is null.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (_DataTemplate == null)
            {
                var entry = item as InvBrowserEntry;
                if (entry != null && entry.BlueDot != null)
                {
                    var element = container as FrameworkElement;
                    if (element != null)
                    {
                        _DataTemplate = element.FindResource("BlueDotDataTemplate") as DataTemplate;
                    }
                }
            }

            return _DataTemplate;
        }
    }
}
