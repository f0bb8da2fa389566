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
        };

        public static string Of(string name) => s_byName.TryGetValue(name, out string id) ? id : null;
    }
}
