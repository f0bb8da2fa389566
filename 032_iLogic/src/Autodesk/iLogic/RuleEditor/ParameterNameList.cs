using ActiproSoftware.Text.Languages.VB.Implementation;
using ActiproSoftware.Text.Parsing.Implementation;
using iLogic;
using System;
using System.Collections.Generic;
using System.Text;

namespace Autodesk.iLogic.RuleEditor;

/// <summary>
/// This class has code from two mostly unrelated features. Only part of this class is needed for the rule editor.
/// </summary>
internal static class ParameterNameList
{
    // This list is used to check if a name is an inventor parameter name.
    // This member should only be set or cleared as a part of initializing or unitializing this rule editor (static) class.
    private static HashSet<string> _paramNames = new HashSet<string>();

    // This set is used for case-insensitive searches.
    // This member should only be set or cleared as a part of initializing or unitializing this rule editor (static) class.
    private static HashSet<string> _paramNames_IgnoreCase = new HashSet<string>();

    // This list is used to support code coloring.
    // This member should only be set or cleared as a part of initializing or unitializing this rule editor (static) class.
    private static List<string> _paramNamesWithColon = new List<string>();

    // This set is used for case-insensitive searches.
    private static HashSet<string> _pathsForParameterParsing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Hooks the parser, tagger and lexer into this class's static state; those callbacks read the
    /// sets below, so call this before any rule text is colored or parsed.
    /// </summary>
    internal static void Initialize()
    {
        ThreadedParseRequestDispatcher.RequiresInventorParameterParsing = RequiresInventorParameterParsing;
        VBTokenTagger.IsInventorParameterName = IsInventorParameterName;
        VBLexer.IsPartialParameterNameWithColon = IsPartialParameterNameWithColon;
    }

    internal static bool IsInventorParameterName(string name)
    {
        // A bracketed name such as "[Length]" has its brackets removed before lookup, so
        // "[Length]" and "Length" match alike. A lone "[]" is checked as written.
        if (name.StartsWith("[") && name.Length > 2)
        {
            name = name.Substring(1, name.Length - 2);
        }

        return _paramNames.Contains(name);
    }

    internal static bool IsInventorParameterName_IgnoreCase(string name)
    {
        if (name.StartsWith("[") && name.Length > 2)
        {
            name = name.Substring(1, name.Length - 2);
        }

        return _paramNames_IgnoreCase.Contains(name);
    }

    /// <summary>
    /// True if the text is a prefix of any parameter name that contains a colon. This lets the
    /// lexer keep reading a token that has not yet reached or passed the colon.
    /// </summary>
    private static bool IsPartialParameterNameWithColon(string name)
    {
        // linear search since this list should be small
        foreach (string s in _paramNamesWithColon)
        {
            // StartsWith here is culture-sensitive and case-sensitive; an empty name matches any
            // entry.
            if (s.StartsWith(name))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Replaces all parameter state in one call. A null container leaves every set empty and the
    /// module text null.
    /// </summary>
    internal static void SetRuleParameters(RuleParamContainer paramContainer)
    {
        _paramNames.Clear();
        _paramNames_IgnoreCase.Clear();
        _paramNamesWithColon.Clear();
        _parametersModuleText = null;

        if (paramContainer == null)
        {
            return;
        }

        // Get all the names
        foreach (string name in paramContainer.GetParamNames("All", "All"))
        {
            // Names holding U+001E or U+001F are left out of all lookups and of the generated
            // module.
            if (!NameContainsBadControlCharacter(name))
            {
                _paramNames.Add(name);

                if (NameContainsColon(name))
                {
                    _paramNamesWithColon.Add(name);
                }
            }
        }

        // Rebuilt from the exact-case set so that both sets hold the same names; for example
        // "Length" and "length" are two entries here but one in this set.
        _paramNames_IgnoreCase = new HashSet<string>(_paramNames, StringComparer.OrdinalIgnoreCase);

        // Built last, after the name sets are filled; the field stays null if this throws.
        _parametersModuleText = GetParametersModuleText(paramContainer);
    }

    internal static string ParametersModuleText => _parametersModuleText;
    private static string _parametersModuleText = null;

    /// <summary>
    /// Produces a VB module that declares the parameters. Names with a colon or a dot are left out
    /// of it, even though they are still colored.
    /// </summary>
    private static string GetParametersModuleText(RuleParamContainer paramContainer)
    {
        var sb = new StringBuilder();

        sb.AppendLine("Imports Autodesk.iLogic.Interfaces");
        sb.AppendLine("Public Module ThisRuleParameters");
        paramContainer.AddParameterDeclarations(sb, true, name =>
            !NameContainsBadControlCharacter(name) && !NameContainsColon(name) && name.IndexOf('.') < 0);

        sb.AppendLine("End Module");

        return sb.ToString();
    }

    internal static void AddPathForParameterParsing(string path)
    {
        _pathsForParameterParsing.Add(path);
    }

    internal static void ClearPathsForParameterParsing()
    {
        _pathsForParameterParsing.Clear();
    }

    private static bool NameContainsBadControlCharacter(string name)
    {
        return name.IndexOf('\u001E') >= 0 || name.IndexOf('\u001F') >= 0;
    }

    private static bool NameContainsColon(string name)
    {
        // A colon at index 0 does not count; only a colon after the first character marks the
        // name.
        return name.IndexOf(':') > 0;
    }

    private static bool RequiresInventorParameterParsing(string pathName)
    {
        return _pathsForParameterParsing.Contains(pathName);
    }
}
