namespace Autodesk.Inventor.Prompter
{
    /// <summary>
    /// Settings saved by older versions name a prompter by an id it no longer has; a definition
    /// lists those ids, so such a setting is carried over to the prompter's current id.
    /// </summary>
    internal static class LegacySettingsMigrator
    {
        public static bool Matches(InvPrompterDefinition definition, string legacyId)
        {
            return !string.IsNullOrEmpty(legacyId)
                && definition.LegacyIds.Contains(legacyId, StringComparer.OrdinalIgnoreCase);
        }
    }
}
