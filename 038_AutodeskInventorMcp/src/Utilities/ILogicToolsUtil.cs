using System.Text.Json;
using Inventor;
using Microsoft.Extensions.Logging;
using Autodesk.Inventor.McpFramework;
using Path = System.IO.Path;
using File = System.IO.File;
using System.Reflection;
using ResourceDictionary = System.Windows.ResourceDictionary;

namespace Autodesk.Inventor.Mcp.Utilities;

using static ILogicExecutor;

/// <summary>
/// External iLogic rule lookup, file-name normalization, and argument handling.
/// </summary>
internal static class ILogicToolsUtil
{
    /// <summary>
    /// How a rule's source text is changed by an edit.
    /// </summary>
    public enum EditMode { Replace, Prepend, Append, FindReplace }

    /// <summary>
    /// The transaction name of the MCP tool implemented by <paramref name="method"/> (keyed by its
    /// McpServerToolAttribute.Name) in <paramref name="txnNames"/>, 003's dictionary, or its "missing_txn_name" entry
    /// when no method is given.
    /// </summary>
    public static string GetToolTxnName(this MethodBase method, ResourceDictionary txnNames)
    {
        if (method == null)
        {
            return (string)txnNames["missing_txn_name"];
        }

        string name = method.GetCustomAttribute<ModelContextProtocol.Server.McpServerToolAttribute>()?.Name;
        return Autodesk.Inventor.McpFramework.Utilities.ToolsUtil.GetToolTxnName(name, txnNames);
    }

    /// <summary>
    /// 003's resolution of a rule name: the name joined with one of the configured external rule directories (the
    /// given one, or the only one configured), with the default extension when it has no rule extension; the file
    /// need not exist, and no existing file is looked for.
    /// </summary>
    /// <returns>A tuple with the absolute path (when successful) or an error string (when not).</returns>
    public static (string? AbsolutePath, string? Error) ResolveExternalRulePath(
        string ruleName, string? directory, List<string> configuredDirs, string? defaultExtension) =>
        ResolveExternalRulePath(ruleName, directory, configuredDirs, defaultExtension, resolveForCreate: true, searchExisting: false);

    /// <summary>
    /// Resolves a <paramref name="ruleName"/> to a full path under configured external directories.
    /// Accepts optional subdirectory prefix (e.g. Samples\ExportIDW). No path traversal allowed.
    /// When <paramref name="resolveForCreate"/> is true and the file is not found, returns a path (new file).
    /// With <paramref name="searchExisting"/> false no existing file is looked for (003's resolution).
    /// </summary>
    public static (string? FullPath, string? Error) ResolveExternalRulePath(string ruleName, string? directory,
        List<string> configuredDirs, string? defaultExtension = null, bool resolveForCreate = false, bool searchExisting = true)
    {
        // An empty or null list fails at once, so the later steps can always index at least one
        // configured directory.
        if (configuredDirs == null || configuredDirs.Count == 0)
        {
            return (null, "No external rule directories configured in iLogic settings");
        }

        List<string> searchDirs;
        if (!string.IsNullOrWhiteSpace(directory))
        {
            string directoryTrim = directory!.Trim();
            // Full-path normalization lets a relative or differently cased spelling of a
            // configured directory still match it; the comparison ignores case.
            string fullRequested = Path.GetFullPath(directoryTrim);
            bool match = false;
            foreach (string configured in configuredDirs)
            {
                if (string.Equals(Path.GetFullPath(configured), fullRequested, StringComparison.OrdinalIgnoreCase))
                {
                    match = true;
                    break;
                }
            }

            if (!match)
            {
                string conf = string.Join(", ", configuredDirs);
                return (null, "directory must match one of the configured external rule directories: " + conf);
            }

            // The trimmed text as given is searched, not the normalized full path, so the returned
            // path keeps the caller's spelling.
            searchDirs = new List<string> { directoryTrim };
        }
        else if (configuredDirs.Count == 1)
        {
            // With a single configured directory, the directory parameter is optional even for
            // create.
            searchDirs = configuredDirs;
        }
        else if (resolveForCreate)
        {
            // Creating a file needs exactly one target directory, so with several configured and
            // none named the call fails instead of picking one.
            string conf = string.Join(", ", configuredDirs);
            return (null,
                "Multiple external rule directories configured. Specify the directory parameter. Configured directories: " + conf);
        }
        else
        {
            // A lookup without create may search every configured directory in order; the first
            // hit wins.
            searchDirs = configuredDirs;
        }

        (string? foundPath, string? findErr) = searchExisting ? FindExternalRuleInConfiguredDirectories(ruleName, searchDirs) : (null, null);
        if (foundPath != null)
        {
            return (foundPath, null);
        }

        // Without create, a miss is returned with the search error as is.
        if (!resolveForCreate)
        {
            return (null, findErr);
        }

        // Kept for the case where several directories were searched; create needs a single target.
        if (searchDirs.Count != 1)
        {
            return (null, findErr);
        }

        // The name is normalized only after the search misses, so an existing file with any
        // recognized extension is found before a new default-extension name is made.
        string? fileName = NormalizeExternalFileName(ruleName, defaultExtension, out string? nameErr);
        if (nameErr != null)
        {
            return (null, nameErr);
        }

        // Path.Combine drops the directory when the second part is rooted; the containment check
        // below rejects any result outside it.
        string combined = Path.Combine(searchDirs[0], fileName!);
        if (!IsPathWithinDirectory(combined, searchDirs[0]))
        {
            return (null, "rule_name resolves to a path outside the configured external rule directory");
        }

        return (combined, null);
    }

    /// <summary>
    /// Converts a relative external rule file path (e.g. Samples\Counter.iLogicVb) to a rule reference name
    /// by removing a recognized external rule extension.
    /// </summary>
    public static string? ToExternalRuleReferenceName(string? relativePath)
    {
        if (string.IsNullOrEmpty(relativePath))
        {
            return relativePath;
        }

        string ext = Path.GetExtension(relativePath);
        if (IsValidExternalRuleExtension(ext))
        {
            // Strips only a recognized extension, e.g. "Samples\Counter.iLogicVb" becomes
            // "Samples\Counter"; other extensions stay.
            return relativePath[..^ext.Length];
        }

        return relativePath;
    }

    /// <summary>
    /// Converts an absolute path to an external rule into a rule reference name,
    /// relative to the first of <paramref name="configuredDirs"/> that contains it.
    /// </summary>
    public static string? ToExternalRuleReferenceNameFromFullPath(string? fullPath, IReadOnlyList<string>? configuredDirs)
    {
        if (string.IsNullOrEmpty(fullPath))
        {
            return fullPath;
        }

        string full;
        try
        {
            full = Path.GetFullPath(fullPath);
        }
        catch
        {
            // A path that cannot be normalized still yields a name from its last segment.
            return ToExternalRuleReferenceName(Path.GetFileName(fullPath));
        }

        if (configuredDirs != null)
        {
            foreach (string dir in configuredDirs)
            {
                if (string.IsNullOrWhiteSpace(dir))
                {
                    continue;
                }

                // The first containing directory in list order decides the relative name, so
                // overlapping directories give the shorter form only if the deeper one is listed
                // first.
                if (IsPathWithinDirectory(full, dir!))
                {
                    string rel = Path.GetRelativePath(Path.GetFullPath(dir), full);
                    return ToExternalRuleReferenceName(rel);
                }
            }
        }

        // A path outside every configured directory falls back to the bare file name without
        // extension.
        return ToExternalRuleReferenceName(Path.GetFileName(full));
    }

    /// <summary>
    /// Looks in configured external rule directories for <paramref name="ruleName"/> (name or relative path).
    /// </summary>
    public static (string? FullPath, string? Error) FindExternalRuleInConfiguredDirectories(string ruleName,
        IReadOnlyList<string>? configuredDirs)
    {
        if (configuredDirs == null || configuredDirs.Count == 0)
        {
            return (null, "No external rule directories configured in iLogic settings");
        }

        if (!TryValidateExternalRuleReferenceInput(ruleName, out string? trimmed, out string? ruleErr))
        {
            return (null, ruleErr);
        }

        // A rooted name is accepted only if the file exists and lies under a configured directory.
        if (Path.IsPathRooted(trimmed))
        {
            try
            {
                string full = Path.GetFullPath(trimmed!);
                if (!File.Exists(full))
                {
                    return (null, "External rule file not found: " + full);
                }

                foreach (string dir in configuredDirs)
                {
                    if (!string.IsNullOrWhiteSpace(dir) && IsPathWithinDirectory(full, dir!))
                    {
                        return (full, null);
                    }
                }

                return (null, "rule path must be under a configured external rule directory");
            }
            catch
            {
                // Any exception from normalizing or probing the path becomes one generic error.
                return (null, "Invalid external rule path");
            }
        }

        // Candidates are the outer loop, so a name form found in a later directory beats a later
        // name form in the first directory.
        List<string> candidates = BuildExternalRuleSearchCandidates(trimmed!);
        foreach (string name in candidates)
        {
            foreach (string dir in configuredDirs)
            {
                if (string.IsNullOrWhiteSpace(dir))
                {
                    continue;
                }

                string combined = Path.Combine(dir!, name);
                // Skips candidates whose combined path leaves the directory, such as rooted names
                // that replace it.
                if (!IsPathWithinDirectory(combined, dir!))
                {
                    continue;
                }

                if (File.Exists(combined))
                {
                    return (combined, null);
                }
            }
        }

        string dirs = string.Join(", ", configuredDirs);
        return (null, "No matching external rule file found (searched configured directories in order: " + dirs + ")");
    }

    /// <summary>
    /// Trims <paramref name="name"/>, rejecting empty names, '..' segments and rooted paths,
    /// and appends <paramref name="defaultExtension"/> (or .iLogicVb) if no recognized extension is present.
    /// </summary>
    public static string? NormalizeExternalFileName(string? name, string? defaultExtension, out string? error)
    {
        error = null;
        if (!TryTrimRelativeExternalRuleName(name, out string? trimmed, out error))
        {
            return null;
        }

        // A name such as "Rule.txt" has no recognized extension, so it becomes "Rule.txt.iLogicVb"
        // by default.
        if (!IsValidExternalRuleExtension(Path.GetExtension(trimmed!)))
        {
            // An empty defaultExtension also falls back to ".iLogicVb".
            string defExt = !string.IsNullOrEmpty(defaultExtension) ? defaultExtension! : ".iLogicVb";
            trimmed += defExt;
        }

        return trimmed;
    }

    /// <summary>
    /// For a file name with no recognized extension, builds the candidate file names to try,
    /// in order: the name as given (only if it contains a '.'), then the name with each extension appended.
    /// </summary>
    private static List<string> BuildExternalRuleSearchCandidates(string fileName)
    {
        if (IsValidExternalRuleExtension(Path.GetExtension(fileName)))
        {
            return new List<string> { fileName };
        }

        var list = new List<string>(4);
        // A dotted name like "My.Rule" is tried as is first, since its dot may be part of the real
        // file name.
        if (fileName.IndexOf('.') >= 0)
        {
            list.Add(fileName);
        }

        foreach (string ext in ValidExternalRuleExtensions)
        {
            list.Add(fileName + ext);
        }

        return list;
    }

    private static bool TryValidateExternalRuleReferenceInput(string? name, out string? trimmed, out string? error)
    {
        trimmed = null;
        error = null;
        if (string.IsNullOrWhiteSpace(name))
        {
            error = "rule_name is required";
            return false;
        }

        trimmed = name!.Trim();
        // Rejects ".." as a whole segment under either separator; names merely containing two
        // dots, like "a..b", pass.
        if (PathContainsParentTraversal(trimmed))
        {
            error = "rule_name must not contain '..' path segments";
            return false;
        }

        return true;
    }

    private static bool TryTrimRelativeExternalRuleName(string? name, out string? trimmed, out string? error)
    {
        if (!TryValidateExternalRuleReferenceInput(name, out trimmed, out error))
        {
            return false;
        }

        // Rooted names are refused here because a new file must land inside the chosen directory.
        if (Path.IsPathRooted(trimmed!))
        {
            error = "rule_name must be relative to a configured external rule directory (no drive letter or leading separator)";
            return false;
        }

        return true;
    }

    private static bool PathContainsParentTraversal(string path)
    {
        foreach (string part in path.Split('/', '\\'))
        {
            if (part == "..")
            {
                return true;
            }
        }

        return false;
    }

    private static bool IsPathWithinDirectory(string candidatePath, string directory)
    {
        try
        {
            string fullDir = Path.GetFullPath(directory);
            // The trailing separator stops a sibling like "C:\Rules2" from matching "C:\Rules" by
            // prefix.
            string dirRoot = fullDir.EndsWith(Path.DirectorySeparatorChar)
                ? fullDir
                : fullDir + Path.DirectorySeparatorChar;
            string fullCandidate = Path.GetFullPath(candidatePath);
            // The prefix includes the separator, so the directory itself is not counted as within
            // it.
            return fullCandidate.StartsWith(dirRoot, StringComparison.OrdinalIgnoreCase);
        }
        catch
        {
            // Any path that cannot be normalized counts as outside.
            return false;
        }
    }

    /// <summary>
    /// Checks whether the rule is among the manually added external rule files.
    /// Returns the matching path or null, and an error message when multiple files match by file name only.
    /// </summary>
    public static (string? matchedPath, string? error) FindManuallyAddedRule(Application invApp, string ruleName, string? directory)
    {
        Microsoft.Extensions.Logging.ILogger logger = LoggerService.Get("iLogicTools");
        // Returns (null, null) with no error when nothing was added manually, so callers fall
        // through to the normal search.
        List<string> manuallyAdded = ILogicExecutor.GetManuallyAddedExternalRuleFiles(invApp);
        if (manuallyAdded.Count == 0)
        {
            return (null, null);
        }

        // Absolute path in ruleName with no directory: split it into directory and file name.
        if (string.IsNullOrWhiteSpace(directory) && !string.IsNullOrWhiteSpace(ruleName) && Path.IsPathRooted(ruleName))
        {
            // An absolute rule name overrides nothing when a directory is given; only without one
            // is it split.
            directory = Path.GetDirectoryName(ruleName);
            ruleName = Path.GetFileName(ruleName);
        }

        // If a directory is provided, check whether any manually-added path falls within that directory.
        if (!string.IsNullOrWhiteSpace(directory))
        {
            string? requestedName = ruleName;
            bool nameHasExtension = IsValidExternalRuleExtension(Path.GetExtension(ruleName));

            var candidates = new List<string> { Path.Combine(directory!.Trim(), requestedName!) };
            // A name with a recognized extension is matched exactly; otherwise every extension is
            // tried after the bare name.
            if (!nameHasExtension)
            {
                foreach (string ext in ValidExternalRuleExtensions)
                {
                    candidates.Add(Path.Combine(directory!.Trim(), requestedName + ext));
                }
            }

            foreach (string candidate in candidates)
            {
                string fullCandidate;
                try
                {
                    fullCandidate = Path.GetFullPath(candidate);
                }
                catch (Exception ex)
                {
                    logger.LogWarning(ex, "Could not normalize candidate path: {Candidate}", candidate);
                    continue;
                }

                foreach (string manFile in manuallyAdded)
                {
                    try
                    {
                        // Paths are compared as normalized full paths, ignoring case.
                        if (string.Equals(Path.GetFullPath(manFile), fullCandidate, StringComparison.OrdinalIgnoreCase))
                        {
                            return (manFile, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        // One bad stored path is logged and skipped so the rest can still match.
                        logger.LogWarning(ex, "Could not normalize manually-added rule path: {File}", manFile);
                    }
                }
            }

            return (null, null);
        }

        // No directory: match by file name alone across all manually-added paths.
        bool isFullRequestedName = IsValidExternalRuleExtension(Path.GetExtension(ruleName));
        var nameMatches = new List<string>();
        foreach (string manFile in manuallyAdded)
        {
            string manFileName = Path.GetFileName(manFile);
            bool nameMatch = string.Equals(manFileName, ruleName, StringComparison.OrdinalIgnoreCase);
            // An extensionless request like "Counter" also matches "Counter.iLogicVb", but only
            // when the stored file has a recognized extension.
            if (!nameMatch && !isFullRequestedName)
            {
                nameMatch = string.Equals(Path.GetFileNameWithoutExtension(manFileName), ruleName, StringComparison.OrdinalIgnoreCase)
                    && IsValidExternalRuleExtension(Path.GetExtension(manFileName));
            }

            if (nameMatch)
            {
                nameMatches.Add(manFile);
            }
        }

        if (nameMatches.Count == 0)
        {
            return (null, null);
        }

        if (nameMatches.Count == 1)
        {
            return (nameMatches[0], null);
        }

        // Multiple matches: caller must supply a directory to disambiguate.
        string dirs = string.Join(", ", nameMatches.ConvertAll(p => Path.GetDirectoryName(p)!));
        return (null,
            $"Multiple manually-added rules match '{ruleName}'. " +
            $"Specify the directory parameter to disambiguate. Matching directories: {dirs}");
    }

    /// <summary>
    /// Parses a JSON object into a Name/Value map.
    /// </summary>
    public static NameValueMap? ParseArgumentsJson(Application invApp, string arguments, out string? error)
    {
        error = null;
        // The map is created before parsing; on any error null is returned, not a partial map.
        NameValueMap map = invApp.TransientObjects.CreateNameValueMap();
        try
        {
            using JsonDocument doc = JsonDocument.Parse(arguments);
            JsonElement root = doc.RootElement;
            if (root.ValueKind != JsonValueKind.Object)
            {
                error = "arguments must be a JSON object at the root";
                return null;
            }

            foreach (JsonProperty prop in root.EnumerateObject())
            {
                JsonElement val = prop.Value;
                switch (val.ValueKind)
                {
                    case JsonValueKind.String:
                        map.set_Value(prop.Name, val.GetString()!);
                        break;
                    case JsonValueKind.Number:
                        // Whole numbers within long range become long; fractions, exponents or
                        // out-of-range values become double, e.g. 3 becomes 3L and 3.5 stays 3.5.
                        if (val.TryGetInt64(out long l))
                        {
                            map.set_Value(prop.Name, l);
                        }
                        else
                        {
                            map.set_Value(prop.Name, val.GetDouble());
                        }

                        break;
                    case JsonValueKind.True:
                        map.set_Value(prop.Name, true);
                        break;
                    case JsonValueKind.False:
                        map.set_Value(prop.Name, false);
                        break;
                    case JsonValueKind.Null:
                        // JSON null is passed as an empty string, so a rule cannot tell it from
                        // "".
                        map.set_Value(prop.Name, string.Empty);
                        break;
                    default:
                        // Arrays and nested objects are rejected and stop the whole parse.
                        error = $"Unsupported JSON value kind for key '{prop.Name}'";
                        return null;
                }
            }

            return map;
        }
        catch (Exception ex)
        {
            // Malformed JSON and map failures both surface as this message.
            error = "Invalid arguments JSON: " + ex.Message;
            return null;
        }
    }

    /// <summary>
    /// Parses an MCP <c>edit_mode</c> string and validates that a <c>find</c> value is
    /// supplied when, and only when, the mode is <c>find_replace</c>.
    /// </summary>
    public static bool TryParseEditMode(string? editMode, string? find, out EditMode mode, out string? error)
    {
        error = null;
        // A null mode defaults to replace; case and surrounding spaces are ignored.
        string key = (editMode ?? "replace").Trim().ToLowerInvariant();
        switch (key)
        {
            case "replace": mode = EditMode.Replace; break;
            case "prepend": mode = EditMode.Prepend; break;
            case "append": mode = EditMode.Append; break;
            case "find_replace": mode = EditMode.FindReplace; break;
            default:
                mode = EditMode.Replace;
                error = $"edit_mode must be 'replace', 'prepend', 'append', or 'find_replace' (got '{editMode}')";
                return false;
        }

        if (mode == EditMode.FindReplace && string.IsNullOrWhiteSpace(find))
        {
            error = "find is required when edit_mode='find_replace'";
            return false;
        }

        // A find value with any other mode is an error, not silently ignored.
        if (mode != EditMode.FindReplace && !string.IsNullOrWhiteSpace(find))
        {
            error = $"find is only used with edit_mode='find_replace' (edit_mode is '{key}')";
            return false;
        }

        return true;
    }

    /// <summary>The change label returned to the client for a given <see cref="EditMode"/>.</summary>
    public static string ToSourceChangeLabel(EditMode mode) =>
        mode == EditMode.Replace ? "source_updated" : "source_" + mode.ToString().ToLowerInvariant();

    /// <summary>
    /// Combines the rule's current source with the submitted text per <paramref name="editMode"/>.
    /// Returns the new full source; sets <paramref name="error"/> if a find_replace target is missing.
    /// </summary>
    public static string ApplyEditMode(string currentSource, string newText, EditMode editMode, string find, out string? error)
    {
        error = null;
        switch (editMode)
        {
            case EditMode.Replace:
                return newText;
            case EditMode.Prepend:
            {
                // Insert after any leading blank or comment lines.
                string bloc = newText.EndsWith("\n") ? newText : newText + "\n";
                int idx = 0;
                while (idx < currentSource.Length)
                {
                    int nl = currentSource.IndexOf('\n', idx);
                    int lineLen = nl < 0 ? currentSource.Length - idx : nl - idx;
                    string firstChar = currentSource.Substring(idx, lineLen).Trim();
                    // Blank lines and lines whose first non-space character is an apostrophe are
                    // skipped; the block goes before the first other line, or at the end if none
                    // exists.
                    if (firstChar.Length != 0 && firstChar[0] != '\'')
                    {
                        break;
                    }

                    idx = nl < 0 ? currentSource.Length : nl + 1;
                }
                string head = currentSource.Substring(0, idx);
                if (head.Length > 0 && !head.EndsWith("\n"))
                {
                    head += "\n";
                }
                return head + bloc + currentSource.Substring(idx);
            }
            case EditMode.Append:
            {
                // A newline separates old and new text unless the source is empty or already ends
                // in one; no newline is added after newText.
                string bloc = (currentSource.Length == 0 || currentSource.EndsWith("\n") ? currentSource : currentSource + "\n")
                              + newText;
                return bloc;
            }
            case EditMode.FindReplace:
            {
                // Ordinal match, replacing only the first occurrence.
                int idx = currentSource.IndexOf(find, StringComparison.Ordinal);
                if (idx < 0)
                {
                    error = "edit_mode='find_replace': the search text was not found in the rule source. No changes were made.";
                    // On a miss the source is returned unchanged together with the error.
                    return currentSource;
                }
                return currentSource.Substring(0, idx) + newText + currentSource.Substring(idx + find.Length);
            }
            default:
                error = $"Unknown edit mode: {editMode}";
                return currentSource;
        }
    }
}
