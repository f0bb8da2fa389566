// A command button that the API adds to a ribbon (where and how), with the steps of its creation recorded.
using System.Collections.Generic;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public class RibbonCommandButtonCreationArgs
    {
        public enum Op
        {
            AddTab,
            AddPanel,
            AddButton
        }

        public RibbonCommandButtonCreationArgs(string ribbonId, string tabId, string panelId, string internalCmdName, string itemIdAfter, bool after, bool showText, bool useLargeIcon, bool isSlideOut)
        {
            RibbonId = ribbonId;
            TabId = tabId;
            PanelId = panelId;
            InternalCmdName = internalCmdName;
            ItemIdAfter = itemIdAfter;
            After = after;
            ShowText = showText;
            UseLargeIcon = useLargeIcon;
            IsSlideOut = isSlideOut;
        }

        public string RibbonId { get; }
        public string TabId { get; }
        public string PanelId { get; }
        public string InternalCmdName { get; }
        public string ItemIdAfter { get; }
        public bool After { get; }
        public bool ShowText { get; }
        public bool UseLargeIcon { get; }
        public bool IsSlideOut { get; }

        /// <summary>The creations made so far, each with the step it made, in order.</summary>
        public static List<KeyValuePair<Op, RibbonCommandButtonCreationArgs>> Saved { get; } = new List<KeyValuePair<Op, RibbonCommandButtonCreationArgs>>();

        public void Save(Op op)
        {
            Saved.Add(new KeyValuePair<Op, RibbonCommandButtonCreationArgs>(op, this));
        }
    }
}
