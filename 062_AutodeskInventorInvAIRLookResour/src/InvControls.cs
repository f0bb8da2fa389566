using System.Runtime.CompilerServices;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    /// <summary>Values that the host attaches to ribbon items.</summary>
    public static class InvControls
    {
        private static readonly ConditionalWeakTable<RibbonItem, string> s_subIds = new ConditionalWeakTable<RibbonItem, string>();

        /// <summary>The sub id of a menu item that stands for one choice of its command (e.g. a format); empty when none.</summary>
        public static string GetSubId(RibbonItem item)
        {
            string subId;
            return s_subIds.TryGetValue(item, out subId) ? subId : string.Empty;
        }

        public static void SetSubId(RibbonItem item, string subId)
        {
            s_subIds.Remove(item);
            s_subIds.Add(item, subId);
        }
    }
}
