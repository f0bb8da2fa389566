/*
 * Exposes the editor's localized texts as static properties, each looking its resource up by name
 * on every read through one ResourceManager for the assembly.
 */
using System.Globalization;
using System.Resources;

namespace Autodesk.iLogic.Codeblocks.Resources
{
    /// <summary>
    /// The editor's texts: window titles, prompts and undo step names (ResourceStrings.resx).
    /// </summary>
    public static class ResourceStrings
    {
        public static ResourceManager ResourceManager { get; } =
            new ResourceManager("Autodesk.iLogic.Codeblocks.Resources.ResourceStrings", typeof(ResourceStrings).Assembly);

        /// <summary>
        /// Null leaves the choice to the ResourceManager, which then uses the thread's current UI
        /// culture; because each read does a fresh lookup, setting it changes every later property
        /// value.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// GetString returns null rather than throwing when the resources have no entry of this
        /// name.
        /// </summary>
        public static string AllowCloseDocumentQuestion => ResourceManager.GetString("AllowCloseDocumentQuestion", Culture);

        public static string ConvertRuleTransactionName => ResourceManager.GetString("ConvertRuleTransactionName", Culture);

        public static string ConvertToTextConfirm => ResourceManager.GetString("ConvertToTextConfirm", Culture);

        public static string DockableWindowTitleNoRule => ResourceManager.GetString("DockableWindowTitleNoRule", Culture);

        public static string DockableWindowTitleWithRule => ResourceManager.GetString("DockableWindowTitleWithRule", Culture);

        public static string SaveChangesToRuleQuestion => ResourceManager.GetString("SaveChangesToRuleQuestion", Culture);

        public static string SaveRuleTransactionName => ResourceManager.GetString("SaveRuleTransactionName", Culture);

        public static string WebAppNotReadyMessage => ResourceManager.GetString("WebAppNotReadyMessage", Culture);
    }
}
