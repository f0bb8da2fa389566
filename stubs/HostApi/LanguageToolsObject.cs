// Stand-in for the CAD host's API: the language tools of an English host.
namespace Inventor
{
    using System;

    public class LanguageToolsObject : LanguageTools
    {
        internal const string PrimaryModelStateName = "Primary";

        public string CurrentPrimaryModelStateString => PrimaryModelStateName;

        /// <summary>
        /// The current name, and the primary state's name of older versions.
        /// </summary>
        public bool IsValidPrimaryModelState(string Name)
        {
            return Name == PrimaryModelStateName || string.Equals(Name, "Master", StringComparison.Ordinal);
        }
    }
}
