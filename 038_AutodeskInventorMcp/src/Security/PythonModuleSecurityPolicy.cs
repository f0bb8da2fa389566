/*
 * Reads the embedded JSON rule file once, on first use of either property, and turns it into a
 * case-insensitive set of forbidden module names and a list of labeled, compiled regexes.
 * LoadRawPolicy deserializes the resource into the DataContract classes. LoadPolicy then drops
 * incomplete entries and builds the lookup forms held in PolicyData. PythonScriptChecker reads
 * both properties while scanning a script.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text.RegularExpressions;

namespace Autodesk.Inventor.Mcp.Security;

/// <summary>
/// Loads the Python security-scan policy from the embedded
/// Resources/PythonSecurityRules.json and exposes it in a form that
/// PythonScriptChecker can match against.
/// </summary>
internal static class PythonModuleSecurityPolicy
{
    /// <summary>
    /// Both properties share this one Lazy, so the file is parsed once. With this constructor a
    /// factory exception is cached and rethrown on every later access.
    /// </summary>
    private static readonly Lazy<PolicyData> s_policy = new(LoadPolicy);

    /// <summary>
    /// Module names (case-insensitive) that a script may not import.
    /// </summary>
    internal static IReadOnlyCollection<string> ForbiddenModules => s_policy.Value.ModuleNames;

    /// <summary>
    /// Named regex patterns a script may not match. Each pair is a
    /// human-readable label and the pattern that matches the risky usage.
    /// </summary>
    internal static IReadOnlyList<(string Label, Regex Pattern)> ForbiddenBuiltinPatterns =>
        s_policy.Value.Patterns;

    private static PolicyData LoadPolicy()
    {
        var raw = LoadRawPolicy();

        // OrdinalIgnoreCase makes "OS" and "os" the same entry, so duplicate names collapse into
        // one.
        var moduleNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        if (raw.ForbiddenModules != null)
        {
            foreach (var entry in raw.ForbiddenModules)
            {
                // An entry with a blank or missing name is skipped rather than failing the load.
                if (!string.IsNullOrWhiteSpace(entry?.Name))
                    moduleNames.Add(entry.Name);
            }
        }

        var patterns = new List<(string Label, Regex Pattern)>();
        if (raw.ForbiddenPatterns != null)
        {
            foreach (var entry in raw.ForbiddenPatterns)
            {
                // A pattern entry needs both a label and a pattern; one missing either is dropped.
                if (string.IsNullOrWhiteSpace(entry?.Label) || string.IsNullOrWhiteSpace(entry.Pattern))
                    continue;
                // The Regex constructor throws ArgumentException for an invalid pattern, and that
                // fails the whole load.
                patterns.Add((entry.Label!, new Regex(entry.Pattern,
                    RegexOptions.IgnoreCase | RegexOptions.Compiled)));
            }
        }

        return new PolicyData(moduleNames, patterns);
    }

    private static RawPolicy LoadRawPolicy()
    {
        using var stream = Assembly.GetExecutingAssembly()
            .GetManifestResourceStream(
                "Autodesk.Inventor.Mcp.Resources.PythonSecurityRules.json");
        // A missing resource throws InvalidOperationException, which PythonScriptChecker.Check
        // reports together with this message.
        if (stream == null)
            throw new InvalidOperationException(
                "Embedded resource not found: Autodesk.Inventor.Mcp.Resources.PythonSecurityRules.json");

        // DataContractJsonSerializer matches JSON keys to the DataMember property names, so the
        // file's keys must be spelled ForbiddenModules, Name, Label, Pattern and so on.
        var serializer = new DataContractJsonSerializer(typeof(RawPolicy));
        if (serializer.ReadObject(stream) is not RawPolicy raw)
            throw new InvalidOperationException(
                "Failed to deserialize embedded resource: Autodesk.Inventor.Mcp.Resources.PythonSecurityRules.json");

        return raw;
    }

    private sealed class PolicyData
    {
        internal readonly IReadOnlyCollection<string> ModuleNames;
        internal readonly IReadOnlyList<(string Label, Regex Pattern)> Patterns;

        internal PolicyData(IReadOnlyCollection<string> moduleNames,
            IReadOnlyList<(string Label, Regex Pattern)> patterns)
        {
            ModuleNames = moduleNames;
            Patterns = patterns;
        }
    }

    [DataContract]
    private sealed class RawPolicy
    {
        [DataMember] internal List<ModuleEntry>? ForbiddenModules { get; set; }
        [DataMember] internal List<PatternEntry>? ForbiddenPatterns { get; set; }
    }

    [DataContract]
    private sealed class ModuleEntry
    {
        [DataMember] internal string? Name { get; set; }
        [DataMember(EmitDefaultValue = false)] internal string? Reason { get; set; }
    }

    [DataContract]
    private sealed class PatternEntry
    {
        [DataMember] internal string? Label { get; set; }
        [DataMember] internal string? Pattern { get; set; }
        [DataMember(EmitDefaultValue = false)] internal string? Reason { get; set; }
    }
}
