/*
 * Models one ribbon tab as a list entry keyed by ribbon id and tab id and shown as the ribbon's
 * visible name and the tab title joined by a bar. Changing IsDirty notifies both IsDirty and
 * DisplayName, and DirtyFlagConverter turns the flag into an asterisk or empty text.
 * RibbonTabItems finds the entry for a live RibbonTab by matching both ids.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Globalization;
using Autodesk.Windows;
using Autodesk.Ribbon.FlowRibbon;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public class RibbonTabItem : System.ComponentModel.INotifyPropertyChanged
    {
        const string SEPARATOR = @" | ";

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
        }

        string m_ribbonId;
        string m_ribbonDisplayName;
        string m_tabId;
        string m_tabDisplayName;

        bool m_bDirty;

        /// <summary>
        /// Names and ids are captured here, so later renames of the ribbon or tab are not
        /// reflected.
        /// </summary>
        public RibbonTabItem(FlowRibbonControl ribbon, RibbonTab tab)
        {
            m_ribbonId = ribbon.Id;
            m_ribbonDisplayName = ribbon.VisibleName;
            m_tabId = tab.Id;
            m_tabDisplayName = tab.Title;
        }
        /// <summary>
        /// For ribbon name Part and tab title Sketch this yields "Part | Sketch"; the dirty marker
        /// is never part of this string.
        /// </summary>
        public string DisplayName { get { return m_ribbonDisplayName + SEPARATOR + m_tabDisplayName; } }
        public string RibbonId { get { return m_ribbonId; } }
        public string TabId { get { return m_tabId; } }
        public bool IsDirty
        {
            get
            {
                return m_bDirty;
            }
            set
            {
                if (m_bDirty != value)
                {
                    m_bDirty = value;
                    Notify("IsDirty");
                    // DisplayName is announced as well, although its value does not depend on the
                    // flag.
                    Notify("DisplayName");
                }
            }
        }

        public string AutomationId
        {
            get
            {
                // E.g. "Part | Sketch" gives "RTI_Part | Sketch".
                return "RTI_" + DisplayName;
            }
        }
    }

    public class DirtyFlagConverter : IValueConverter
    {
        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
           
            // true gives "*", false an empty string, and null or any non-bool value gives null.
            if (value != null && value is bool)
            {
                if ((bool)value == false)
                    return "";
                else
                    return "*";
            }
            return null;
        }
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // One-way only: any binding that writes back throws NotSupportedException.
            throw new NotSupportedException();
        }
    }


    public class RibbonTabItems : ObservableCollection<RibbonTabItem>
    {
        public RibbonTabItem FindTab(RibbonTab tab)
        {
            // The cast throws InvalidCastException if the tab's ribbon is not a FlowRibbonControl.
            FlowRibbonControl ribbon = (FlowRibbonControl)tab.RibbonControl;
            foreach (RibbonTabItem item in this)
            {
                // string.Equals compares ordinally and case-sensitively; the first entry matching
                // both ids wins, and null is returned when none does.
                if (string.Equals(item.RibbonId, ribbon.Id) &&
                    string.Equals(item.TabId, tab.Id))
                    return item;
            }
            return null;
        }
        
    }
}
