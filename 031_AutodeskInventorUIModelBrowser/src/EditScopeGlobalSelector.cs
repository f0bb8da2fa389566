using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// Helper class to display a Datatemplate based on the EditScopeEnum.Global.
    /// </summary>
    class EditScopeGlobalSelector : DataTemplateSelector
    {
        // Cache the datatemplate so that we have to create it only once.
        private static DataTemplate _DataTemplate;

        /// <summary>
        /// Returns null until an entry with scope Global is seen; once cached, the template is
        /// returned for every item, whatever its scope.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (_DataTemplate == null)
            {
                var entry = item as InvBrowserEntry;
                if (entry != null && entry.EditScope == EditScopeEnum.Global)
                {
                    var element = container as FrameworkElement;
                    if (element != null)
                    {
                        _DataTemplate = element.FindResource("EditScopeGlobalButtonDataTemplate") as DataTemplate;
                    }
                }
            }

            return _DataTemplate;
        }
    }
}
