/*
 * Serves Inventor scripting documentation through one read-only tool. The Python and iLogic guides
 * are embedded markdown resources, each read lazily once per process. INVENTORAPI queries parse a
 * JSON doc-index from the Python bindings directory once under a lock and answer from the cached
 * root element. A query is split into an interface name and an optional member, matched
 * case-insensitively against the index's interfaces and then its enums, and rendered as hand-built
 * compact JSON. A miss returns an error object with ranked suggestions, so a null result from the
 * lookup path means only that the index could not be loaded or read.
 */
using ModelContextProtocol.Server;
using System.ComponentModel;
using Microsoft.Extensions.Logging;
using Autodesk.Inventor;
using Autodesk.Inventor.McpFramework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using Autodesk.Inventor.McpFramework.Utilities;

namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>
/// Marks the class whose [McpServerTool] methods are exposed as tools; every member here is static,
/// so no instance state is shared.
/// </summary>
[McpServerToolType]
internal sealed class ScriptDocumentation
{
    private const string iLogicGuidanceResourceFileName = "iLogicCodeGuidance.md";
    /// <summary>
    /// The Lazy wrapper runs the loader on first access to Value only. With the default
    /// thread-safety mode, an exception from a missing resource is cached and rethrown on every
    /// later call.
    /// </summary>
    private static readonly Lazy<string> s_iLogicGuidance = new(() => LoadEmbeddedGuidanceMarkdown(iLogicGuidanceResourceFileName));

    private const string PythonGuidanceResourceFileName = "PythonCodeGuidance.md";
    private static readonly Lazy<string> s_PythonGuidance = new(() => LoadEmbeddedGuidanceMarkdown(PythonGuidanceResourceFileName));
    /// <summary>
    /// Guards both the check and the assignment of s_docIndex, so concurrent first lookups parse
    /// the file at most once while it succeeds.
    /// </summary>
    static readonly object s_docIndexLock = new();

    /// <summary>
    /// Null means either not loaded yet or the last attempt failed; failures are never stored, so
    /// each later lookup tries again.
    /// </summary>
    static JsonElement? s_docIndex;


    /// <summary>
    /// For PYTHON and ILOGIC the query argument is never read. For INVENTORAPI an unmatched name
    /// still comes back with Success = true, carrying an error/did_you_mean object in Data; only an
    /// empty query or an unreadable index gives Success = false.
    /// </summary>
    [McpServerTool(Name = "get_script_documentation", ReadOnly = true), Description(
        "Inventor scripting and API documentation. `docType` selects what you get back.\r\n" +
        "For docType=PYTHON or ILOGIC, CALL ONCE PER SESSION. The guidance is static and does not depend on the document, parameters, or any other state — its content is identical on every call. " +
        "After the first call, REMEMBER the guidance for the rest of the session and do NOT call this tool again. Re-calling wastes tokens and adds latency without producing any new information.\r\n\r\n"
        + "• docType=PYTHON -> the Python author guide (how connect()/events work). Read it BEFORE execute_python_script if you don't know the API surface. `query` is ignored.\r\n"
        + "• docType=ILOGIC -> iLogic code-writing guidelines, coding patterns, and best practices for generating VB.NET iLogic rule code. `query` is ignored.\r\n"
        + "• docType=INVENTORAPI -> look up a typed API symbol from the generated doc-index. `query` is REQUIRED:\r\n"
        + "    - query=\"Document\" -> the interface's description, its submodule import, base, and member names.\r\n"
        + "    - query=\"Documents.Add\" -> the member's kind, signature, returns, params (each param flags in/out/optional and, for enum params, inlines the enum's value table), an `invokable` flag with a reason, and the import line.\r\n"
        + "    - query=\"DocumentTypeEnum\" -> the enum's member name -> integer-value table.\r\n"
        + "  On a miss you get a \"did you mean\" list spanning interfaces and enums.\r\n"
        + "  The doc-index is generated from the Python bindings, so signatures and import lines are Python-flavored even when you are writing iLogic. Interface, member and enum names are the same either way.")]
    public static Result<string> GetScriptDocumentation(
        [Description("Which documentation to return. PYTHON = Python author guide. ILOGIC = iLogic author guide. INVENTORAPI = typed Inventor API symbol lookup, which requires `query`. Use the enum name exactly as shown.")]
        EScriptDocType docType,
        [Description("API symbol to look up: an interface name (e.g. \"Document\"), \"Interface.Member\" (e.g. \"ComponentDefinition.Occurrences\"), or an enum name (e.g. \"DocumentTypeEnum\"). Required when docType = INVENTORAPI; ignored for the guide types.")]
        string query = "")
    {
        switch (docType)
        {
            case EScriptDocType.PYTHON:
                return new Result<string>
                {
                    Success = true,
                    Message = "Inventor Python guide.",
                    Data = s_PythonGuidance.Value,
                };
            
            case EScriptDocType.ILOGIC:
                return new Result<string>
                {
                    Success = true,
                    Message = "Inventor iLogic guide.",
                    Data = s_iLogicGuidance.Value,
                };

            case EScriptDocType.INVENTORAPI:
                // Whitespace-only input counts as empty here, which also keeps LookupDoc from ever
                // receiving an empty query string.
                if (string.IsNullOrWhiteSpace(query))
                {
                    return FailDoc(
                        "`query` is required when docType = INVENTORAPI. Pass an interface name, \"Interface.Member\", or an enum name.");
                }

                // Trimming means "  Document " and "Document" hit the same key, and the echoed
                // name in messages is the trimmed form.
                var trimmed = query.Trim();
                var json = LookupDoc(trimmed);
                // Null comes only from LoadDocIndex failing or an exception inside LookupDoc, so
                // this message covers both a missing file and a structurally unexpected index.
                if (json is null)
                {
                    return FailDoc($"Doc-index unavailable or malformed; cannot look up \"{trimmed}\". Expected it at <PythonBindings>\\adsk\\inventor\\_docindex.json.");
                }

                return new Result<string>
                {
                    Success = true,
                    Message = $"Doc lookup: {trimmed}",
                    Data = json,
                };

            // Reached only for values outside the three named cases, for example an integer cast
            // to EScriptDocType.
            default:
                return FailDoc(
                    $"Unsupported docType: {docType}.");
        }
    }

    /// <summary>
    /// Data stays null on every failure, so callers must check Success before reading it.
    /// </summary>
    static Result<string> FailDoc(string msg) => new Result<string>
    {
        Success = false,
        Message = msg,
        Data = null,
    };

    /// <summary>
    /// Reads markdown embedded in the assembly as a manifest resource whose name
    /// ends with the given file name.
    /// </summary>
    static string LoadEmbeddedGuidanceMarkdown(string resourceFileName)
    {
        var asm = typeof(ScriptDocumentation).Assembly;
        var allNames = asm.GetManifestResourceNames();
        // The first name in manifest order wins. The ".name" suffix test matches
        // namespace-prefixed names such as "Root.Folder.PythonCodeGuidance.md", and the exact test
        // covers a resource embedded without a prefix; an ordinal comparison makes the casing
        // significant.
        var resolved = Array.Find(
            allNames,
            n =>
                n.EndsWith("." + resourceFileName, StringComparison.Ordinal)
                || string.Equals(n, resourceFileName, StringComparison.Ordinal));

        // The error lists every resource name so a mismatched file name or build action shows up
        // in the exception text.
        if (resolved is null)
        {
            throw new InvalidOperationException(
                $"Embedded resource '{resourceFileName}' not found in {asm.FullName}. " +
                $"Available manifest resources: [{string.Join(", ", allNames)}].");
        }

        using var stream = asm.GetManifestResourceStream(resolved);
        if (stream is null)
        {
            throw new InvalidOperationException(
                $"GetManifestResourceStream returned null for resolved name '{resolved}' " +
                $"in {asm.FullName}. The resource may be in a satellite assembly.");
        }

        // The StreamReader constructor used here detects byte-order marks, so a leading UTF-8 BOM
        // is not returned as text.
        using var reader = new StreamReader(stream, Encoding.UTF8);
        return reader.ReadToEnd();
    }

    // --- Doc index (INVENTORAPI) -----------------------------------------
    // The index is generated from the Python bindings, so its type strings are
    // Python-flavored. It is read from the bindings directory:
    // <PythonBindings>\adsk\inventor\_docindex.json.

    /// <summary>Reads and parses the doc-index once; null (and not cached) if absent or malformed.</summary>
    static JsonElement? LoadDocIndex()
    {
        lock (s_docIndexLock)
        {
            // The cached value is returned under the lock; the element is a clone with no ties to
            // a disposed document, so sharing it across callers needs no copy.
            if (s_docIndex is not null)
            {
                return s_docIndex;
            }

            // If the bindings directory can't be resolved, nothing is cached, so a later call can
            // succeed once the directory becomes available.
            var bindings = PythonTools.ResolvePythonBindingsDirectory();
            if (bindings is null)
            {
                return null;
            }

            var indexPath = Path.Combine(bindings, "adsk", "inventor", "_docindex.json");
            try
            {
                // A missing file, an IO error or invalid JSON all land in the catch below and
                // return null without caching.
                using var doc = JsonDocument.Parse(File.ReadAllText(indexPath));
                // Clone detaches the element from the JsonDocument that the using declaration
                // disposes at the end of this block; without it the cached element would point
                // into released memory.
                var el = doc.RootElement.Clone();
                s_docIndex = el;
                return s_docIndex;
            }
            catch
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Dispatches a doc-index query. `query`: "Interface" → interface record;
    /// "Interface.Member" → member record; "EnumName" → enum value table.
    /// Returns the rendered (compact, Python-flavored) JSON record, or null if the
    /// doc-index is unavailable. A miss yields a sealed {"error","did_you_mean"}
    /// object rather than null.
    /// </summary>
    static string LookupDoc(string query)
    {
        var idxOpt = LoadDocIndex();
        if (!idxOpt.HasValue)
        {
            return null;
        }

        try
        {
            var root = idxOpt.Value;
            // The interfaces object is mandatory: if it is absent GetProperty throws, the catch
            // returns null, and the caller reports the index as unavailable or malformed. The
            // enums object is optional and only used when it is an object.
            var interfaces = root.GetProperty("interfaces");
            var hasEnums = root.TryGetProperty("enums", out var enumsEl) && enumsEl.ValueKind == JsonValueKind.Object;

            // The split happens at the first dot only. "Documents.Add" gives interface "Documents"
            // and member "Add", "A.B.C" gives member "B.C", and "Document." gives an empty member
            // name.
            string ifaceName = query, memberName = null;
            var dot = query.IndexOf('.');
            if (dot >= 0)
            {
                ifaceName = query.Substring(0, dot);
                memberName = query.Substring(dot + 1);
            }

            // Reached for queries such as ".Add", where the part before the dot is empty.
            if (string.IsNullOrWhiteSpace(ifaceName))
            {
                return "{\"error\":" + JsonString("provide an interface or enum name, optionally 'Interface.Member'") + "}";
            }

            // A dotted query is looked up only among interfaces; enums are never searched for
            // members, though the suggestion list on a miss spans both.
            if (memberName is not null)
            {
                var ifaceKey = FindKey(interfaces, ifaceName);
                if (ifaceKey is null)
                {
                    return DidYouMeanAcross(interfaces, enumsEl, hasEnums, ifaceName);
                }

                var iface = interfaces.GetProperty(ifaceKey);
                var members = iface.GetProperty("members");
                // An empty member name from "Document." matches no key, so DidYouMean receives ""
                // and lists up to ten of that interface's members, because every name contains the
                // empty string.
                var memberKey = FindKey(members, memberName);
                if (memberKey is null)
                {
                    return DidYouMean(members, memberName);
                }

                // The enums element and flag are passed through so enum-typed parameters can have
                // their value tables inlined.
                return RenderMember(ifaceKey, memberKey, iface, members.GetProperty(memberKey), enumsEl, hasEnums);
            }

            // Interfaces are tried before enums, so a name that is a key in both blocks always
            // resolves to the interface record.
            var foundIface = FindKey(interfaces, ifaceName);
            if (foundIface is not null)
            {
                return RenderInterface(foundIface, interfaces.GetProperty(foundIface));
            }

            if (hasEnums)
            {
                var foundEnum = FindKey(enumsEl, ifaceName);
                if (foundEnum is not null)
                {
                    return RenderEnum(foundEnum, enumsEl.GetProperty(foundEnum));
                }
            }

            return DidYouMeanAcross(interfaces, enumsEl, hasEnums, ifaceName);
        }
        catch
        {
            // Any exception while walking records, such as an interface lacking "members", becomes
            // null, and the caller reports it the same way as a missing index.
            return null;
        }
    }

    /// <summary>Case-insensitive property-name lookup; returns the key's exact casing, or null.</summary>
    static string FindKey(JsonElement obj, string name)
    {
        // Keys are scanned in index order and the first case-insensitive match wins; for example,
        // "documents" returns the stored spelling "Documents", and that exact casing is then used
        // with GetProperty.
        foreach (var p in obj.EnumerateObject())
        {
            if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
            {
                return p.Name;
            }
        }

        return null;
    }

    /// <summary>A bool field rendered, or "false" if the key is missing or not a bool.</summary>
    static string BoolField(JsonElement obj, string name) =>
        obj.TryGetProperty(name, out var v) ? (v.ValueKind == JsonValueKind.True ? "true" : "false") : "false";

    /// <summary>Interface record: name/doc/partition/base/import + member-name list.</summary>
    static string RenderInterface(string name, JsonElement ifaceEl)
    {
        var sb = new StringBuilder();
        sb.Append("{\"interface\":").Append(JsonString(name));
        sb.Append(",\"doc\":").Append(JsonOrNull(ifaceEl, "doc"));
        sb.Append(",\"partition\":").Append(JsonOrNull(ifaceEl, "partition"));
        sb.Append(",\"base\":").Append(JsonOrNull(ifaceEl, "base"));

        // Only a string partition produces an import line; otherwise the import field is an empty
        // string, not null. For example, partition "core" and name "Document" give "from
        // adsk.inventor.core import Document".
        string partition = (ifaceEl.TryGetProperty("partition", out var pp) && pp.ValueKind == JsonValueKind.String) ? pp.GetString() : null;
        sb.Append(",\"import\":").Append(JsonString(partition is null ? "" : $"from adsk.inventor.{partition} import {name}"));

        sb.Append(",\"members\":[");
        var first = true;
        // Only member names are listed, in index order; full member records need an
        // "Interface.Member" query. A missing members object throws here and LookupDoc turns that
        // into null.
        foreach (var p in ifaceEl.GetProperty("members").EnumerateObject())
        {
            if (!first)
            {
                sb.Append(',');
            }

            sb.Append(JsonString(p.Name));
            first = false;
        }
        sb.Append("]}");
        return sb.ToString();
    }

    /// <summary>[{name,value}, …] for one enum record's members.</summary>
    static string RenderEnumMembers(JsonElement enumEl)
    {
        var sb = new StringBuilder("[");
        // A missing or non-array members value yields "[]" rather than failing.
        if (enumEl.TryGetProperty("members", out var members) && members.ValueKind == JsonValueKind.Array)
        {
            var first = true;
            foreach (var m in members.EnumerateArray())
            {
                if (!first)
                {
                    sb.Append(',');
                }

                first = false;
                sb.Append("{\"name\":").Append(JsonOrNull(m, "name"));
                // The raw number text is copied as-is, so 12345 stays 12345 and a fractional value
                // keeps its original formatting; any non-number value becomes null.
                sb.Append(",\"value\":").Append(
                    m.TryGetProperty("value", out var v) && v.ValueKind == JsonValueKind.Number ? v.GetRawText() : "null");
                sb.Append('}');
            }
        }
        sb.Append(']');
        return sb.ToString();
    }

    /// <summary>Enum record: name/doc + members list.</summary>
    static string RenderEnum(string name, JsonElement enumEl)
    {
        var sb = new StringBuilder();
        sb.Append("{\"enum\":").Append(JsonString(name));
        sb.Append(",\"doc\":").Append(JsonOrNull(enumEl, "doc"));
        sb.Append(",\"members\":").Append(RenderEnumMembers(enumEl));
        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>Member record; enum params inline their table from the enums block.</summary>
    static string RenderMember(string ifaceName, string memberName, JsonElement ifaceEl, JsonElement memberEl,
                               JsonElement enums, bool hasEnums)
    {
        string partition = (ifaceEl.TryGetProperty("partition", out var pp) && pp.ValueKind == JsonValueKind.String) ? pp.GetString() : null;

        var sb = new StringBuilder();
        sb.Append("{\"interface\":").Append(JsonString(ifaceName));
        sb.Append(",\"member\":").Append(JsonString(memberName));
        sb.Append(",\"kind\":").Append(JsonOrNull(memberEl, "kind"));
        sb.Append(",\"signature\":").Append(JsonOrNull(memberEl, "signature"));
        sb.Append(",\"returns\":").Append(JsonOrNull(memberEl, "returns"));
        sb.Append(",\"doc\":").Append(JsonOrNull(memberEl, "doc"));
        sb.Append(",\"invokable\":").Append(BoolField(memberEl, "invokable"));
        sb.Append(",\"invokable_reason\":").Append(JsonOrNull(memberEl, "invokable_reason"));
        // The import line uses the owning interface's partition, since members are reached through
        // their interface.
        sb.Append(",\"import\":").Append(JsonString(partition is null ? "" : $"from adsk.inventor.{partition} import {ifaceName}"));

        sb.Append(",\"params\":[");
        if (memberEl.TryGetProperty("params", out var paramsEl) && paramsEl.ValueKind == JsonValueKind.Array)
        {
            var first = true;
            foreach (var p in paramsEl.EnumerateArray())
            {
                if (!first)
                {
                    sb.Append(',');
                }

                first = false;
                sb.Append("{\"name\":").Append(JsonOrNull(p, "name"));
                sb.Append(",\"type\":").Append(JsonOrNull(p, "type"));
                sb.Append(",\"in\":").Append(BoolField(p, "in"));
                sb.Append(",\"out\":").Append(BoolField(p, "out"));
                sb.Append(",\"optional\":").Append(BoolField(p, "optional"));
                // The enum name is echoed whether or not it resolves; enum_values is appended only
                // when the enums block exists and contains that name case-insensitively, otherwise
                // the key is left out entirely.
                sb.Append(",\"enum\":").Append(JsonOrNull(p, "enum"));

                string en = (p.TryGetProperty("enum", out var ev) && ev.ValueKind == JsonValueKind.String) ? ev.GetString() : null;
                if (en is not null && hasEnums)
                {
                    var enumKey = FindKey(enums, en);
                    if (enumKey is not null)
                    {
                        sb.Append(",\"enum_values\":").Append(RenderEnumMembers(enums.GetProperty(enumKey)));
                    }
                }

                sb.Append('}');
            }
        }
        sb.Append("]}");
        return sb.ToString();
    }

    /// <summary>A JSON string for one key of an object, or the literal "null".</summary>
    static string JsonOrNull(JsonElement obj, string name) =>
        (obj.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String) ? JsonString(v.GetString()) : "null";

    /// <summary>Did-you-mean over BOTH the interfaces and enums keys → sealed error object.</summary>
    static string DidYouMeanAcross(JsonElement interfaces, JsonElement enums, bool hasEnums, string needle)
    {
        // Interface names come before enum names in the candidate list, but the sort below decides
        // the final order.
        var names = new List<string>();
        foreach (var p in interfaces.EnumerateObject())
        {
            names.Add(p.Name);
        }

        if (hasEnums)
        {
            foreach (var p in enums.EnumerateObject())
            {
                names.Add(p.Name);
            }
        }

        return DidYouMeanFromNames(names, needle);
    }

    /// <summary>Did-you-mean over a single object's keys (the member case) → sealed error object.</summary>
    static string DidYouMean(JsonElement obj, string needle)
    {
        var names = new List<string>();
        foreach (var p in obj.EnumerateObject())
        {
            names.Add(p.Name);
        }

        return DidYouMeanFromNames(names, needle);
    }

    /// <summary>Substring-then-prefix ranking (top 10) → {"error","did_you_mean"}.</summary>
    static string DidYouMeanFromNames(List<string> names, string needle)
    {
        // Matching is case-insensitive; a null needle is treated as empty, which makes every
        // candidate a substring match.
        var nlow = (needle ?? "").ToLowerInvariant();
        var matches = new List<string>();
        foreach (var n in names)
        {
            var nl = n.ToLowerInvariant();
            // A candidate qualifies if it contains the needle or shares at least four leading
            // characters with it. For "documnt", "Document" fails the substring test but shares
            // "docum" (5 characters), so it qualifies.
            if (nl.Contains(nlow) || SharedPrefixLen(nl, nlow) >= 4)
            {
                matches.Add(n);
            }
        }

        // The ordering puts names that start with the needle first, then longer shared prefixes,
        // then shorter names. For "documnt", "Document" and "Documents" both share 5 characters,
        // so the shorter "Document" sorts first.
        matches.Sort((a, b) =>
        {
            var al = a.ToLowerInvariant();
            var bl = b.ToLowerInvariant();
            var aStarts = al.StartsWith(nlow);
            var bStarts = bl.StartsWith(nlow);
            if (aStarts != bStarts)
            {
                return aStarts ? -1 : 1;
            }

            int sa = SharedPrefixLen(al, nlow), sb = SharedPrefixLen(bl, nlow);
            if (sa != sb)
            {
                // Subtracting b from a gives descending order, so the longest shared prefix comes
                // first.
                return sb - sa;
            }

            return a.Length.CompareTo(b.Length);
        });

        // Only the ten best-ranked names survive; the rest are dropped silently.
        if (matches.Count > 10)
        {
            matches = matches.GetRange(0, 10);
        }

        // The suggestions go out as one comma-joined string rather than a JSON array, and the
        // placeholder text replaces it when nothing qualifies.
        var joined = matches.Count > 0 ? string.Join(", ", matches) : "(no close matches)";
        return "{\"error\":" + JsonString($"no match for {needle}") + ",\"did_you_mean\":" + JsonString(joined) + "}";
    }

    /// <summary>
    /// Counts matching leading characters by exact char comparison; for example, "abc" and "abd"
    /// give 2, and an empty string gives 0.
    /// </summary>
    static int SharedPrefixLen(string a, string b)
    {
        var max = Math.Min(a.Length, b.Length);
        var i = 0;
        while (i < max && a[i] == b[i])
        {
            i++;
        }

        return i;
    }

    /// <summary>
    /// The serializer adds the quotes and escapes, so the result drops straight into hand-built
    /// JSON; null becomes an empty JSON string.
    /// </summary>
    static string JsonString(string s) => JsonSerializer.Serialize(s ?? "");
}
