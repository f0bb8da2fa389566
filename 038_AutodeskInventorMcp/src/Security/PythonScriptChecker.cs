/*
 * Statically scans Python script text for forbidden content and reports what it finds. Check first
 * strips comments while keeping string literals, then runs four independent checks over the same
 * text: import statements against the module policy, regex patterns for risky builtins, dotted
 * access to forbidden Inventor members, and getattr/setattr calls that name unsafe members. Each
 * check adds a label to one shared case-insensitive set, which PythonScriptCheckResult turns into
 * the IsSafe flag and a message. Any exception during the scan becomes a SecurityCheckError item,
 * so the result is then not IsSafe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Autodesk.Inventor.Mcp.Security;

/// <summary>
/// Result of a static security scan over Python/iLogic script source:
/// forbidden module imports, risky builtin patterns, forbidden Inventor
/// members and unsafe getattr/setattr member names.
/// </summary>
public sealed class PythonScriptCheckResult
{
    /// <summary>
    /// With items ["import os", "Inventor.VBE"], Message reads "Script blocked by security scan.
    /// Forbidden item(s): import os, Inventor.VBE". A null list is treated as empty.
    /// </summary>
    public PythonScriptCheckResult(IReadOnlyList<string> forbiddenItems)
    {
        ForbiddenItems = forbiddenItems ?? Array.Empty<string>();
        if (ForbiddenItems.Count == 0)
        {
            Message = null;
            return;
        }

        var sb = new StringBuilder();
        sb.Append("Script blocked by security scan. Forbidden item(s): ");
        sb.Append(string.Join(", ", ForbiddenItems));
        Message = sb.ToString();
    }

    /// <summary>
    /// Prefix of the single item reported when scanning throws.
    /// </summary>
    public const string SecurityCheckError = "SecurityCheckError";

    /// <summary>
    /// Forbidden imports/builtins/Inventor members found in the script, e.g.
    /// "import os" or "getattr/setattr Inventor.Application.VBE".
    /// </summary>
    public IReadOnlyList<string> ForbiddenItems { get; }

    /// <summary>True if no forbidden items were found.</summary>
    public bool IsSafe => ForbiddenItems.Count == 0;

    /// <summary>Human-readable summary; null when IsSafe.</summary>
    public string? Message { get; }
}

public static class PythonScriptChecker
{
    /// <summary>
    /// Captures the second argument of getattr/setattr when it is a quoted identifier; the first
    /// argument is matched up to the first comma. For example, getattr(app, 'VBE') captures "VBE".
    /// </summary>
    private static readonly Regex DynamicMemberRegex = new Regex(
        @"(?:get|set)attr\s*\(\s*[^,]+,\s*[""'](\w+)[""']",
        RegexOptions.IgnoreCase | RegexOptions.Compiled);

    /// <summary>
    /// One shared lookup instance, only read after it is constructed.
    /// </summary>
    private static readonly PythonUnsafeDynamicMembers UnsafeDynamicMembers =
        new PythonUnsafeDynamicMembers();

    public static PythonScriptCheckResult Check(string? scriptSource)
    {
        try
        {
            // Null or empty text has nothing to scan and is reported with no forbidden items.
            if (string.IsNullOrEmpty(scriptSource))
                return new PythonScriptCheckResult(Array.Empty<string>());

            var normalizedSource = NormalizeSource(scriptSource);
            // Case-insensitive, so the same finding from two checks is listed once.
            var forbidden = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            CheckImports(normalizedSource, forbidden);
            CheckBuiltins(normalizedSource, forbidden);
            CheckInventorMembers(normalizedSource, forbidden);
            CheckDynamicMembers(normalizedSource, forbidden);

            return new PythonScriptCheckResult(new List<string>(forbidden));
        }
        catch (InvalidOperationException ex)
        {
            return new PythonScriptCheckResult(new[] { PythonScriptCheckResult.SecurityCheckError + ": " + ex.Message });
        }
        catch (Exception)
        {
            return new PythonScriptCheckResult(new[] { PythonScriptCheckResult.SecurityCheckError });
        }
    }

    /// <summary>
    /// Removes '#' comments before scanning, copying string literals as they
    /// are so a '#' inside a string is not taken for a comment.
    /// </summary>
    private static string NormalizeSource(string source)
    {
        var sb = new StringBuilder(source.Length);
        var i = 0;
        while (i < source.Length)
        {
            // Literals are tried before the '#' test at every position. Triple quotes go first so
            // that ''' is not read as an empty '' followed by a new quote.
            if (TryConsumeTripleQuotedString(source, ref i, sb)) continue;
            if (TryConsumeQuotedString(source, ref i, '\'', sb)) continue;
            if (TryConsumeQuotedString(source, ref i, '"', sb)) continue;

            // Skipping stops at the newline without consuming it, so the newline is still copied
            // and line boundaries survive for SplitLogicalStatements. For example, "import os #
            // x\nprint(1)" becomes "import os \nprint(1)".
            if (source[i] == '#')
            {
                while (i < source.Length && source[i] != '\n')
                    i++;
                continue;
            }

            sb.Append(source[i]);
            i++;
        }

        return sb.ToString();
    }

    /// <summary>
    /// Copies a '''...''' or """...""" literal verbatim and moves i past it. It returns false
    /// without moving when fewer than three characters remain or they are not three equal quotes.
    /// An unclosed literal runs to the end of the text and still returns true.
    /// </summary>
    private static bool TryConsumeTripleQuotedString(string source, ref int i, StringBuilder sb)
    {
        if (i + 2 >= source.Length)
            return false;
        var quote = source[i];
        if ((quote != '\'' && quote != '"') || source[i + 1] != quote || source[i + 2] != quote)
            return false;

        sb.Append(quote);
        sb.Append(quote);
        sb.Append(quote);
        i += 3;
        while (i < source.Length)
        {
            if (i + 2 < source.Length && source[i] == quote && source[i + 1] == quote && source[i + 2] == quote)
            {
                sb.Append(quote);
                sb.Append(quote);
                sb.Append(quote);
                i += 3;
                return true;
            }

            sb.Append(source[i]);
            i++;
        }

        return true;
    }

    /// <summary>
    /// Copies a '...' or "..." literal, keeping each backslash escape as a pair so that \' does not
    /// end it. An unclosed literal runs to the end of the text. Returns false without moving if i
    /// is not on the quote character.
    /// </summary>
    private static bool TryConsumeQuotedString(string source, ref int i, char quote, StringBuilder sb)
    {
        if (source[i] != quote)
            return false;

        sb.Append(source[i]);
        i++;
        while (i < source.Length)
        {
            var c = source[i];
            if (c == '\\' && i + 1 < source.Length)
            {
                sb.Append(c);
                sb.Append(source[i + 1]);
                i += 2;
                continue;
            }

            sb.Append(c);
            i++;
            if (c == quote)
                return true;
        }

        return true;
    }

    private static void CheckImports(string normalized, HashSet<string> forbidden)
    {
        // Each logical statement is checked on its own, so "import os" is still found after a
        // semicolon or after "if x:".
        foreach (var statement in SplitLogicalStatements(normalized))
        {
            var trimmed = statement.TrimStart();
            if (StartsWithKeyword(trimmed, "import"))
            {
                // "import os.path, sys as s" splits at commas into " os.path" and " sys as s". The
                // alias is cut off, and each head, "os" and "sys", is looked up.
                var modulesClause = trimmed.Substring("import".Length);
                foreach (var part in modulesClause.Split(','))
                    CheckModulePath(StripAsAlias(part), forbidden);
                continue;
            }

            if (StartsWithKeyword(trimmed, "from"))
            {
                var rest = trimmed.Substring("from".Length);
                // For "from os.path import join", the text between from and import, " os.path ",
                // is the module checked; the imported names are not looked up.
                var importIdx = IndexOfKeyword(rest, "import");
                var moduleExpr = importIdx >= 0 ? rest.Substring(0, importIdx) : rest;
                CheckModulePath(moduleExpr, forbidden);
            }
        }
    }

    private static void CheckModulePath(string moduleExpr, HashSet<string> forbidden)
    {
        var path = moduleExpr.Trim();
        if (path.Length == 0)
            return;
        // Only the first dotted segment is compared, so "os.path" is reported as "import os".
        var head = path.Split('.')[0];
        if (PythonModuleSecurityPolicy.ForbiddenModules.Contains(head))
            forbidden.Add("import " + head);
    }

    private static string StripAsAlias(string moduleClause)
    {
        var idx = IndexOfKeyword(moduleClause, "as");
        return idx < 0 ? moduleClause : moduleClause.Substring(0, idx);
    }

    private static bool StartsWithKeyword(string text, string keyword)
    {
        if (!text.StartsWith(keyword, StringComparison.Ordinal))
            return false;
        // Requires whitespace or the end of the text after the keyword, so "importlib" and "from_x
        // = 1" do not count. The match is ordinal and case-sensitive, like Python keywords.
        return keyword.Length == text.Length || char.IsWhiteSpace(text[keyword.Length]);
    }

    /// <summary>
    /// Finds the keyword as a whole word. In "base as b", the "as" inside "base" is skipped because
    /// 'b' precedes it, and index 5 is returned; -1 means no match.
    /// </summary>
    private static int IndexOfKeyword(string text, string keyword)
    {
        var start = 0;
        while (true)
        {
            var idx = text.IndexOf(keyword, start, StringComparison.Ordinal);
            if (idx < 0)
                return -1;
            var boundaryBefore = idx == 0 || !IsIdentChar(text[idx - 1]);
            var afterIdx = idx + keyword.Length;
            var boundaryAfter = afterIdx >= text.Length || !IsIdentChar(text[afterIdx]);
            if (boundaryBefore && boundaryAfter)
                return idx;
            start = idx + 1;
        }
    }

    private static bool IsIdentChar(char c) => char.IsLetterOrDigit(c) || c == '_';

    /// <summary>
    /// Splits normalized source into logical lines, honoring ( [ { depth so an
    /// arg list spanning multiple lines stays together, backslash line
    /// continuations, and ; or a top-level : (compound statement header) as a
    /// statement separator.
    /// </summary>
    private static System.Collections.Generic.IEnumerable<string> SplitLogicalStatements(string normalized)
    {
        var current = new StringBuilder();
        var depth = 0;
        var i = 0;
        while (i < normalized.Length)
        {
            // Literals are copied whole, so brackets, colons or newlines inside them neither
            // change depth nor split the statement.
            if (TryConsumeTripleQuotedString(normalized, ref i, current)) continue;
            if (TryConsumeQuotedString(normalized, ref i, '\'', current)) continue;
            if (TryConsumeQuotedString(normalized, ref i, '"', current)) continue;

            var c = normalized[i];
            // A backslash followed by a newline joins the two lines with a space, so "import \"
            // plus a newline and "os" becomes one statement.
            if (c == '\\' && i + 1 < normalized.Length && normalized[i + 1] == '\n')
            {
                i += 2;
                current.Append(' ');
                continue;
            }
            if (c == '(' || c == '[' || c == '{')
                depth++;
            else if (c == ')' || c == ']' || c == '}')
                depth = Math.Max(0, depth - 1);

            // A top-level colon ends a statement header, so "if x: import os" yields "if x" and "
            // import os". Colons inside brackets, as in a dict literal, do not split.
            if (depth == 0 && (c == '\n' || c == ';' || c == ':'))
            {
                // Blank lines and ";;" produce empty pieces, which are not yielded.
                if (current.Length > 0)
                {
                    yield return current.ToString();
                    current.Clear();
                }
                i++;
                continue;
            }

            current.Append(c);
            i++;
        }

        if (current.Length > 0)
            yield return current.ToString();
    }

    private static void CheckBuiltins(string source, HashSet<string> forbidden)
    {
        // Patterns run over the whole normalized text, string literals included, and each matching
        // pattern adds its label once.
        foreach (var (label, regex) in PythonModuleSecurityPolicy.ForbiddenBuiltinPatterns)
        {
            if (regex.IsMatch(source))
                forbidden.Add(label);
        }
    }

    private static void CheckInventorMembers(string source, HashSet<string> forbidden)
    {
        // A finding is reported as "Inventor." plus the member, whatever object the member was
        // reached through.
        foreach (var member in PythonScriptPolicy.ForbiddenInventorMembers)
        {
            if (ContainsInventorMemberAccess(source, member))
                forbidden.Add("Inventor." + member);
        }
    }

    /// <summary>
    /// Looks for a dot directly before the member name, ignoring case. Member "VBE" matches
    /// "app.VBE.Version" and "x.vbe()" but not "app.VBEditor", because \b needs a word boundary
    /// after the name. The plain ".name(" search is a cheaper first test for calls.
    /// </summary>
    private static bool ContainsInventorMemberAccess(string source, string member)
    {
        if (source.IndexOf("." + member + "(", StringComparison.OrdinalIgnoreCase) >= 0)
            return true;

        var pattern = "\\." + Regex.Escape(member) + "\\b";
        return Regex.IsMatch(source, pattern, RegexOptions.IgnoreCase);
    }

    private static void CheckDynamicMembers(string source, HashSet<string> forbidden)
    {
        foreach (Match match in DynamicMemberRegex.Matches(source))
        {
            var member = match.Groups[1].Value;
            // setattr(o, "popen", f) captures "popen", which is listed under "os", so
            // "getattr/setattr os.popen" is reported.
            if (UnsafeDynamicMembers.TryGetForbiddenMember(member, out var displayName))
                forbidden.Add("getattr/setattr " + displayName);
        }
    }
}
