// Stand-in for the CAD host's API: the internal names (format ids) by which callers ask for a document property set.
namespace Inventor
{
    using System.Collections.Generic;

    internal static class PropertySetInternalNames
    {
        private static readonly Dictionary<string, string> s_byName = new Dictionary<string, string>
        {
            ["Inventor Summary Information"] = "{F29F85E0-4FF9-1068-AB91-08002B27B3D9}",
            ["Inventor User Defined Properties"] = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}",
            ["Design Tracking Properties"] = "{32853F0F-3444-11D1-9E93-0060B03C1CA6}",
        };

        public static string Of(string name) => s_byName.TryGetValue(name, out string id) ? id : null;
    }
}
