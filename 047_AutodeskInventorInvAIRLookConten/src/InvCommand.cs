/*
 * Models one entry of a ribbon command list: either a command that wraps a RibbonItem with its
 * filter groups and originating host, or a numbered separator. Display text is fixed at
 * construction, and tooltip lines accumulate through AddToolTip. Several properties raise
 * PropertyChanged so bound views refresh. Equality compares separators by their id and commands by
 * the ribbon item's Id, and InvCommands is an observable list of these entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Autodesk.Windows;
using Autodesk.Inventor.InvAIRLookResources;
using static Autodesk.Inventor.InvAIRLookResources.InvFlowRibbonItemHost;
using Autodesk.Inventor.InvRibbonUIResources;

namespace Autodesk.Inventor.InvAIRLookContent
{
    public class InvCommand : INotifyPropertyChanged, IEquatable<InvCommand>
    {
        #region Operators
        /// <summary>
        /// Shared counter that gives each separator its own id; ids start at 0 and increase with
        /// every CreateSeparator call.
        /// </summary>
        static int s_nextSeparatorId = 0;
        int m_nSeparatorId;
 
        protected bool m_bIsSeparator = false;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        public InvCommand()
        {
        }

        public InvCommand(RibbonItem Item, string strFilterName, InvFlowRibbonItemHostBase host)
        {
            m_CommandItem = Item;
            m_CommandGroups = new List<string>();
            m_CommandGroups.Add(strFilterName);
            mOriginalItemHost = host;
            // Application-menu items get only their text; items from other hosts may also get the
            // description.
            InitializeDisplayText(Item, host.HostType == InvFlowRibbonItemHostType.BUILDIN_APPLICATION_MENU);
        }

        public InvCommand(RibbonItem Item, List<string> Filters, InvFlowRibbonItemHostBase host)
        {
            m_CommandItem = Item;
            m_CommandGroups = Filters;
            mOriginalItemHost = host;
            InitializeDisplayText(Item, host.HostType == InvFlowRibbonItemHostType.BUILDIN_APPLICATION_MENU);
        }

        /// <summary>
        /// Separators have no ribbon item; their text comes from the string resources, and their id
        /// keeps each separator distinct in Equals and AutomationId.
        /// </summary>
        public static InvCommand CreateSeparator()
        {
            InvCommand cmd = new InvCommand();
            cmd.m_bIsSeparator = true;
            cmd.m_strDisplayText = Autodesk.Inventor.InvRibbonUIResources.ResourceModules.StringResources["CustomizeDialog_Separator"];
            cmd.m_nSeparatorId = s_nextSeparatorId++;
            return cmd;
        }

        /// <summary>
        /// Builds the shown text. Carriage returns in Text become spaces, and outside the
        /// application menu a non-empty Description that differs from Text ignoring case is
        /// appended in parentheses. Example: Text "Line" with Description "Draw line" gives
        /// "Line(Draw line)", while Description "LINE" adds nothing.
        /// </summary>
        private void InitializeDisplayText(RibbonItem Item, bool bApplicationMenuItem)
        {
            if (Item != null)
            {
                if (Item.Text != null)
                    m_strDisplayText = Item.Text.Replace('\r', ' ');
                if (!bApplicationMenuItem)
                {
                    if ((Item.Description != null) && (Item.Description != "") &&
                        (String.Compare(Item.Description, Item.Text, true) != 0))
                        m_strDisplayText = m_strDisplayText + "(" + Item.Description + ")";
                }
            }

        }

        /// <summary>
        /// Two separators are equal only if their ids match, and a separator never equals a
        /// command. Two commands are equal when their ribbon item Ids match, even if the items or
        /// hosts differ.
        /// </summary>
        public bool Equals(InvCommand other)
        {
            if (other == null)
                return false;

            if (IsSeparator && other.IsSeparator)
                return m_nSeparatorId == other.m_nSeparatorId;
            else if (IsSeparator || other.IsSeparator)
                return false;

            return CommandItem.Id == other.CommandItem.Id;
        }
        #endregion Operators

        #region Properties
        public bool IsSeparator
        {
            get { return m_bIsSeparator; }
        }
        public bool NotSeparator
        {
            get { return !IsSeparator; }
        }

        private List<string> m_CommandGroups;
        public List<string> CommandGroups
        {
            get { return m_CommandGroups; }
        }

        List<string> m_ToolTipGroups = new List<string>();
        /// <summary>
        /// Each call adds one tooltip line joined by " | ": tab, panel and command, or menu and
        /// command.
        /// </summary>
        public void AddToolTip(string tabFilter, string panelName, string cmdDisplayName)
        {
            m_ToolTipGroups.Add(tabFilter + " | " + panelName + " | " + cmdDisplayName);
        }
        public void AddToolTip(string menuFilter, string cmdDisplayName)
        {
            m_ToolTipGroups.Add(menuFilter + " | " + cmdDisplayName);
        }
        /// <summary>
        /// Joins the lines with newlines in the order they were added; returns null when none were
        /// added.
        /// </summary>
        public string ToolTip
        {
            get
            {
                string strTip = null;
                foreach (string strGroup in m_ToolTipGroups)
                {
                    if (strTip == null)
                        strTip = strGroup;
                    else
                        strTip = strTip + "\n" + strGroup;
                }
                return strTip;
            }
        }

        private RibbonItem m_CommandItem;
        public RibbonItem CommandItem
        {
            get { return m_CommandItem; }
            set
            {
                // Assigning the same item does not raise PropertyChanged.
                if (m_CommandItem == value)
                    return;

                m_CommandItem = value;
                Notify("CommandItem");
            }
        }

        InvFlowRibbonItemHostBase mOriginalItemHost;
        public InvFlowRibbonItemHostBase OriginalItemHost
        {
            get
            {
                return mOriginalItemHost;
            }
            set
            {
                mOriginalItemHost = value;
            }
        }

        private string m_strDisplayText = null;
        public string DisplayText
        {
            get { return m_strDisplayText; }
        }

        protected bool m_bShowLargeButton = false;
        public bool ShowLargeButton
        {
            get
            {
                return m_bShowLargeButton;
            }
            set
            {
                if (m_bShowLargeButton != value)
                {
                    m_bShowLargeButton = value;
                    Notify("ShowLargeButton");
                }
            }
        }

        protected bool m_bShowText = false;
        public bool ShowText
        {
            get
            {
                return m_bShowText;
            }
            set
            {
                if (m_bShowText != value)
                {
                    m_bShowText = value;
                    Notify("ShowText");
                }
            }
        }

        /// <summary>
        /// Separators yield "separator-" plus their id, commands yield their ribbon item Id, and an
        /// entry with neither yields the fixed "InvCommand".
        /// </summary>
        public string AutomationId
        {
            get
            {
                if (IsSeparator)
                    return "separator-" + m_nSeparatorId.ToString();
                else if (m_CommandItem != null)
                    return m_CommandItem.Id;
                else
                    return "InvCommand";
            }
        }

        #endregion
    }

    public class InvCommands : ObservableCollection<InvCommand>
    {
    }
}
