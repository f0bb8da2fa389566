// What the host keeps about a ribbon item, tab or panel beside the ribbon library's own properties: a menu item's sub id, client id, image id, whether the API created it, whether it is available or forced off.
using System.Runtime.CompilerServices;
using Autodesk.Windows;

namespace Autodesk.Inventor.InvAIRLookResources
{
    public static class InvControls
    {
        private static readonly ConditionalWeakTable<object, string> s_subIds = new ConditionalWeakTable<object, string>();
        private static readonly ConditionalWeakTable<object, string> s_clientIds = new ConditionalWeakTable<object, string>();
        private static readonly ConditionalWeakTable<object, string> s_imageIds = new ConditionalWeakTable<object, string>();
        private static readonly ConditionalWeakTable<object, object> s_apiCreated = new ConditionalWeakTable<object, object>();
        private static readonly ConditionalWeakTable<object, object> s_unavailable = new ConditionalWeakTable<object, object>();
        private static readonly ConditionalWeakTable<object, object> s_forcedOff = new ConditionalWeakTable<object, object>();

        private static string Get(ConditionalWeakTable<object, string> table, object key)
        {
            string value;
            return table.TryGetValue(key, out value) ? value : string.Empty;
        }

        private static void Set(ConditionalWeakTable<object, string> table, object key, string value)
        {
            table.Remove(key);
            table.Add(key, value);
        }

        private static void SetFlag(ConditionalWeakTable<object, object> table, object key, bool on)
        {
            table.Remove(key);
            if (on)
            {
                table.Add(key, table);
            }
        }

        private static bool GetFlag(ConditionalWeakTable<object, object> table, object key)
        {
            object value;
            return table.TryGetValue(key, out value);
        }

        public static string GetSubId(RibbonItem item) => Get(s_subIds, item);

        public static void SetSubId(RibbonItem item, string subId) => Set(s_subIds, item, subId);

        public static string GetClientId(object item) => Get(s_clientIds, item);

        public static void SetClientId(object item, string clientId) => Set(s_clientIds, item, clientId);

        public static string GetImageId(object item) => Get(s_imageIds, item);

        public static void SetImageId(object item, string imageId) => Set(s_imageIds, item, imageId);

        public static bool GetIsAPICreated(object item) => GetFlag(s_apiCreated, item);

        public static void SetIsAPICreated(object item, bool created) => SetFlag(s_apiCreated, item, created);

        /// <summary>Whether the host makes the item available (all are, until the host says otherwise).</summary>
        public static bool GetItemAvailable(object item) => !GetFlag(s_unavailable, item);

        public static void SetItemAvailable(object item, bool available) => SetFlag(s_unavailable, item, !available);

        /// <summary>Whether the item is hidden whatever the host says of it.</summary>
        public static bool GetForcedOff(object item) => GetFlag(s_forcedOff, item);

        public static void SetForcedOff(object item, bool forcedOff) => SetFlag(s_forcedOff, item, forcedOff);
    }
}
