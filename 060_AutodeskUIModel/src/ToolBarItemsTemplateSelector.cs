/*
 * Picks toolbar item templates: UIMSelectButtonFiltersPlaceHolder items get a template found by
 * resource key, and all other items go to the base selector with HasLabel set false.
 */
using System.Windows;

namespace Autodesk.UIModel
{
    internal class ToolBarItemsTemplateSelector : UIMItemTemplateSelector
    {
        public ToolBarItemsTemplateSelector()
        {
            HasLabel = false;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is UIMSelectButtonFiltersPlaceHolder)
            {
                // FindResource searches from the container upward and throws if no resource has
                // this key.
                return ((FrameworkElement)container).FindResource("_SelectButtonFiltersTemplate") as DataTemplate;
            }
            return base.SelectTemplate(item, container);
        }
    }
}
