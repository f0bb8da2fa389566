/*
 * Captures a date-time picker's state as XML attributes, reading it one of two ways. For a native
 * dialog it sends DTM_GETSYSTEMTIME to the window handle and formats the returned SYSTEMTIME.
 * Otherwise it asks the base class's UI Automation element for a value pattern, then for a legacy
 * accessible pattern, and takes the first one found.
 */
using System;
using Autodesk.Inventor.UiaModel;
using UIAutomationClient;

namespace Autodesk.Inventor.UiaPlayer
{
    public class DateTimeAttributes : WindowAttributes
    {
        public DateTimeAttributes()
        {
        }
        public DateTimeAttributes(IntPtr hWnd, bool isInventorDialog)
            : base(hWnd)
        {
            if (isInventorDialog)
            {
                SYSTEMTIME systemTime = new SYSTEMTIME();
                // DTM_GETSYSTEMTIME returns GDT_VALID (0) when a date is set and GDT_NONE (1) when
                // the control's show-none box is cleared, so DontShow is 0 only for a real date.
                DontShow = WIN32API.SendMessage(hWnd, WindowsMessage.DTM_GETSYSTEMTIME, 0, ref systemTime).ToInt32();
                Date = string.Format("{0}/{1}/{2}", systemTime.wMonth, systemTime.wDay, systemTime.wYear);
            }
            else//forge dialog
            {
                // If there is no element or neither pattern is found, Date stays null and DontShow
                // keeps its default of 0.
                if (UIAElement != null)
                {
                    IUIAutomationValuePattern valuePattern = UIAElement.GetCurrentPattern((int)UIA_PatternIds.UIA_ValuePatternId) as IUIAutomationValuePattern;
                    if (valuePattern != null)
                    {
                        DontShow = 0;
                        Date = valuePattern.CurrentValue;
                    }
                    else//legacyIAccessiblePattern
                    {
                        IUIAutomationLegacyIAccessiblePattern legacyIAccessiblePattern = UIAElement.GetCurrentPattern((int)UIA_PatternIds.UIA_LegacyIAccessiblePatternId) as IUIAutomationLegacyIAccessiblePattern;
                        if (legacyIAccessiblePattern != null)
                        {
                            DontShow = 0;
                            Date = legacyIAccessiblePattern.CurrentValue;
                        }
                    }
                }
            }
        }
        [System.Xml.Serialization.XmlAttribute]
        public string Date { get; set; }

        [System.Xml.Serialization.XmlAttribute]
        public int DontShow
        {
            get;
            set;
        }
    }
}
