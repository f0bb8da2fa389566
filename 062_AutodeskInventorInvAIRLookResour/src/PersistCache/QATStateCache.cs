// A ribbon's quick access toolbar as saved: its items' cookies, in order; applied through the toolbar's cookie source.
using System.Collections.Generic;
using Autodesk.Windows;
using Autodesk.Windows.ToolBars;

namespace Autodesk.Inventor.InvAIRLookResources.PersistCache
{
    public class QATStateCache : CacheBase
    {
        public QATStateCache(string ribbonId) : base(ribbonId)
        {
        }

        public List<string> Cookies { get; } = new List<string>();

        /// <summary>The toolbar and cookie source it is applied to (set by the one who applies it).</summary>
        public QuickAccessToolBarSource Target { get; set; }

        public IPersistentObjectSource PersistentSource { get; set; }

        public override void ApplyChanges()
        {
            if (Target == null || PersistentSource == null)
            {
                return;
            }
            Target.Items.Clear();
            foreach (string cookie in Cookies)
            {
                var item = PersistentSource.GetObjectFromCookie(cookie) as RibbonItem;
                if (item != null)
                {
                    Target.Items.Add(item);
                }
            }
        }
    }
}
