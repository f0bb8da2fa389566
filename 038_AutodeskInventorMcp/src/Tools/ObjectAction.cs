using System;
using System.ComponentModel;
using System.Text.Json.Serialization;

namespace Autodesk.Inventor.Mcp.Tools
{
    /// <summary>Describes an action to perform on objects found by FindDocumentObjectsTool.</summary>
    public class ObjectAction
    {
        /// <summary>
        /// Accepted Value strings for the Select action; they are compared as given, so callers
        /// should pass exactly these lowercase forms.
        /// </summary>
        public const string SelectActionSelect = "select";
        public const string SelectActionReplace = "replace";
        public const string SelectActionUnselect = "unselect";

        /// <summary>
        /// The type of action to perform on matching objects.
        /// </summary>
        [Description("The type of action to perform: None, Select, Rename, Suppress, Visibility, or ApplyAppearance")]
        public ObjectActionType ActionType { get; set; }

        /// <summary>
        /// The value for the action. For Select: <c>"select"</c>, <c>"replace"</c>, or <c>"unselect"</c>.
        /// For Suppress/Visibility: <c>"true"</c> or <c>"false"</c>.
        /// For Rename/ApplyAppearance: the new name or appearance name.
        /// </summary>
        [Description("The value for the action. For Select: string (\"select\", \"replace\", or \"unselect\"). " +
                      "For Suppress/Visibility: string (\"true\" or \"false\"). " +
                      "For Rename/ApplyAppearance: string (new name or appearance name).")]
        public string? Value { get; set; }

        /// <summary>
        /// Parameterless constructor for deserialization; ActionType keeps its default enum value
        /// and Value stays null.
        /// </summary>
        public ObjectAction() { }

        /// <summary>Convenience constructor.</summary>
        public ObjectAction(ObjectActionType actionType, string? value = null)
        {
            ActionType = actionType;
            Value = value;
        }

        /// <summary>
        /// Parses <see cref="Value"/> as a boolean. Recognises <c>"true"</c> / <c>"false"</c>,
        /// numeric 0/1, and common synonyms (yes / no / on / off, case-insensitive). Returns
        /// <paramref name="defaultValue"/> when Value is null, empty, or unrecognisable.
        /// </summary>
        public bool GetBoolValue(bool defaultValue = true)
        {
            // Trimming first means "  on " and " TRUE " still parse, and an all-whitespace value
            // falls back to the default.
            string? raw = Value?.Trim();
            if (string.IsNullOrEmpty(raw)) return defaultValue;

            // bool.TryParse already accepts "true"/"false" in any case, so the switch below only
            // adds "1"/"0", "yes"/"no" and "on"/"off".
            if (bool.TryParse(raw, out bool b)) return b;

            // Common synonyms, case-insensitive
            return raw.ToLowerInvariant() switch
            {
                "true" or "1" or "yes" or "on" => true,
                "false" or "0" or "no" or "off" => false,
                _ => defaultValue,
            };
        }
    }
}
