/*
 * A blue-dot button whose automation peer reports a help text built from the entry's blue-dot
 * data. The help text is the title followed by one line per row.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Autodesk.Inventor.UIModel.Browser
{
    class InvBrowserBlueDotButton : InvBrowserButton
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new InvBrowserButtonBlueDotAutomationPeer(this);
        }
    }

    class InvBrowserButtonBlueDotAutomationPeer : InvBrowserButtonAutomationPeer
    {
        public InvBrowserButtonBlueDotAutomationPeer(Button owner)
            : base(owner)
        {
        }

        protected override string GetHelpTextCore()
        {
            // Falls back to the base help text when the owner is not a blue-dot button or its
            // entry has no blue dot.
            var button = Owner as InvBrowserBlueDotButton;
            if (button != null)
            {
                var blueDot = (button.DataContext as InvBrowserEntry)?.BlueDot;
                if (blueDot != null)
                {
                    var toolTip = blueDot.Title;
                    var contextConverter = new BlueDotAsteriskConverter();
                    var overrideConverter = new JoinStringListConverter();
                    foreach (var row in blueDot.Rows)
                    {
                        // The converters are called directly, with null parameter, target type and
                        // culture. A result that is not a string becomes null, which formats as
                        // empty text.
                        var eitherString = contextConverter.Convert(row.IsActive, null, null, null) as string;
                        var joindString = overrideConverter.Convert(row.Overrides, null, null, null) as string;
                        // Each row reads as the active marker, the joined overrides, then the
                        // member in parentheses. With a title and two rows, the result is three
                        // newline-separated lines.
                        var rowString = string.Format("{0}{1} ({2})", eitherString, joindString, row.Member);
                        toolTip += '\n' + rowString;
                    }
                    return toolTip;
                }
            }

            return base.GetHelpTextCore();
        }
    }
}
