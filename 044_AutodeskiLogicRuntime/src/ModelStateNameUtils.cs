using System.Globalization;
using Inventor;

namespace Autodesk.iLogic.Runtime
{
    /// <summary>
    /// Handle all possible Models States names regardless of the language.
    /// </summary>
    public class ModelStateNameUtils
    {
        /// <summary>
        /// The major release picks which capture expression GetExpressionForCapture returns.
        /// </summary>
        private readonly int _majorRelease;
        private readonly LanguageTools _languageTools;

        /// <summary>
        /// Create the model state name utils using the server.
        /// </summary>
        /// <param name="server">The current Inventor server.</param>
        public ModelStateNameUtils(InventorServer server)
        {
            this._languageTools = server.LanguageTools;
            this._majorRelease = server.SoftwareVersion.Major;
        }

        /// <summary>
        /// Checks if the specified name is the primary model state name independently of
        /// the Inventor language. <see cref="LanguageTools"/>
        /// </summary>
        /// <param name="name">The name to compare to the primary model state name.</param>
        /// <returns>True is the name specified is "English master" or the localized name.</returns>
        public bool IsPrimaryModelStateName(string name)
        {
            // Null or empty names are never passed to LanguageTools and always count as
            // non-primary.
            return (!string.IsNullOrEmpty(name) && _languageTools.IsValidPrimaryModelState(name));
        }

        /// <summary>
        /// Gets the primary model state name in the current language.
        /// LanguageTools.CurrentPrimaryModelStateString
        /// </summary>
        public string CurrentPrimaryModelStateName
        {
            get { return _languageTools.CurrentPrimaryModelStateString; }
        }

        /// <summary>
        /// Gets the localized name using LanguageTools if the given name is equals
        /// to the primary model state name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The localized name if the name is equals the primary model name (even if in english for example.)
        /// The given name if it's not the primary model state name.</returns>
        public string GetLocalizedName(string name)
        {
            return IsPrimaryModelStateName(name) ? _languageTools.CurrentPrimaryModelStateString : name;
        }

        /// <summary>
        /// Builds the correct iLogic expression to read the name of the active
        /// model state.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The expression or a null string</returns>
        public string GetExpressionForCapture(string name)
        {
            // The comparison is exact and only against the current-language name; other names
            // return null.
            if (name == _languageTools.CurrentPrimaryModelStateString)
            {
                // Major release 26 reads the first model state's name; any other release uses the
                // LanguageTools string.
                return _majorRelease == 26 ? "ThisDoc.Document.ComponentDefinition.ModelStates(1).Name"
                    : "ThisServer.LanguageTools.CurrentPrimaryModelStateString";
            }
            return null;
        }

        /// <summary>
        /// Retrieves the code.
        /// </summary>
        /// <param name="server">The current InventorServer object.</param>
        /// <returns>The two letters code of the current Inventor language.</returns>
        internal static string GetLanguageCode(InventorServer server)
        {
            // A full Application exposes LanguageCode directly; any other server derives the name
            // from its Locale LCID.
            var old = server as Inventor.Application;
            if (null != old) return old.LanguageCode;
            return new CultureInfo(server.Locale).Name;
        }
    }
}
