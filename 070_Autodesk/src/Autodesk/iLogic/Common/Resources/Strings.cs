/*
 * Looks up the common iLogic texts by key from the assembly's Strings resources, in the language
 * of Culture. The ResourceManager is made on first use and then kept. Each text property asks it
 * again on every read, so a change of Culture shows at the next read.
 */
using System.Globalization;
using System.Resources;

namespace Autodesk.iLogic.Common.Resources
{
    /// <summary>
    /// The common iLogic texts (Strings.resx).
    /// </summary>
    public static class Strings
    {
        private static ResourceManager s_resourceManager;

        public static ResourceManager ResourceManager =>
            s_resourceManager ??= new ResourceManager("Autodesk.iLogic.Common.Resources.Strings", typeof(Strings).Assembly);

        /// <summary>
        /// Null, the default, lets the ResourceManager use the thread's current UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string iLogic => ResourceManager.GetString("iLogic", Culture);

        public static string Yes => ResourceManager.GetString("Yes", Culture);

        public static string No => ResourceManager.GetString("No", Culture);

        public static string Form => ResourceManager.GetString("Form", Culture);

        public static string NoneInParentheses => ResourceManager.GetString("NoneInParentheses", Culture);
    }
}
