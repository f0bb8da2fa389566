// Which product editions a ribbon item belongs to; items of other editions are left out of menus.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public static class InvEditions
    {
        private static readonly ConditionalWeakTable<RibbonItem, string[]> s_editions = new ConditionalWeakTable<RibbonItem, string[]>();

        /// <summary>The edition the host runs as.</summary>
        public static string CurrentEdition { get; set; } = string.Empty;

        public static void SetInvEditionData(RibbonItem item, string[] editions)
        {
            s_editions.Remove(item);
            s_editions.Add(item, editions);
        }

        public static void RemoveInvEditionData(RibbonItem item)
        {
            s_editions.Remove(item);
        }

        /// <summary>An item without edition data belongs to every edition.</summary>
        public static bool ShouldAppearInCurEdition(RibbonItem item)
        {
            string[] editions;
            return !s_editions.TryGetValue(item, out editions) || System.Array.IndexOf(editions, CurrentEdition) >= 0;
        }

        public static void RemoveNonEditionItems(RibbonItemCollection items)
        {
            var remove = new List<RibbonItem>();
            foreach (RibbonItem item in items)
            {
                if (!ShouldAppearInCurEdition(item))
                {
                    remove.Add(item);
                }
            }
            foreach (RibbonItem item in remove)
            {
                items.Remove(item);
            }
        }
    }
}
