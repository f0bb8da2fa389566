/*
 * Splits a tooltip string at its first newline into a trimmed first line and a trimmed remainder,
 * and rejoins them on demand. BrowserUtil holds the static browser event sink and comm terminal
 * that the other browser classes call through, plus guarded helpers that skip the call when no
 * event sink is set. It also maps template part names to BrowserPartEnum values.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.Inventor.UIModel.Browser
{
    internal class BrowserNormalIconToolTip
    {
        public BrowserNormalIconToolTip(string tooltipString)
        {
            // Trimming first means a leading or trailing newline never causes a split. A null
            // argument throws here.
            tooltipString = tooltipString.Trim();
            int i = tooltipString.IndexOf('\n');

            // Example: "Box\n  size 3 " trims to "Box\n  size 3", splits at index 3, and gives
            // FirstLine "Box" and Lines "size 3". With no newline, Lines stays null and
            // IsMultiLine is false.
            if (i >= 0)
            {
                FirstLine = tooltipString.Substring(0, i);
                // Substring(i) keeps the newline itself; the Trim below removes it.
                Lines = tooltipString.Substring(i);

                FirstLine = FirstLine.Trim();
                Lines = Lines.Trim();
            }
            else
            {
                FirstLine = tooltipString;
                Lines = null;
            }
        }

        public string FirstLine { get; private set; }
        public string Lines { get; private set; }
        public bool IsMultiLine { get { return Lines != null; } }

        public override string ToString()
        {
            // Rejoins with exactly one newline, so any whitespace that was trimmed around the
            // first break is not restored.
            if (IsMultiLine == false)
                return FirstLine;
            else
                return FirstLine + "\n" + Lines;
        }
    }

    public static class BrowserUtil
    {
        internal static IInvBrowserEvents BrowserEvents { get; set; }

        internal static InvBrowserCommTerm CommTerm { get; set; }

        /// <summary>
        /// Runs the action only when BrowserEvents has been assigned; otherwise it quietly does
        /// nothing.
        /// </summary>
        internal static void WithValidBrowserEvents(Action<IInvBrowserEvents> action)
        {
            if (BrowserEvents == null)
                return;

            action(BrowserEvents);
        }

        /// <summary>
        /// Same guard as above, but reports false when no event sink is assigned.
        /// </summary>
        internal static bool WithResultValidBrowserEvents(Func<IInvBrowserEvents, bool> action)
        {
            if (BrowserEvents == null)
                return false;

            return action(BrowserEvents);
        }
        /// <summary>
        /// Both PART_TextBlockBorder and PART_TextBlock map to PART_Text, so either element counts
        /// as the text part.
        /// </summary>
        static Dictionary<string, BrowserPartEnum> _PartNameTypeMap = new Dictionary<string, BrowserPartEnum>
        {
            { "PART_Icon", BrowserPartEnum.PART_Icon },
            { "PART_FirstStateIcon", BrowserPartEnum.PART_FirstStateIcon },
            { "PART_SecondStateIcon", BrowserPartEnum.PART_SecondStateIcon },
            { "PART_TextBlockBorder", BrowserPartEnum.PART_Text },
            { "PART_TextBlock", BrowserPartEnum.PART_Text },
            { "PART_TextBlockMargin", BrowserPartEnum.PART_TextMargin },
            { "PART_TextBox", BrowserPartEnum.PART_Editor },
            { "PART_LastStateIcon", BrowserPartEnum.PART_LastStateIcon },
            { "PART_ToolIndicator", BrowserPartEnum.PART_ToolIndicator }
        };

        internal static BrowserPartEnum BrowserPartNameToTypeEnum(string partName)
        {
            if (string.IsNullOrEmpty(partName))
                return BrowserPartEnum.PART_None;

            var res = BrowserPartEnum.PART_None;
            // The lookup uses the dictionary's default comparer, which is ordinal and
            // case-sensitive.
            _PartNameTypeMap.TryGetValue(partName, out res);
            return res;
        }
    }
}
