using Inventor;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace Autodesk.iLogic.Mcp.Utilities;

/// <summary>
/// Utility helpers for the iLogic MCP tools.
/// </summary>
internal static class ILogicToolsUtil
{
    /// <summary>
    /// Resolves the transaction name for the MCP tool implemented by <paramref name="method"/>,
    /// or the "missing_txn_name" entry when no method is given.
    /// The transaction name is keyed by the MCP tool name (McpServerToolAttribute.Name),
    /// so each public tool method on the same MCP tool maps to the same transaction.
    /// </summary>
    public static string GetToolTxnName(this MethodBase method)
    {
        if (method == null)
        {
            return (string)Module.TxnNames["missing_txn_name"];
        }

        string name = method.GetCustomAttribute<ModelContextProtocol.Server.McpServerToolAttribute>()?.Name;
        return Inventor.McpFramework.Utilities.ToolsUtil.GetToolTxnName(name, Module.TxnNames);
    }

    /// <summary>
    /// Resolves the absolute rule file name from a rule name supplied by the caller.
    /// The name is joined with one of the configured external rule directories.
    /// </summary>
    /// <returns>A tuple with the absolute path (when successful) or an error string (when not).</returns>
    public static (string AbsolutePath, string Error) ResolveExternalRulePath(
        string ruleName, string directory, List<string> configuredDirs, string defaultExtension = null)
    {
        string resolvedDir;

        if (!string.IsNullOrWhiteSpace(directory))
        {
            string requestedDir = directory.Trim();
            // Relative input resolves against the process working directory, so a relative
            // directory only matches when it lands on the same full path as a configured entry.
            string requestedDirFull = Path.GetFullPath(requestedDir);
            bool dirConfigured = false;

            foreach (var configuredDir in configuredDirs)
            {
                // Case-insensitive comparison of full paths; a trailing separator on one side but
                // not the other makes them differ.
                if (string.Equals(Path.GetFullPath(configuredDir), requestedDirFull, StringComparison.OrdinalIgnoreCase))
                {
                    dirConfigured = true;
                    break;
                }
            }

            if (!dirConfigured)
            {
                var dirList = configuredDirs.Count > 0
                    ? string.Join(", ", configuredDirs)
                    : "(none configured)";
                return (null, $"directory must match one of the configured external rule directories: {dirList}");
            }

            // The trimmed caller text is kept rather than the full path; containment is checked
            // again below against this same value.
            resolvedDir = requestedDir;
        }
        else
        {
            // No directory specified — use the single configured directory
            if (configuredDirs.Count == 0)
            {
                return (null, "No external rule directories configured in iLogic settings");
            }
            // With exactly one configured directory the caller may omit it; with several there is
            // no default, so the caller must choose.
            if (configuredDirs.Count == 1)
            {
                resolvedDir = configuredDirs[0];
            }
            else
            {
                var dirList = string.Join(", ", configuredDirs);
                return (null, $"Multiple external rule directories configured. Specify the directory parameter. Configured directories: {dirList}");
            }
        }

        var absoluteName = NormalizeExternalFileName(ruleName, defaultExtension, out string nameError);
        if (nameError != null)
        {
            return (null, nameError);
        }

        // Path.Combine would discard resolvedDir if the name were rooted;
        // NormalizeExternalFileName rejects rooted names first, and this containment check is a
        // second guard.
        var absolutePath = Path.Combine(resolvedDir, absoluteName);
        if (!IsPathWithinDirectory(absolutePath, resolvedDir))
        {
            return (null, "rule_name resolves to a path outside the configured external rule directory");
        }

        return (absolutePath, null);
    }

    /// <summary>
    /// Validates a simple file name (no separators, no dot segments) and ensures it has
    /// a valid external rule extension, appending <paramref name="defaultExtension"/> when missing.
    /// </summary>
    public static string NormalizeExternalFileName(string name, string defaultExtension, out string error)
    {
        error = null;
        if (string.IsNullOrWhiteSpace(name))
        {
            error = "rule_name is required";
            return null;
        }

        string normalized = name.Trim();
        if (Path.IsPathRooted(normalized))
        {
            error = "rule_name must be relative to a configured external rule directory (no drive letter or leading separator)";
            return null;
        }

        // Only whole ".." segments are rejected; names such as "a..b" or a "sub/rule" subfolder
        // path still pass, and the result may contain separators.
        foreach (var segment in normalized.Split(new[] { '/', '\\' }))
        {
            if (segment == ".." )
            {
                error = "rule_name must not contain '..' path segments";
                return null;
            }
        }

        // A name with no recognized rule extension gets one appended, so "Foo.txt" becomes
        // "Foo.txt.iLogicVb" when no default is given.
        if (!ILogicExecutor.IsValidExternalRuleExtension(Path.GetExtension(normalized)))
        {
            string ext = !string.IsNullOrEmpty(defaultExtension) ? defaultExtension : ".iLogicVb";
            normalized += ext;
        }

        return normalized;
    }

    /// <summary>
    /// Checks that the normalized path refers to a file inside the expected directory.
    /// </summary>
    private static bool IsPathWithinDirectory(string candidatePath, string directory)
    {
        try
        {
            string normalizedDir = Path.GetFullPath(directory);
            // The trailing separator stops a sibling folder from matching by prefix: "C:\Rules2\x"
            // must not count as inside "C:\Rules".
            string dirWithSep = normalizedDir.EndsWith(Path.DirectorySeparatorChar)
                ? normalizedDir
                : normalizedDir + Path.DirectorySeparatorChar;
            return Path.GetFullPath(candidatePath)
                .StartsWith(dirWithSep, StringComparison.OrdinalIgnoreCase);
        }
        catch
        {
            return false;
        }
    }

    // ---- Manually-added external rule resolution ----

    /// <summary>
    /// Searches manually-added external rule file paths stored in the iLogic settings file
    /// (paths not under the configured Rules Directory, i.e. manually picked by the user).
    /// </summary>
    /// <param name="invApp">The Inventor application to read iLogic settings from.</param>
    /// <param name="ruleName">The rule name or file name to search for.</param>
    /// <param name="directory">Optional directory to narrow the search.</param>
    /// <returns>
    /// A tuple where <c>ManualPath</c> is the matched absolute path (or null),
    /// and <c>AmbiguousError</c> is an error string when multiple distinct files match
    /// in different directories and no directory was specified.
    /// </returns>
    public static (string ManualPath, string AmbiguousError) FindManuallyAddedRule(
        global::Inventor.Application invApp,
        string ruleName,
        string directory)
    {
        var log = Inventor.McpFramework.LoggerService.Get("iLogicTools");
        var manualFiles = ILogicExecutor.GetManuallyAddedExternalRuleFiles(invApp);

        // Returns (null, null) both when nothing is stored and when nothing matches; only the
        // ambiguous case yields an error.
        if (manualFiles.Count == 0)
        {
            return (null, null);
        }

        // If ruleName is a rooted path (single-file mode), derive directory + file name
        var searchDir = directory;
        var searchName = ruleName;
        // A rooted rule name is split only when no directory was given; an explicit directory
        // wins, and a rooted name is then combined with it, where Path.Combine keeps only the
        // rooted name.
        if (string.IsNullOrWhiteSpace(searchDir) && !string.IsNullOrWhiteSpace(ruleName) && Path.IsPathRooted(ruleName))
        {
            searchDir = Path.GetDirectoryName(ruleName);
            searchName = Path.GetFileName(ruleName);
        }

        if (!string.IsNullOrWhiteSpace(searchDir))
        {
            // Build candidate names: the name as given, plus with each valid extension appended if no extension
            bool nameHasValidExtension = ILogicExecutor.IsValidExternalRuleExtension(Path.GetExtension(searchName));
            var candidates = new List<string>();
            candidates.Add(Path.Combine(searchDir.Trim(), searchName));
            // Example: "Foo" in "C:\R" tries "C:\R\Foo" first, then "C:\R\Foo" plus each valid
            // extension, in that order, returning the first stored path that matches.
            if (!nameHasValidExtension)
            {
                foreach (var ext in ILogicExecutor.ValidExternalRuleExtensions)
                {
                    candidates.Add(Path.Combine(searchDir.Trim(), searchName + ext));
                }
            }

            // Try each candidate against manually-added paths
            foreach (var candidate in candidates)
            {
                string candidateFull;
                try { candidateFull = Path.GetFullPath(candidate); }
                catch (Exception ex) { log.LogWarning(ex, "Could not normalize candidate path: {Candidate}", candidate); continue; }

                foreach (var manualFile in manualFiles)
                {
                    try
                    {
                        if (string.Equals(Path.GetFullPath(manualFile), candidateFull, StringComparison.OrdinalIgnoreCase))
                        {
                            // The stored path is returned as stored, not in its normalized form.
                            return (manualFile, null);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Could not normalize manually-added rule path: {File}", manualFile);
                    }
                }
            }

            return (null, null);
        }

        // No directory specified — search across all manually-added paths for a file name match
        bool hasValidExtension = ILogicExecutor.IsValidExternalRuleExtension(Path.GetExtension(searchName));

        var matches = new List<string>();
        foreach (var manualFile in manualFiles)
        {
            var fileName = Path.GetFileName(manualFile);
            bool exactMatch = string.Equals(fileName, searchName, StringComparison.OrdinalIgnoreCase);

            // A bare name also matches a stored file whose stem equals it and whose extension is a
            // valid rule extension, so "Foo" can match "Foo.iLogicVb" and "Foo.vb" together.
            if (!exactMatch && !hasValidExtension)
            {
                var nameWithoutExt = Path.GetFileNameWithoutExtension(fileName);
                exactMatch = string.Equals(nameWithoutExt, searchName, StringComparison.OrdinalIgnoreCase)
                    && ILogicExecutor.IsValidExternalRuleExtension(Path.GetExtension(fileName));
            }

            if (exactMatch)
            {
                matches.Add(manualFile);
            }
        }

        if (matches.Count == 0)
        {
            return (null, null);
        }

        if (matches.Count == 1)
        {
            return (matches[0], null);
        }

        // Multiple distinct files with the same name in different directories — ambiguous
        var dirList = string.Join(", ", matches.ConvertAll(Path.GetDirectoryName));
        return (null, $"Multiple manually-added rules match '{searchName}'. Specify the directory parameter to disambiguate. Matching directories: {dirList}");
    }

    /// <summary>
    /// Parses a JSON object string into an Inventor NameValueMap.
    /// Supports string, number (long/double), boolean, and null values (null maps to empty string).
    /// Returns null with an error message if the string is not a valid JSON object.
    /// </summary>
    public static NameValueMap ParseArgumentsJson(global::Inventor.Application invApp, string arguments, out string error)
    {
        error = null;
        // The map is created before parsing, so an Inventor transient object is made even for
        // input that is rejected.
        NameValueMap map = invApp.TransientObjects.CreateNameValueMap();
        try
        {
            // A null or malformed string throws here and is reported through the catch block as an
            // error, not thrown to the caller.
            using var doc = JsonDocument.Parse(arguments);
            if (doc.RootElement.ValueKind != JsonValueKind.Object)
            {
                error = "arguments must be a JSON object at the root";
                return null;
            }

            foreach (var property in doc.RootElement.EnumerateObject())
            {
                var element = property.Value;
                switch (element.ValueKind)
                {
                    case JsonValueKind.String:
                        map.Value[property.Name] = element.GetString();
                        break;
                    case JsonValueKind.Number:
                        // Integral numbers that fit in 64 bits are stored as long; fractions,
                        // exponents or out-of-range values such as 1e3 or 2.5 fall back to double.
                        if (element.TryGetInt64(out long l))
                        {
                            map.Value[property.Name] = l;
                        }
                        else
                        {
                            map.Value[property.Name] = element.GetDouble();
                        }
                        break;
                    case JsonValueKind.True:
                        map.Value[property.Name] = true;
                        break;
                    case JsonValueKind.False:
                        map.Value[property.Name] = false;
                        break;
                    case JsonValueKind.Null:
                        map.Value[property.Name] = string.Empty;
                        break;
                    // Arrays and nested objects are rejected; one bad key fails the whole call,
                    // with no partial map returned.
                    default:
                        error = $"Unsupported JSON value kind for key '{property.Name}'";
                        return null;
                }
            }

            return map;
        }
        catch (Exception ex)
        {
            error = $"Invalid arguments JSON: {ex.Message}";
            return null;
        }
    }

}
