/*
 * Walks an Inventor NameValueMap entry by entry, reading each name, and returns at once for a null
 * or empty map.
 */
namespace Autodesk.iLogic.Common.InventorUtils
{
    using System;
    using Inventor;

    public static class NameValueMapUtil
    {
        [System.CLSCompliant(false)]
        public static void DumpMap(NameValueMap nvMap, string header)
        {
            if (nvMap == null || nvMap.Count == 0)
            {
                return;
            }
            // Indices run from 1 through Count inclusive, matching one-based get_Name access.
            for (int iNv = 1; iNv <= nvMap.Count; ++iNv)
            {
                string nvName = nvMap.get_Name(iNv);
            }
        }
    }
}
