/*
 * Picks the data template for a browser entry. The first entry whose edit scope is MultiEdit
 * triggers a resource lookup from its container, and the template found is cached in a static
 * field for all later calls.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Inventor.UIModel.Browser
{
    class EditScopeMultiEditSelector : DataTemplateSelector
    {
        private static DataTemplate _DataTemplate = null;

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Once the field holds a template, it is returned for every item, whatever its edit
            // scope. Until then, items that are not MultiEdit entries, or whose container is not a
            // FrameworkElement, get null.
            if (_DataTemplate == null)
            {
                InvBrowserEntry entry = item as InvBrowserEntry;
                if (entry != null)
                {
                    if (entry.EditScope == EditScopeEnum.MultiEdit)
                    {
                        FrameworkElement element = container as FrameworkElement;

                        if (element != null)
                        {
                            _DataTemplate = element.FindResource("EditScopeMultiEditButtonDataTemplate") as DataTemplate;
                        }
                    }
                }
            }
            return _DataTemplate;
        }
    }
}
