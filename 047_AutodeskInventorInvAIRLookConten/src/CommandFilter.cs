/*
 * Defines entries for a filter list. CommandFilter holds a display name that raises change
 * notifications and an automation id, CommandFilterSeparator marks a separator entry, and
 * CommandFilters is an observable collection of both. SeparatorStyleSelector picks the
 * FilterSeparatorStyle or FilterStyle resource for each entry by its type.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public class CommandFilter : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        private string m_strFilterName;
       
        /// <summary>
        /// Kept by the parameterless constructor, which separators also use, so every separator
        /// gets this id.
        /// </summary>
        private string mAutomationId = "CommandFilter";

        public CommandFilter()
        { }

        public CommandFilter(string strFilterName, string automationId)
        {
            m_strFilterName = strFilterName;
            mAutomationId = automationId;
        }
        public string FilterName
        {
            get
            {
                return m_strFilterName;
            }
            set
            {
                // String == compares by value, so setting the same text again raises no
                // notification.
                if (m_strFilterName == value)
                    return;

                m_strFilterName = value;
                Notify("FilterName");
            }
        }

        
        public string AutomationId
        {
            get { return mAutomationId; }
            // Unlike FilterName, changes here raise no PropertyChanged, so bound views do not see
            // them.
            set { mAutomationId = value; }
        }
    }

    public class CommandFilterSeparator : CommandFilter
    {
        public CommandFilterSeparator()
            : base()
        { }
    }

    public class SeparatorStyleSelector : StyleSelector
    {
        public override System.Windows.Style SelectStyle(Object item, System.Windows.DependencyObject Container)
        {
            // The separator test comes first because a CommandFilterSeparator is also a
            // CommandFilter and would otherwise get FilterStyle.
            if (item is CommandFilterSeparator)
                return ((System.Windows.FrameworkElement)Container).FindResource(@"FilterSeparatorStyle") as System.Windows.Style;
            
            if (item is CommandFilter)
                return ((System.Windows.FrameworkElement)Container).FindResource(@"FilterStyle") as System.Windows.Style;

            // Returning null leaves WPF's default style for any other item type.
            return null;

        }
    }

    public class CommandFilters : ObservableCollection<CommandFilter>
    {
        public CommandFilters() : base() { }
    }
}
