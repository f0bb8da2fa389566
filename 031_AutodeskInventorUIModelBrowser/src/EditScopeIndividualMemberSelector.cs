using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Inventor.UIModel.Browser
{
    /// <summary>
    /// Helper class to display a Datatemplate based on the EditScopeEnum values
    /// EditingInactiveMember, EditingActiveMember and NotEditingMember.
    /// </summary>
    class EditScopeIndividualMemberSelector : DataTemplateSelector
    {
        // Cache the datatemplate so that we have to create it only once.
        private static DataTemplate _DataTemplate;

        /// <summary>
        /// Returns null until an entry in one of the three individual member states is seen; after
        /// that the cached template is returned for all items, whatever their state.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (_DataTemplate == null)
            {
                var entry = item as InvBrowserEntry;
                if (entry != null && (entry.EditScope == EditScopeEnum.EditingInactiveMember || entry.EditScope == EditScopeEnum.EditingActiveMember || entry.EditScope == EditScopeEnum.NotEditingMember))
                {
                    var element = container as FrameworkElement;
                    if (element != null)
                    {
                        _DataTemplate = element.FindResource("EditScopeIndividualMemberButtonDataTemplate") as DataTemplate;
                    }
                }
            }

            return _DataTemplate;
        }
    }
}
