/*
 * Exposes iLogic rule work as MCP tools over a running Inventor session: static guidance text,
 * one-shot code execution, and listing, reading, running, creating, editing and deleting rules,
 * plus edits to the external rule directory list. Most tools first validate and normalize their
 * string arguments, then do their Inventor work inside InventorContext.Invoke or, for document
 * changes, InventorContext.InvokeTransaction, whose lambda returns a commit or abort status paired
 * with the Result. External rules are resolved by checking the manually-added list first and the
 * configured directories second, and are changed on disk outside any transaction. Running code
 * follows one order: start log capture, enter a silent scope, clear the exception log, run,
 * collect logs, restore capture in a finally.
 */
using Autodesk.iLogic.Interfaces;
using Autodesk.Inventor.Mcp.Utilities;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using Document = Inventor.Document;
using NameValueMap = Inventor.NameValueMap;

namespace Autodesk.iLogic.Mcp.Tools
{
    /// <summary>
    /// MCP tools for executing and managing iLogic rules (VB.NET automation).
    /// </summary>
    [McpServerToolType]
    internal sealed class ILogicTools
    {
        // File name of the embedded guidance markdown resource. Embedded resource names use the
        // default namespace (the assembly name) with dots in place of separators, so this becomes
        // "Autodesk.iLogic.Mcp.iLogicCodeGuidance.md" inside the compiled DLL.
        private const string GuidanceResourceFileName = "iLogicCodeGuidance.md";

        // The guidance markdown is loaded once from the embedded resource on first access and
        // cached for the lifetime of the process. The file is compiled into the assembly, so it
        // can never go out of sync with the code at runtime. To edit the doc, edit the .md file
        // and rebuild — nothing else needs to change. Thread-safe initialization is guaranteed
        // by Lazy<T>.
        private static readonly Lazy<string> s_guidance = new Lazy<string>(LoadEmbeddedGuidanceMarkdown);

        /// <summary>
        /// Returns the iLogic coding guidelines as markdown. Call this ONCE at the start of a
        /// session to load the foundational knowledge needed to write iLogic rules. After the
        /// first call, remember the content — do NOT call this tool repeatedly for the same or
        /// later iLogic requests; the guidance is static and identical across all calls.
        /// </summary>
        [McpServerTool(Name = "get_ilogic_code_guidance"), Description(
            "Returns iLogic code-writing guidelines, coding patterns, and best practices " +
            "for generating VB.NET iLogic rule code.\r\n" +
            "Covers code structure, parameters/units, assembly traversal, unattended execution, " +
            "error handling, security-block recovery, and the recommended workflow.\r\n\r\n" +
            "CALL ONCE PER SESSION. The guidance is static and does not depend on the " +
            "document, parameters, or any other state — its content is identical on every call. " +
            "After the first call, REMEMBER the guidance for the rest of the session and do NOT " +
            "call this tool again. Re-calling wastes tokens and adds latency without producing " +
            "any new information.\r\n\r\n" +
            "This tool requires no parameters and does not interact with Inventor — it returns " +
            "static guidance text."
        )]
        public static string GetILogicCodeGuidance() => s_guidance.Value;

        /// <summary>
        /// Finds the guidance resource among the assembly's manifest names and reads it whole as
        /// UTF-8 text. It is reached only through s_guidance, so it executes at most once per
        /// process. Because Lazy&lt;T&gt; built from a factory delegate caches an exception thrown
        /// by that factory, a missing resource makes every later GetILogicCodeGuidance call rethrow
        /// the same InvalidOperationException instead of trying the lookup again.
        /// </summary>
        private static string LoadEmbeddedGuidanceMarkdown()
        {
            var assembly = typeof(ILogicTools).Assembly;
            // The full manifest name carries the default namespace as a prefix, so we match
            // by suffix rather than hardcoding the complete resource name.
            string[] names = assembly.GetManifestResourceNames();
            // Array.Find returns the first name, in manifest order, that ends with the dotted
            // suffix or equals the bare file name; if two resources share the suffix, the earlier
            // one wins. Both comparisons are ordinal, so a resource whose name differs only in
            // letter case is not matched.
            string? resourceName = Array.Find(names, n =>
                n.EndsWith(".iLogicCodeGuidance.md", StringComparison.Ordinal) ||
                string.Equals(n, GuidanceResourceFileName, StringComparison.Ordinal));

            // Listing every manifest name in the message shows which names the assembly really
            // carries, which is what is needed to see why neither the suffix nor the bare-name
            // match succeeded.
            if (resourceName == null)
            {
                throw new InvalidOperationException(
                    $"Embedded resource '{GuidanceResourceFileName}' not found in {assembly.FullName}. " +
                    $"Available manifest resources: [{string.Join(", ", names)}].");
            }

            using Stream stream = assembly.GetManifestResourceStream(resourceName)
                ?? throw new InvalidOperationException(
                    $"GetManifestResourceStream returned null for resolved name '{resourceName}' " +
                    $"in {assembly.FullName}. The resource may be in a satellite assembly.");
            using StreamReader reader = new(stream, Encoding.UTF8);
            // The using declarations dispose the reader and the stream when the method returns,
            // after the whole text has been read into the returned string.
            return reader.ReadToEnd();
        }

        /// <summary>
        /// Writes the submitted code to a temporary external rule file, runs it against the
        /// resolved document or with none, and reports success, timing, captured Logger output and
        /// whether the document went from clean to dirty. Every check that needs Inventor happens
        /// inside the transaction lambda, and each failure returns Abort with Message and
        /// Data.Error set to the same text. The temporary file is deleted in an outer finally that
        /// sits outside the transaction call, so it is removed whether the lambda returned
        /// normally, failed early or threw.
        /// </summary>
        [McpServerTool(Name = "execute_ilogic_code"), Description(
            "Executes VB.NET iLogic rule code as a transient external rule. Transient and one-shot — the code is " +
            "NOT persisted to the document or to disk.\r\n" +
            "Supports the full iLogic API scope: parameters, features, components, constraints, iProperties, sheet metal, drawings, BOM, Excel data links, measurements, and direct Inventor API access via ThisApplication. The code runs in a temporary external rule file wrapped in an Inventor transaction (undoable). Returns captured Logger messages and document-modified state.\r\n\r\n" +
            "IMPORTANT: Before writing iLogic code for the FIRST time in this session, call " +
            "get_ilogic_code_guidance ONCE to get the required coding patterns, workflow steps, and best practices. The guidance is static — do " +
            "NOT call it again on subsequent iLogic requests; reuse what you already retrieved.\r\n\r\n" +
            "Use this tool for ad-hoc execution and verification. To save a new rule into the document or to disk, use create_ilogic_rule. To run an existing saved rule (internal or external), use run_ilogic_rule.\r\n" +
            "If the iLogic security scanner blocks execution, the failure surfaces as a System.InvalidOperationException whose message lists the flagged CLR APIs; call get_ilogic_code_guidance for the recovery workflow."
        )]
        public static Result<ILogicExecutionResult> ExecuteILogicCode(
            [Description("Optional Inventor document path for default context. If empty, the active document is used or runs without default document context if no active document.")] string filePath = "",
            [Description("Optional Model State name to activate before execution.")] string modelStateName = "",
            [Description("VB.NET rule body to execute as an external iLogic rule.")] string code = "",
            [Description("Brief human-readable description of what this rule does, used for logging and the undo history label.")] string description = "",
            [Description("Optional JSON object of string keys to string, number, or boolean values, passed as iLogic rule arguments.")] string arguments = "")
        {
            // Coercing null to empty means a null arguments value is handled exactly like "no
            // arguments", and a null description is reported back as an empty string in the
            // success result rather than null.
            arguments ??= string.Empty;
            description ??= string.Empty;
            // The transaction name is looked up from Module.TxnNames using reflection on the
            // current method, and is handed to InvokeTransaction as its second argument below.
            string txnName = ILogicToolsUtil.GetToolTxnName(MethodInfo.GetCurrentMethod()!, Module.TxnNames);

            // Declared outside the try so the outer finally can see the path that the lambda
            // assigns; it stays null when the lambda returns before WriteTempRule runs.
            string? tempPath = null;
            try
            {
                return InventorContext.InvokeTransaction<Result<ILogicExecutionResult>>(invApp =>
                {
                    var log = LoggerService.Get("iLogicTools");
                    // Blank code is rejected before any document is resolved, any automation is
                    // fetched or any file is written, so nothing on this path needs cleanup.
                    if (string.IsNullOrWhiteSpace(code))
                    {
                        return (ETxnStatus.Abort, new Result<ILogicExecutionResult> { Success = false, Message = "code is required", Data = new ILogicExecutionResult { Success = false, Error = "code is required" } });
                    }

                    // doc may come back null; that is accepted only when filePath is empty, as the
                    // next check shows, and the rule is then run with doc passed as null.
                    Document? doc = DocumentUtil.FileName2Doc(filePath, modelStateName, createIfNotOpened: false);
                    // A document that was named explicitly but cannot be resolved aborts the call
                    // instead of falling back to running with no document.
                    if (doc == null && !string.IsNullOrWhiteSpace(filePath))
                    {
                        string message = ILogicExecutor.BuildDocumentNotFoundMessage(filePath);
                        return (ETxnStatus.Abort, new Result<ILogicExecutionResult> { Success = false, Message = message, Data = new ILogicExecutionResult { Success = false, Error = message } });
                    }

                    // Automation is fetched after the document check; when it is unavailable,
                    // automationError carries the reason, which is reported as both the message
                    // and the data error.
                    IiLogicAutomation? ilogic = ILogicExecutor.GetILogicAutomation(invApp, out string? automationError);
                    if (ilogic == null)
                    {
                        return (ETxnStatus.Abort, new Result<ILogicExecutionResult> { Success = false, Message = automationError!, Data = new ILogicExecutionResult { Success = false, Error = automationError } });
                    }

                    // Example: description "resize holes" gives the log label "execute_ilogic_code
                    // (resize holes)", while an empty or blank description gives just
                    // "execute_ilogic_code". The full code text is logged at information level
                    // before arguments are parsed or anything runs.
                    string label = string.IsNullOrWhiteSpace(description) ? "execute_ilogic_code" : $"execute_ilogic_code ({description})";
                    log.LogInformation("{Desc} code:\n{Code}", label, code);

                    // Parse optional rule arguments if provided.
                    NameValueMap? argMap = null;
                    // Arguments are parsed only when non-blank. A parse error aborts before the
                    // temporary file is written and, unlike the earlier failures, echoes the
                    // submitted code back in ExecutedCode.
                    if (!string.IsNullOrWhiteSpace(arguments))
                    {
                        argMap = ILogicToolsUtil.ParseArgumentsJson(invApp, arguments, out string? argParseError);
                        if (argParseError != null)
                            return (ETxnStatus.Abort, new Result<ILogicExecutionResult> { Success = false, Message = argParseError, Data = new ILogicExecutionResult { Success = false, Error = argParseError, ExecutedCode = code } });
                    }

                    // The dirty flag is sampled before running so DocumentModified reports only a
                    // change from clean to dirty; a document that was already dirty reports false
                    // even if the code changed it further.
                    bool wasDirty = doc != null && doc.Dirty;

                    // The file is written only after every validation has passed, so each earlier
                    // abort leaves tempPath null and nothing on disk for the outer finally to
                    // remove.
                    tempPath = ILogicExecutor.WriteTempRule(code);

                    // Capture starts before the silent scope and is reverted by RestoreLogCapture
                    // in the finally below, so the capture is undone on success, on a non-zero
                    // result and on an exception alike.
                    ILogicExecutor.LogCaptureSession logCapture = ILogicExecutor.BeginLogCapture(ilogic);
                    try
                    {
                        // The silent scope covers clearing, running and log collection; it is
                        // disposed as the block exits, including on the early return for a
                        // non-zero result, before the catch or finally run.
                        using (new SilentOperationScope(ilogic))
                        {
                            // The exception log is cleared right before the run, so the details
                            // read by CaptureExceptionDetails after a failure come from after this
                            // point.
                            ILogicExecutor.ClearExceptionLog(ilogic);
                            // The stopwatch brackets only the rule call, so ExecutionTimeMs
                            // excludes file writing, argument parsing and log collection.
                            var swExec = Stopwatch.StartNew();
                            // The with-arguments call is chosen only when the JSON produced a map.
                            // doc is null here when filePath was empty and no document was
                            // resolved, and is passed through as null.
                            int execResult = argMap != null
                                ? ilogic.RunExternalRuleWithArguments(doc!, tempPath, argMap)
                                : ilogic.RunExternalRule(doc!, tempPath);
                            swExec.Stop();
                            long execMs = swExec.ElapsedMilliseconds;

                            // Logs are collected before the result code is checked, so both the
                            // failure result and the success result carry them.
                            var runLogs = ILogicExecutor.EndLogCapture(ilogic, logCapture);

                            // A non-zero return from the run call counts as failure;
                            // CaptureExceptionDetails then supplies the message, the failing line
                            // number and the exception type name.
                            if (execResult != 0)
                            {
                                string errMsg = ILogicExecutor.CaptureExceptionDetails(ilogic, out int errLineNum, out string? errType);
                                // When no exception text was captured, the message falls back to
                                // the numeric code: a return of 1 gives "iLogic execution failed
                                // with code 1".
                                string topMsg = !string.IsNullOrEmpty(errMsg) ? errMsg : $"iLogic execution failed with code {execResult}";
                                return (ETxnStatus.Abort, new Result<ILogicExecutionResult>
                                {
                                    Success = false,
                                    Message = topMsg,
                                    Data = new ILogicExecutionResult { Success = false, Error = topMsg, ErrorLineNumber = errLineNum, ErrorType = errType, ExecutedCode = code, ExecutionTimeMs = execMs, LogMessages = runLogs }
                                });
                            }

                            // Example: wasDirty false and doc.Dirty true after the run gives
                            // DocumentModified true; with no document it is false.
                            bool docModified = doc != null && doc.Dirty && !wasDirty;
                            var data = new ILogicExecutionResult
                            {
                                Success = true,
                                ExecutionTimeMs = execMs,
                                LogMessages = runLogs,
                                DocumentModified = docModified,
                                Description = description
                            };
                            // This is the lambda's only Commit; every other exit, including the
                            // catch below, returns Abort.
                            return (ETxnStatus.Commit, new Result<ILogicExecutionResult> { Success = true, Message = "Success", Data = data });
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception anywhere in the try, including from the rule call or from
                        // log collection, becomes an Abort result with the code echoed back; it is
                        // logged together with the exception object and not rethrown.
                        string errMsg = "Exception during iLogic execution: " + ex.Message;
                        log.LogError(ex, errMsg);
                        return (ETxnStatus.Abort, new Result<ILogicExecutionResult>
                        {
                            Success = false,
                            Message = errMsg,
                            Data = new ILogicExecutionResult { Success = false, Error = errMsg, ExecutedCode = code }
                        });
                    }
                    finally
                    {
                        // Runs after any return in the try or the catch, so capture is restored
                        // even when EndLogCapture was never reached because of an exception.
                        ILogicExecutor.RestoreLogCapture(ilogic, logCapture);
                    }
                }, txnName);
            }
            finally
            {
                // This finally sits outside InvokeTransaction, so deletion happens after the
                // transaction call has finished; tempPath is still null when the lambda exited
                // before writing the file.
                ILogicExecutor.DeleteTempRule(tempPath);
            }
        }

        /// <summary>
        /// Validates location and compiles the filters before touching Inventor, then gathers
        /// internal rules from the resolved document, external rules from recursive disk scans and
        /// the manually-added list, and forms, and finally filters the rules. A missing document is
        /// a hard error only for location 'internal'; for 'external' and 'all' the call still
        /// succeeds with a "Partial result:" message naming what was skipped. Only rules are
        /// filtered; forms are returned unfiltered.
        /// </summary>
        [McpServerTool(Name = "list_ilogic_rules_and_forms"), Description(
            "Lists iLogic rules and iLogic forms with metadata (rule name, active/suppressed status, auto-fire settings; form name and location).\r\n" +
            "Supports listing internal rules/forms from a document, external rules/forms from configured external rule directories and per-project Global Forms, or both in a single call.\r\n" +
            "External rules include files with .iLogicVb, .vb, and .txt extensions from configured directories — searched recursively, so rules in subfolders are listed too — plus individually-added rules (marked with is_manually_added=true). Rules found in a subfolder are reported with a directory-relative name (e.g. \"Geometry\\CreateSketch.txt\"); pass that exact name back to read_ilogic_rule / run_ilogic_rule (with the same directory) to act on them.\r\n" +
            "Optional filters are case-insensitive regular expressions matched against rule names and rule content. A rule is returned when any filter matches, with matched_snippets set to the matched lines.\r\n" +
            "Returns metadata only — use read_ilogic_rule to get the full VB.NET source for a specific rule.\r\n" +
            "REFERENCED PARAMETERS (internal rules): each internal rule includes `referenced_parameters` — the parameters directly referenced by the rule, taken from the compiled rule's dependency info (each entry has `name` and `is_read_only`). Changing any of these re-runs the rule unless it is suppressed (is_active=false) or has automatic_on_param_change=false. This is the authoritative answer to \"which parameters cause this rule to fire?\" — prefer it over scanning source. `parameters_are_available=false` means the rule has compile errors, so the list is omitted/empty and cannot be trusted.\r\n" +
            "AUTO-FIRE SEMANTICS: `automatic_on_param_change=true` does NOT mean the rule fires on every parameter change. An internal rule auto-fires only on changes to the `referenced_parameters` listed above (parameters used as bare VB.NET variables in the rule body); parameters accessed via `Parameter(\"name\")` or not mentioned at all do NOT trigger it. Note: 1.Inventor parameter names are case-sensitive while VB identifiers are not — so a rule body containing `length` could refer to a parameter named `Length`, but only `Length` (exact case) is the auto-fire trigger. 2.External rules never auto-fire.\r\n" +
            "Use this to discover existing automation before generating new code with " +
            "execute_ilogic_code, or to find an existing form name before opening it via iLogicForm.Show(formName) / iLogicForm.ShowGlobal(formName).\r\n" +
            "IMPORTANT: Always present BOTH rules and forms to the user. Display forms in their own section (table or list) alongside the rules table — do not bury forms in a summary footnote."
        )]
        public static Result<RuleListResult> ListILogicRulesAndForms(
            [Description("Full path to the Inventor document (for internal rules and for form enumeration). If empty, uses the active document.")]
            string filePath = "",
            [Description("Optional Model State name (for internal rules and for form enumeration).")]
            string modelStateName = "",
            [Description("Where to search: 'internal' (document rules/forms), 'external' (disk files in configured directories + manually-added, and per-project Global Forms), or 'all' (both).")]
            string location = "internal",
            [Description("For external rules: which directory to search. If empty, searches all configured external rule directories.")]
            string directory = "",
            [Description("Optional list of case-insensitive regular expression filters for rule name or rule content. Empty or omitted returns all rules. Rules matching any filter are returned with matched_snippets set to all matched lines.")]
            System.Collections.Generic.List<string>? filters = null)
        {
            // Example: " All " becomes "all" and null becomes "internal"; this normalized value is
            // also echoed back as Data.Location.
            location = (location ?? "internal").Trim().ToLowerInvariant();
            // Any other value fails here, before filters are compiled or Inventor is called.
            if (location != "internal" && location != "external" && location != "all")
            {
                return new Result<RuleListResult>
                {
                    Success = false,
                    Message = "location must be one of: 'internal', 'external', 'all'"
                };
            }

            // Filters are compiled before any Inventor call, so a malformed pattern fails fast
            // without resolving a document or scanning directories.
            if (!BuildRuleFilters(filters, out var ruleFilters, out string? filterError))
            {
                return new Result<RuleListResult>
                {
                    Success = false,
                    Message = filterError
                };
            }

            return InventorContext.Invoke(invApp =>
            {
                // Automation is required for every location, including an external-only listing,
                // so without it the call fails before any disk scan.
                IiLogicAutomation? ilogic = ILogicExecutor.GetILogicAutomation(invApp, out string? automationError);
                if (ilogic == null)
                {
                    return new Result<RuleListResult>
                    {
                        Success = false,
                        Message = automationError!
                    };
                }

                // rules accumulates internal, scanned and manually-added entries in that order,
                // and is replaced by the filtered list at the end when filters were given.
                var rules = new System.Collections.Generic.List<RuleInfo>();
                string? docName = null;
                // internalError and formError record skipped portions; each becomes a note in the
                // final "Partial result:" message instead of failing the call.
                string? internalError = null;
                string? formError = null;
                // Example: 'all' sets both flags, 'internal' only needInternal, 'external' only
                // needExternal.
                bool needInternal = location == "internal" || location == "all";
                bool needExternal = location == "external" || location == "all";

                // Ensure document-level rule listing does not accidentally trigger auto-fire rules.
                Document? doc = null;
                // After validation this holds for every accepted location, so a document lookup is
                // attempted even for 'external', where the document feeds Global Forms
                // enumeration.
                if (needInternal || needExternal)
                {
                    using (new EventTriggeredRulesScope(ilogic))
                    {
                        doc = DocumentUtil.FileName2Doc(filePath, modelStateName, createIfNotOpened: false);
                    }
                    if (doc != null)
                    {
                        // Only the file name, not the full path, is reported as Data.Document.
                        docName = Path.GetFileName(doc.FullFileName);
                    }
                    else
                    {
                        // A document couldn't be resolved. If the user explicitly asked for internal rules,
                        // that's a hard error. For 'all', degrade gracefully: skip the internal/global-form
                        // portion and still return the external side. Global Forms require a document,
                        // so they are dropped as well.
                        string docError = ILogicExecutor.BuildDocumentNotFoundMessage(filePath);
                        // A missing document is a hard error only when internal rules were the
                        // sole request; for 'external' and 'all' the listing carries on without a
                        // document.
                        if (needInternal && !needExternal)
                        {
                            return new Result<RuleListResult>
                            {
                                Success = false,
                                Message = docError
                            };
                        }

                        // For 'all', the note reads as the not-found message followed by " —
                        // internal rules skipped", and the external side is still listed.
                        if (needInternal)
                        {
                            internalError = docError + " — internal rules skipped";
                        }

                        if (needInternal || needExternal)
                        {
                            // The label names what is lost: 'all' drops internal forms and Global
                            // Forms, 'internal' drops internal forms, and 'external' drops Global
                            // Forms because they need a document.
                            string formScopeLabel = needInternal && needExternal
                                ? "internal and Global Forms"
                                : needInternal
                                    ? "internal forms"
                                    : "Global Forms (which require a document context)";
                            formError = docError + " — " + formScopeLabel + " skipped";
                        }
                    }
                }

                // Internal rules are added first, so they come before every external entry in
                // Data.Rules.
                if (needInternal && doc != null)
                {
                    var internalRules = ILogicExecutor.EnumerateRules(ilogic, doc, false);
                    rules.AddRange(internalRules);
                }

                // scannedDirs stays null for 'internal'; otherwise it holds every configured
                // directory, even when a single one is searched, and is returned as
                // Data.Directories.
                List<String>? scannedDirs = null;
                if (needExternal)
                {
                    scannedDirs = ILogicExecutor.GetExternalRuleDirectories(invApp);

                    // If a specific directory was requested, validate it's a configured one;
                    // otherwise scan all configured directories.
                    List<string> dirsToSearch;
                    // A requested directory must be one of the configured ones; otherwise every
                    // configured directory is scanned.
                    if (!string.IsNullOrWhiteSpace(directory))
                    {
                        string dir = directory.Trim();
                        string fullDir = Path.GetFullPath(dir);
                        // Both sides go through Path.GetFullPath and are compared ignoring case,
                        // so a relative or differently cased spelling of a configured directory
                        // still matches.
                        bool match = scannedDirs.Exists(d => string.Equals(Path.GetFullPath(d), fullDir, StringComparison.OrdinalIgnoreCase));
                        if (!match)
                        {
                            // The error lists the configured directories so the caller can retry
                            // with one of them, or says none are configured.
                            string configured = scannedDirs.Count > 0 ? string.Join(", ", scannedDirs) : "(none configured)";
                            return new Result<RuleListResult>
                            {
                                Success = false,
                                Message = $"directory must match one of the configured external rule directories: {configured}"
                            };
                        }
                        // The search uses the caller's trimmed spelling rather than the configured
                        // entry, so that spelling also appears as RuleInfo.Directory and is the
                        // base for relative names.
                        dirsToSearch = new List<string> { dir };
                    }
                    else
                    {
                        // With no directory given, every configured directory is scanned, in list
                        // order.
                        dirsToSearch = scannedDirs;
                    }

                    var log = LoggerService.Get("iLogicTools");
                    foreach (string dir in dirsToSearch)
                    {
                        // A configured directory missing from disk is logged and skipped rather
                        // than failing the listing.
                        if (!Directory.Exists(dir))
                        {
                            log.LogWarning("External rule directory does not exist: {Dir}", dir);
                            continue;
                        }
                        try
                        {
                            // RecurseSubdirectories finds rules in subfolders; IgnoreInaccessible
                            // skips folders that cannot be read instead of throwing, so one locked
                            // subfolder does not hide the rest of the directory.
                            var enumOptions = new EnumerationOptions
                            {
                                RecurseSubdirectories = true,
                                IgnoreInaccessible = true
                            };
                            // Each extension is searched on its own, so within one directory the
                            // results are grouped by extension; "*" + ext is a file-system
                            // wildcard pattern.
                            foreach (string ext in ILogicExecutor.ValidExternalRuleExtensions)
                            {
                                foreach (string file in Directory.GetFiles(dir, "*" + ext, enumOptions))
                                {
                                    // Name is relative to the scanned directory:
                                    // C:\Rules\Geometry\CreateSketch.txt found under C:\Rules
                                    // becomes "Geometry\CreateSketch.txt", the form the read, run,
                                    // edit and delete tools accept back.
                                    rules.Add(new RuleInfo
                                    {
                                        Name = Path.GetRelativePath(dir, file),
                                        Location = "external",
                                        FullPath = file,
                                        Directory = dir
                                    });
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while enumerating one directory is logged and the loop
                            // moves on to the next directory, keeping entries already added for
                            // this one.
                            log.LogWarning(ex, "Error enumerating files in directory: {Dir}", dir);
                        }
                    }

                    // Paths found by the scan are collected ignoring case, so a manually-added
                    // file that also sits in a scanned directory is listed once, as a
                    // directory-based rule.
                    var seenPaths = new HashSet<string>(
                        rules.Where(r => r.Location == "external" && r.FullPath is not null).Select(r => r.FullPath!),
                        StringComparer.OrdinalIgnoreCase);

                    string? dirFilter = null;
                    if (!string.IsNullOrWhiteSpace(directory))
                    {
                        // dirFilter limits manually-added rules to those whose parent folder
                        // equals the requested directory; if GetFullPath throws, the trimmed text
                        // is used as is.
                        try { dirFilter = Path.GetFullPath(directory.Trim()); } catch { dirFilter = directory.Trim(); }
                    }

                    foreach (string filePath in ILogicExecutor.GetManuallyAddedExternalRuleFiles(invApp))
                    {
                        string normalized;
                        try
                        {
                            // Normalizing lets the seenPaths lookup match a configured entry
                            // written in a relative or otherwise different form; on failure the
                            // raw string is tried.
                            normalized = Path.GetFullPath(filePath);
                        }
                        catch
                        {
                            normalized = filePath;
                        }

                        if (seenPaths.Contains(normalized))
                        {
                            continue;
                        }

                        // Entries whose file no longer exists on disk are left out without any
                        // note.
                        if (File.Exists(filePath))
                        {
                            string? ruleDir = Path.GetDirectoryName(filePath);
                            if (dirFilter != null)
                            {
                                string ruleDirFull;
                                try { ruleDirFull = Path.GetFullPath(ruleDir ?? string.Empty); } catch { ruleDirFull = ruleDir ?? string.Empty; }
                                if (!string.Equals(ruleDirFull, dirFilter, StringComparison.OrdinalIgnoreCase))
                                {
                                    continue;
                                }
                            }
                            // Manually-added rules are named by bare file name, not a relative
                            // path, and flagged IsManuallyAdded so callers can tell them from
                            // scanned files.
                            rules.Add(new RuleInfo
                            {
                                Name = Path.GetFileName(filePath),
                                Location = "external",
                                FullPath = filePath,
                                Directory = ruleDir,
                                IsManuallyAdded = true
                            });
                        }
                    }
                }

                // forms stays null without a document, which reports FormCount as 0.
                System.Collections.Generic.List<FormInfo>? forms = null;
                if (doc != null)
                {
                    // needInternal and needExternal choose internal forms and Global Forms. An
                    // enumeration error is appended to any earlier formError with "; " instead of
                    // failing the call.
                    var enumeratedForms = ILogicExecutor.EnumerateForms(doc, needInternal, needExternal, out string? formEnumError);
                    forms = enumeratedForms;
                    if (formEnumError != null)
                    {
                        formError = formError != null ? formError + "; " + formEnumError : formEnumError;
                    }
                }

                if (ruleFilters.Count > 0)
                {
                    // Filtering runs after every source is gathered, so it applies alike to
                    // internal, scanned and manually-added rules; the callback reads each rule's
                    // source on demand with the automation and document captured here.
                    rules = ApplyRuleFilters(rules, ruleFilters, rule => ReadRuleSource(rule, ilogic, doc));
                }

                // Each note keeps its order: internal skip first, then form problems.
                var notes = new List<string>();
                if (internalError != null)
                {
                    notes.Add(internalError);
                }

                if (formError != null)
                {
                    notes.Add(formError);
                }

                // Example: 'all' with no document gives Success true and a message starting
                // "Partial result: " followed by both notes joined by "; ".
                string resultMessage = notes.Count > 0 ? "Partial result: " + string.Join("; ", notes) : "Success";

                // RuleCount is taken after filtering, so it counts the rules returned, not every
                // rule found.
                return new Result<RuleListResult>
                {
                    Success = true,
                    Message = resultMessage,
                    Data = new RuleListResult
                    {
                        Document = docName,
                        RuleCount = rules.Count,
                        Rules = rules,
                        Location = location,
                        Directories = scannedDirs,
                        Forms = forms,
                        FormCount = forms?.Count ?? 0
                    }
                };
            });
        }

        /// <summary>
        /// Compiles each non-blank filter into a case-insensitive, culture-invariant Regex with a
        /// five-second match timeout. Blank entries are skipped, so a list of blanks yields an
        /// empty list, which callers treat as no filtering. The first invalid pattern stops the
        /// loop, sets error naming that trimmed pattern and returns false; ruleFilters then holds
        /// only the patterns before it and is not used.
        /// </summary>
        private static bool BuildRuleFilters(
            System.Collections.Generic.List<string>? filters,
            out System.Collections.Generic.List<Regex> ruleFilters,
            out string? error)
        {
            ruleFilters = new System.Collections.Generic.List<Regex>();
            error = null;

            if (filters == null || filters.Count == 0)
            {
                return true;
            }

            foreach (string filter in filters)
            {
                if (string.IsNullOrWhiteSpace(filter))
                {
                    continue;
                }

                // Patterns are trimmed, so leading or trailing spaces in a filter cannot be
                // matched literally.
                string pattern = filter.Trim();
                try
                {
                    // The timeout bounds each match call on a single line; a match running longer
                    // than five seconds throws RegexMatchTimeoutException instead of running on.
                    ruleFilters.Add(new Regex(
                        pattern,
                        RegexOptions.IgnoreCase | RegexOptions.CultureInvariant,
                        TimeSpan.FromSeconds(5)));
                }
                catch (ArgumentException ex)
                {
                    // The Regex constructor throws ArgumentException for a malformed pattern, for
                    // example "[abc" with its bracket left open.
                    error = $"filters contains an invalid regular expression '{pattern}': {ex.Message}";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Keeps a rule when any filter matches a line of its name or of its source, in input
        /// order. Source is read through the callback for every rule, even one whose name already
        /// matched, because MatchedSnippets is filled only from source lines; a rule matching by
        /// name alone is kept with MatchedSnippets untouched. Null or empty filters return the
        /// input list itself rather than a copy.
        /// </summary>
        private static System.Collections.Generic.List<RuleInfo> ApplyRuleFilters(
            System.Collections.Generic.List<RuleInfo> rules,
            System.Collections.Generic.List<Regex>? ruleFilters,
            Func<RuleInfo, string?> readRuleSource)
        {
            if (ruleFilters == null || ruleFilters.Count == 0)
            {
                return rules;
            }

            var filtered = new System.Collections.Generic.List<RuleInfo>();
            foreach (var rule in rules)
            {
                // A rule name is normally one line, so nameMatches then holds at most one entry.
                var nameMatches = FindMatchValues(ruleFilters, rule?.Name);
                // A null source, from an unreadable rule or an unknown location, yields no
                // matches, so such a rule can pass only by its name.
                var sourceMatches = FindMatchValues(ruleFilters, readRuleSource(rule));

                if (nameMatches.Count > 0 || sourceMatches.Count > 0)
                {
                    // Snippets come only from source lines, so a name-only match never fills
                    // MatchedSnippets with the name.
                    if (sourceMatches.Count > 0)
                    {
                        rule!.MatchedSnippets = sourceMatches;
                    }
                    filtered.Add(rule!);
                }
            }

            return filtered;
        }

        /// <summary>
        /// Splits text into lines and collects each line that matches at least one filter, in line
        /// order. The break after the first matching filter keeps a line from being added twice
        /// when several filters match it. Example: filters "width" and "Length" against the line
        /// "Width = Length * 2" add that line once. Null or empty text returns an empty list.
        /// </summary>
        private static System.Collections.Generic.List<string> FindMatchValues(
            System.Collections.Generic.List<Regex> ruleFilters,
            string? text)
        {
            var matches = new System.Collections.Generic.List<string>();
            if (string.IsNullOrEmpty(text))
            {
                return matches;
            }

            // StringReader.ReadLine splits on \n, \r and \r\n, so no snippet carries a line
            // ending.
            using (var reader = new StringReader(text))
            {
                string? line;
                while ((line = reader.ReadLine()) != null)
                {
                    foreach (var regex in ruleFilters)
                    {
                        if (regex.IsMatch(line))
                        {
                            matches.Add(line);
                            break;
                        }
                    }
                }
            }

            return matches;
        }

        /// <summary>
        /// Returns a rule's source for filtering: internal rules through GetRule on the given
        /// document, external rules by reading FullPath as UTF-8. Location is compared ignoring
        /// case, and any other location returns null. Read failures are logged as warnings and
        /// return null, so an unreadable rule still stays eligible for a name match.
        /// </summary>
        private static string? ReadRuleSource(RuleInfo rule, IiLogicAutomation? ilogic, Document? doc)
        {
            if (string.Equals(rule?.Location, "internal", StringComparison.OrdinalIgnoreCase))
            {
                // Without automation or a document, as when listing ran with no resolved document,
                // internal source cannot be read and null is returned.
                if (ilogic is null || doc is null || string.IsNullOrWhiteSpace(rule?.Name))
                {
                    return null;
                }

                try
                {
                    // A null rule from GetRule yields null through ?.Text instead of throwing.
                    return ilogic.GetRule(doc, rule!.Name)?.Text;
                }
                catch (Exception ex)
                {
                    var log = LoggerService.Get("iLogicTools");
                    log.LogWarning(ex, "Failed to read internal iLogic rule source for filtering: {RuleName}", rule!.Name);
                    return null;
                }
            }

            // External entries from both the scan and the manually-added list carry FullPath,
            // which is what gets read.
            if (string.Equals(rule?.Location, "external", StringComparison.OrdinalIgnoreCase))
            {
                if (string.IsNullOrWhiteSpace(rule?.FullPath))
                {
                    return null;
                }

                try
                {
                    // A file removed between the scan and this read returns null without logging a
                    // warning.
                    if (!File.Exists(rule!.FullPath))
                    {
                        return null;
                    }

                    return File.ReadAllText(rule.FullPath, Encoding.UTF8);
                }
                catch (Exception ex)
                {
                    var log = LoggerService.Get("iLogicTools");
                    log.LogWarning(ex, "Failed to read external iLogic rule source for filtering: {Path}", rule!.FullPath);
                    return null;
                }
            }

            // Reached for locations other than internal or external, and for a null rule.
            return null;
        }

        /// <summary>
        /// Returns one rule's metadata and full source. External rules are resolved to a path,
        /// manually-added list first, and read from disk; internal rules are found in the document
        /// by a case-insensitive name match. It runs inside Invoke with no transaction, since
        /// nothing is changed. Any location other than 'external' and the rejected 'all' takes the
        /// internal path.
        /// </summary>
        [McpServerTool(Name = "read_ilogic_rule"), Description(
            "Reads the metadata and full VB.NET source code for a specific iLogic rule.\r\n" +
            "Use list_ilogic_rules_and_forms first to discover available rules, then read_ilogic_rule to inspect a specific one.\r\n" +
            "For internal rules, reads from the document. For external rules, reads the file (.iLogicVb, .vb, or .txt) from disk, including manually-added rules.\r\n" +
            "DUPLICATE NAMES: A rule name can appear in multiple places — e.g., both as an internal document rule and an external file, or as external files in different directories (directory-based vs manually-added). If you have not already listed rules in this session, call list_ilogic_rules_and_forms to check for duplicates. If duplicates exist, ask the user which one they mean, then pass the correct 'location' and 'directory' parameters."
        )]
        public static Result<ReadRuleResult> ReadILogicRule(
            [Description("Full path to the Inventor document (for internal rules). If empty, uses the active document.")]
            string filePath = "",
            [Description("Optional Model State name (for internal rules).")]
            string modelStateName = "",
            [Description("Exact rule name (internal) or file name (external, supports .iLogicVb/.vb/.txt). For external rules this may be a partial path relative to a configured directory (e.g. \"Geometry\\CreateSketch.txt\") to reach rules in subfolders. Required.")]
            string rule_name = "",
            [Description("Where to find the rule: 'internal' (document rule) or 'external' (file in configured directory or manually-added).")]
            string location = "internal",
            [Description("For external: which directory contains the file. Required when multiple directories are configured and the file name is ambiguous.")]
            string directory = "")
        {
            if (string.IsNullOrWhiteSpace(rule_name))
            {
                return new Result<ReadRuleResult> { Success = false, Message = "rule_name is required" };
            }

            // Trimming means " Main " finds the rule named "Main".
            rule_name = rule_name.Trim();
            location = (location ?? "internal").Trim().ToLowerInvariant();

            // 'all' is rejected before touching Inventor, because a single call returns a single
            // rule.
            if (location == "all")
            {
                return new Result<ReadRuleResult> { Success = false, Message = "read_ilogic_rule does not support location='all'. Specify 'internal' or 'external'." };
            }

            return InventorContext.Invoke(invApp =>
            {
                IiLogicAutomation? ilogic = ILogicExecutor.GetILogicAutomation(invApp, out string? automationError);
                if (ilogic==null)
                {
                    return new Result<ReadRuleResult>
                    {
                        Success = false,
                        Message = automationError!
                    };
                }

                if (location == "external")
                {
                    // First check manually-added rules, then directory-based resolution
                    var (fromManual, manualError) = ILogicToolsUtil.FindManuallyAddedRule(invApp, rule_name, directory);
                    // A non-null manualError stops the read; a null path with no error falls
                    // through to resolution against the configured directories.
                    if (manualError != null)
                    {
                        return new Result<ReadRuleResult> { Success = false, Message = manualError };
                    }

                    string? resolvedPath = fromManual;
                    if (resolvedPath == null)
                    {
                        string defaultExt = ILogicExecutor.GetDefaultExternalRuleExtension(invApp);
                        var scannedDirs = ILogicExecutor.GetExternalRuleDirectories(invApp);
                        // ResolveExternalRulePath returns a path and an error message as a pair;
                        // the error is checked first, and only then is the path taken as non-null.
                        var (fromDir, resolveError) = ILogicToolsUtil.ResolveExternalRulePath(rule_name, directory, scannedDirs, defaultExt);
                        if (resolveError != null)
                        {
                            return new Result<ReadRuleResult> { Success = false, Message = resolveError };
                        }
                        resolvedPath = fromDir!;
                    }

                    // Resolution yields a candidate path that may not exist, since the create tool
                    // uses the same resolver for new files, so existence is checked before
                    // reading.
                    if (!File.Exists(resolvedPath))
                    {
                        return new Result<ReadRuleResult>
                        {
                            Success = false,
                            Message = $"External rule file not found: {resolvedPath}"
                        };
                    }

                    string content;
                    try
                    {
                        // Read as UTF-8, the encoding the create and edit tools write with; a read
                        // failure is reported with its exception message.
                        content = File.ReadAllText(resolvedPath, Encoding.UTF8);
                    }
                    catch (Exception ex)
                    {
                        return new Result<ReadRuleResult>
                        {
                            Success = false,
                            Message = "Error reading file: " + ex.Message
                        };
                    }

                    // Name is the bare file name even when the rule was requested by a
                    // subfolder-relative path; Directory is the file's real parent folder.
                    return new Result<ReadRuleResult>
                    {
                        Success = true,
                        Message = "Success",
                        Data = new ReadRuleResult
                        {
                            Rule = new RuleInfo
                            {
                                Name = Path.GetFileName(resolvedPath),
                                Source = content,
                                Location = "external",
                                FullPath = resolvedPath,
                                Directory = Path.GetDirectoryName(resolvedPath)
                            },
                            Location = "external",
                            Directory = Path.GetDirectoryName(resolvedPath)
                        }
                    };
                }

                // The internal lookup runs only after the external branch has returned, so a
                // missing document can fail only internal reads.
                var doc = DocumentUtil.FileName2Doc(filePath, modelStateName, createIfNotOpened: false);
                if (doc == null)
                {
                    string message = ILogicExecutor.BuildDocumentNotFoundMessage(filePath);
                    return new Result<ReadRuleResult>
                    {
                        Success = false,
                        Message = message
                    };
                }

                string documentName = Path.GetFileName(doc.FullFileName);

                // Enumerate to find the rule name as iLogic reports it (preserves case);
                // GetRule does exact matching and returns null on case mismatch.
                var rules = ILogicExecutor.EnumerateRules(ilogic, doc, false);
                // Example: asking for "main" finds the rule iLogic reports as "Main", and that
                // exact spelling is then handed to GetRule.
                RuleInfo? foundRule = rules.Find(r =>
                    string.Equals(r.Name, rule_name, StringComparison.OrdinalIgnoreCase));

                if (foundRule == null)
                {
                    // This overload takes the list that was just enumerated, so the message can be
                    // built without another lookup.
                    string message = ILogicExecutor.BuildRuleNotFoundMessage(rule_name, documentName, rules);
                    return new Result<ReadRuleResult>
                    {
                        Success = false,
                        Message = message
                    };
                }

                // A COMException or a null rule from GetRule still returns success, with Source
                // left unset on the found rule.
                try
                {
                    var ruleObj = ilogic.GetRule(doc, foundRule.Name);
                    if (ruleObj != null)
                    {
                        foundRule.Source = ruleObj.Text;
                    }
                }
                catch (COMException ex)
                {
                    LoggerService.Get("iLogicTools").LogWarning(ex, "GetRule COM exception for '{RuleName}'", rule_name);
                }

                return new Result<ReadRuleResult>
                {
                    Success = true,
                    Message = "Success",
                    Data = new ReadRuleResult
                    {
                        Rule = foundRule,
                        Location = "internal",
                        Document = documentName
                    }
                };
            });
        }

        /// <summary>
        /// Runs a saved internal or external rule, or, with check_only, returns a security verdict
        /// without running it. Normalization and the transaction name happen before the check-only
        /// branch, so both paths share them. The run path resolves the rule through ResolveRule,
        /// parses arguments, and hands a run delegate to RunRuleExecution, which owns timing, log
        /// capture and the commit or abort decision.
        /// </summary>
        [McpServerTool(Name = "run_ilogic_rule"), Description(
            "Runs an existing iLogic rule by name.\r\n" +
            "For internal rules (location 'internal'), requires an Inventor document: pass filePath or have an active document — the rule runs in that document.\r\n" +
            "For external rules (location 'external'), runs a saved file (.iLogicVb, .vb, or .txt) from a configured external rule directory or a manually-added rule. " +
            "External rules can run with no document open.\r\n" +
            "Runs inside an Inventor transaction (undoable). Returns captured Logger messages and document-modified state.\r\n" +
            "Prefer this over execute_ilogic_code when the user's existing rule already accomplishes the task.\r\n\r\n" +
            "SECURITY CHECK (check_only=true): Returns the authoritative security verdict WITHOUT executing the rule. " +
            "Works whether Security Inspection is ON or OFF. For a cold run on a pre-existing rule (first run of that rule this session), " +
            "ALWAYS call with check_only=true first. If the check-only call fails or returns check_succeeded=false, " +
            "do NOT run; fix the compile/check error or ask the user. If flagged_items is non-empty, show the items " +
            "to the user and confirm once before calling again with check_only=false to run.\r\n\r\n" +
            "GUI DIALOGS ARE ALLOWED — unlike execute_ilogic_code, the user is expected to be at the Inventor window " +
            "when running saved rules. Rules may contain InputBox, InputRadioBox, InputListBox, MultiValue.List, " +
            "MessageBox, or other interactive dialogs. The tool may take longer to return while the user interacts " +
            "with these dialogs — this is normal, not an error.\r\n" +
            "If the iLogic security scanner blocks execution, the failure surfaces as a System.InvalidOperationException whose message lists the flagged CLR APIs; " +
            "call get_ilogic_code_guidance for the recovery workflow."
        )]
        public static Result<RunRuleResult> RunILogicRule(
            [Description("Inventor document path for context. Internal rules: pass a path or rely on the active document; empty with no active document fails. External rules: with no document open, leave empty and resolve the rule via directory parameter or absolute rule path; if you pass a document path here and it cannot be opened, the tool fails.")]
            string filePath = "",
            [Description("Optional Model State name.")]
            string modelStateName = "",
            [Description("Exact name of the rule (internal) or file name (external, supports .iLogicVb/.vb/.txt) to run. For external rules this may be a partial path relative to a configured directory (e.g. \"Geometry\\CreateSketch.txt\") to reach rules in subfolders.")]
            string rule_name = "",
            [Description("Optional JSON object of string keys to string, number, or boolean values, passed as iLogic rule arguments.")]
            string arguments = "",
            [Description("Where to find the rule: 'internal' (document rule) or 'external' (file in configured directory or manually-added).")]
            string location = "internal",
            [Description("For external: which directory contains the file.")]
            string directory = "",
            [Description("When true, resolve the rule and return the authoritative security verdict (flagged_items) WITHOUT executing. Compiles silently if needed. Ignores arguments.")]
            bool check_only = false)
        {
            if (string.IsNullOrWhiteSpace(rule_name))
            {
                // A missing name fails before any Inventor call; the result still records
                // check_only, so the caller sees which mode failed.
                return RuleError(rule_name, "rule_name is required", check_only);
            }

            rule_name = rule_name.Trim();
            arguments ??= string.Empty;
            location = (location ?? "internal").Trim().ToLowerInvariant();
            string txnName = ILogicToolsUtil.GetToolTxnName(MethodInfo.GetCurrentMethod()!, Module.TxnNames);

            // check_only skips argument parsing entirely, so malformed JSON in arguments cannot
            // make a security check fail.
            if (check_only)
            {
                return RunILogicRuleSecurityCheckOnly(filePath, modelStateName, rule_name, location, directory, txnName);
            }

            return InventorContext.InvokeTransaction<Result<RunRuleResult>>(invApp =>
            {
                var log = LoggerService.Get("iLogicTools");

                // A failed resolution already holds a complete Result built by RuleError, which is
                // returned unchanged with Abort.
                var res = ResolveRule(invApp, filePath, modelStateName, rule_name, location, directory, checkedOnly: false, log);
                if (res.Failed) return (ETxnStatus.Abort, res.Error!);

                NameValueMap? argMap = null;
                // Arguments are parsed after resolution, so a bad rule name or path is reported
                // before any JSON error.
                if (!string.IsNullOrWhiteSpace(arguments))
                {
                    argMap = ILogicToolsUtil.ParseArgumentsJson(invApp, arguments, out var parseError);
                    if (parseError != null)
                        return (ETxnStatus.Abort, RuleError(rule_name, parseError, checkedOnly: false));
                }

                if (res.IsExternal)
                {
                    // Copied into a local so the delegate captures a non-null string instead of
                    // reading res later.
                    string resolvedPath = res.ResolvedPath!;
                    // The delegate picks the with-arguments call only when argMap is set, and runs
                    // the resolved file path for external rules.
                    return RunRuleExecution(res.ILogic!, res.Doc, res.DocName, rule_name, argMap, log,
                        (i, d) => argMap is null
                            ? i.RunExternalRule(d, resolvedPath)
                            : i.RunExternalRuleWithArguments(d, resolvedPath, argMap),
                        res.RuleIsActive);
                }

                // The internal delegate runs the rule by the trimmed rule_name in res.Doc, which
                // resolution guarantees is non-null for internal rules.
                return RunRuleExecution(res.ILogic!, res.Doc, res.DocName, rule_name, argMap, log,
                    (i, d) => argMap is null
                        ? i.RunRule(d, rule_name)
                        : i.RunRuleWithArguments(d, rule_name, argMap),
                    res.RuleIsActive);
            }, txnName);
        }

        /// <summary>
        /// Resolves the rule the same way a run does, then calls RunAuthoritativeSecurityCheck
        /// instead of executing and maps the outcome into a RunRuleResult with CheckedOnly true.
        /// Once resolution has succeeded the lambda returns Commit even when the check failed; the
        /// verdict travels in Success and CheckSucceeded instead. Only resolution failures return
        /// Abort.
        /// </summary>
        private static Result<RunRuleResult> RunILogicRuleSecurityCheckOnly(
            string filePath,
            string modelStateName,
            string ruleName,
            string location,
            string directory,
            string txnName)
        {
            return InventorContext.InvokeTransaction<Result<RunRuleResult>>(invApp =>
            {
                var log = LoggerService.Get("iLogicTools");
                var res = ResolveRule(invApp, filePath, modelStateName, ruleName, location, directory, checkedOnly: true, log);
                if (res.Failed) return (ETxnStatus.Abort, res.Error!);

                // For an external rule RuleObj is null and ResolvedPath is set; for an internal
                // rule it is the other way round.
                var outcome = ILogicExecutor.RunAuthoritativeSecurityCheck(
                    res.ILogic!, res.IsExternal, res.RuleObj, res.ResolvedPath, res.Doc, ruleName);

                // Text and success are derived separately: CheckSucceeded drives Success and
                // Error, while BuildSecurityCheckMessage picks the text, so a passing check with
                // flagged items reports Success true with a flagged-count message.
                string message = BuildSecurityCheckMessage(outcome);
                bool succeeded = outcome.CheckSucceeded;
                // Compile fields are copied from the outcome so a caller can tell a compile
                // failure from a flagged-item result.
                var data = new RunRuleResult
                {
                    Success = succeeded,
                    RuleName = ruleName,
                    IsActive = res.RuleIsActive,
                    CheckedOnly = true,
                    CheckSucceeded = succeeded,
                    FlaggedItems = outcome.FlaggedItems,
                    CompileRequired = outcome.CompileRequired,
                    CompileSucceeded = outcome.CompileSucceeded,
                    CompileErrors = outcome.CompileErrors,
                    Error = succeeded ? null : message
                };

                return (ETxnStatus.Commit, new Result<RunRuleResult>
                {
                    Success = succeeded,
                    Message = message,
                    Data = data
                });
            }, txnName);
        }

        /// <summary>
        /// Builds a failed RunRuleResult with the message placed in both Result.Message and
        /// Data.Error, so callers see the same text at either level; checkedOnly records which mode
        /// produced the failure.
        /// </summary>
        private static Result<RunRuleResult> RuleError(string ruleName, string message, bool checkedOnly)
        {
            return new Result<RunRuleResult>
            {
                Success = false,
                Message = message,
                Data = new RunRuleResult { Success = false, RuleName = ruleName, Error = message, CheckedOnly = checkedOnly }
            };
        }

        /// <summary>
        /// Carries ResolveRule's outcome into the lambda that called it: either Error is set and
        /// the rest is partial, or the document, automation and rule target are filled in. Failed
        /// is derived from Error, so setting Error is the only way to mark a failure.
        /// </summary>
        private sealed class RuleResolution
        {
            public Document? Doc { get; set; }
            public IiLogicAutomation? ILogic { get; set; }
            /// <summary>
            /// Empty when no document was resolved, which resolution allows only for external
            /// rules.
            /// </summary>
            public string DocName { get; set; } = "";
            /// <summary>
            /// Decided from location alone at construction; external rules then use ResolvedPath
            /// and internal ones use RuleObj.
            /// </summary>
            public bool IsExternal { get; set; }
            public string? ResolvedPath { get; set; }
            /// <summary>
            /// Defaults to true, so external rules, and internal rules whose IsActive cannot be
            /// read, report active.
            /// </summary>
            public bool RuleIsActive { get; set; } = true;
            public iLogicRule? RuleObj { get; set; }
            public Result<RunRuleResult>? Error { get; set; }
            public bool Failed => Error is not null;
        }

        /// <summary>
        /// Resolves document, automation and rule target for a run or a security check, returning
        /// at the first failure with Error set. The document comes first, then automation, then
        /// either an external path or an internal GetRule lookup. checkedOnly only flows into the
        /// error results and does not change how resolution proceeds.
        /// </summary>
        private static RuleResolution ResolveRule(
            global::Inventor.Application invApp,
            string filePath,
            string modelStateName,
            string ruleName,
            string location,
            string directory,
            bool checkedOnly,
            Microsoft.Extensions.Logging.ILogger log)
        {
            // Any location other than 'external' is handled as internal here.
            var r = new RuleResolution { IsExternal = location == "external" };

            // For external rules, a missing document is fine — external rules may
            // legitimately run with no document. Skip the hard-fail when no filePath.
            Document? doc = DocumentUtil.FileName2Doc(filePath, modelStateName, createIfNotOpened: false);
            // A path that gives no document fails external rules too.
            if (doc == null && (!r.IsExternal || !string.IsNullOrWhiteSpace(filePath)))
            {
                r.Error = RuleError(ruleName, ILogicExecutor.BuildDocumentNotFoundMessage(filePath), checkedOnly);
                return r;
            }

            IiLogicAutomation? ilogic = ILogicExecutor.GetILogicAutomation(invApp, out string? automationError);
            if (ilogic == null)
            {
                r.Error = RuleError(ruleName, automationError!, checkedOnly);
                return r;
            }

            // These fields are filled only after both checks pass, so a failed resolution leaves
            // Doc and ILogic null.
            r.Doc = doc;
            r.ILogic = ilogic;
            // With no document the name is empty, and the run log then shows an empty document
            // name.
            r.DocName = doc != null ? Path.GetFileName(doc.FullFileName) : "";

            if (r.IsExternal)
            {
                // First check manually-added rules, then directory-based resolution
                var (fromManual, manualError) = ILogicToolsUtil.FindManuallyAddedRule(invApp, ruleName, directory);
                // Same order as the read tool: a manually-added match wins over a same-named file
                // in a configured directory.
                if (manualError != null)
                {
                    r.Error = RuleError(ruleName, manualError, checkedOnly);
                    return r;
                }

                string? resolvedPath = fromManual;
                if (resolvedPath == null)
                {
                    string defaultExt = ILogicExecutor.GetDefaultExternalRuleExtension(invApp);
                    var scannedDirs = ILogicExecutor.GetExternalRuleDirectories(invApp);
                    var (fromDir, resolveError) = ILogicToolsUtil.ResolveExternalRulePath(ruleName, directory, scannedDirs, defaultExt);
                    if (resolveError != null)
                    {
                        r.Error = RuleError(ruleName, resolveError, checkedOnly);
                        return r;
                    }
                    resolvedPath = fromDir!;
                }

                // This check also catches a manually-added entry whose file was removed from disk.
                if (!File.Exists(resolvedPath))
                {
                    r.Error = RuleError(ruleName, $"External rule file not found: {resolvedPath}", checkedOnly);
                    return r;
                }

                // External resolution returns here without touching RuleObj or RuleIsActive, which
                // keeps its default of true.
                r.ResolvedPath = resolvedPath;
                return r;
            }

            iLogicRule? ruleObj = null;
            try
            {
                // doc is non-null here, since the internal path already failed when no document
                // was found.
                ruleObj = ilogic.GetRule(doc!, ruleName);
            }
            catch (COMException ex)
            {
                // A COMException is logged and treated as a missing rule, which produces the
                // not-found message below.
                log.LogWarning(ex, "GetRule COM exception for '{RuleName}'", ruleName);
            }

            if (ruleObj == null)
            {
                // This overload receives the automation and document rather than an enumerated
                // list of rules.
                r.Error = RuleError(ruleName, ILogicExecutor.BuildRuleNotFoundMessage(ilogic, doc!, ruleName, r.DocName), checkedOnly);
                return r;
            }

            r.RuleObj = ruleObj;
            // A failure reading IsActive falls back to true instead of failing resolution.
            try { r.RuleIsActive = ruleObj.IsActive; } catch { r.RuleIsActive = true; }
            return r;
        }

        /// <summary>
        /// Picks one summary line by precedence: checker unavailable, then a failed check carrying
        /// error text, then a compile failure, then flagged items, otherwise "Success". Example: a
        /// passing check with two flagged items gives "Security check found 2 flagged item(s)"; a
        /// failed compile with three errors gives "Compile failed during security check (3
        /// error(s))".
        /// </summary>
        private static string BuildSecurityCheckMessage(ILogicExecutor.SecurityCheckOutcome outcome)
        {
            if (!outcome.CheckerAvailable)
            {
                return "Security checker unavailable";
            }

            // A failed check with empty error text falls through to the compile and flagged-item
            // branches below.
            if (!outcome.CheckSucceeded && !string.IsNullOrEmpty(outcome.Error))
            {
                return outcome.Error!;
            }

            if (outcome.CompileSucceeded == false)
            {
                // A null CompileErrors list is counted as zero errors.
                return $"Compile failed during security check ({outcome.CompileErrors?.Count ?? 0} error(s))";
            }

            if (outcome.FlaggedItems != null && outcome.FlaggedItems.Count > 0)
            {
                return $"Security check found {outcome.FlaggedItems.Count} flagged item(s)";
            }

            return "Success";
        }

        /// <summary>
        /// Runs one rule through the supplied delegate and turns the outcome into a transaction
        /// status and a result, in the same capture, silence, clear, run and collect order as
        /// ExecuteILogicCode. It returns Commit only when the delegate returns 0; a non-zero code
        /// or any exception returns Abort. isActive is copied into every result, so callers see the
        /// rule's active state whatever happened.
        /// </summary>
        private static (ETxnStatus, Result<RunRuleResult>) RunRuleExecution(
            IiLogicAutomation ilogic,
            Document? doc,
            string docName,
            string ruleName,
            NameValueMap? argMap,
            Microsoft.Extensions.Logging.ILogger log,
            Func<IiLogicAutomation, Document, int> runFunc,
            bool isActive = true)
        {
            // Sampled before the run, so DocumentModified means clean before and dirty after; with
            // no document it stays false.
            bool wasDirty = doc != null && doc.Dirty;

            // Capture begins outside the try so the finally below can always hand the same session
            // to RestoreLogCapture.
            ILogicExecutor.LogCaptureSession session = ILogicExecutor.BeginLogCapture(ilogic);
            try
            {
                using (new SilentOperationScope(ilogic))
                {
                    // Cleared just before the run so failure details come from after this point.
                    ILogicExecutor.ClearExceptionLog(ilogic);
                    log.LogInformation("run_ilogic_rule: running '{RuleName}' in '{DocName}'", ruleName, docName);
                    var sw = Stopwatch.StartNew();
                    // doc may be null for an external rule run with no document open; it is passed
                    // to the delegate as is.
                    int execResult = runFunc(ilogic, doc!);
                    sw.Stop();
                    long execMs = sw.ElapsedMilliseconds;

                    // Collected before the result code is checked, so both the failure and the
                    // success result carry the Logger output.
                    var runLogs = ILogicExecutor.EndLogCapture(ilogic, session);

                    if (execResult != 0)
                    {
                        string errMsg = ILogicExecutor.CaptureExceptionDetails(ilogic, out int errLineNum, out string? errType);
                        // Example: rule "Main" returning 2 with no captured exception text reports
                        // "iLogic rule 'Main' failed with code 2".
                        string topMsg = !string.IsNullOrEmpty(errMsg) ? errMsg : $"iLogic rule '{ruleName}' failed with code {execResult}";
                        return (ETxnStatus.Abort, new Result<RunRuleResult>
                        {
                            Success = false,
                            Message = topMsg,
                            Data = new RunRuleResult
                            {
                                Success = false,
                                RuleName = ruleName,
                                IsActive = isActive,
                                ExecutionTimeMs = execMs,
                                Error = topMsg,
                                ErrorLineNumber = errLineNum,
                                ErrorType = errType,
                                LogMessages = runLogs
                            }
                        });
                    }

                    bool docModified = doc != null && doc.Dirty && !wasDirty;
                    var data = new RunRuleResult
                    {
                        Success = true,
                        RuleName = ruleName,
                        IsActive = isActive,
                        ExecutionTimeMs = execMs,
                        LogMessages = runLogs,
                        DocumentModified = docModified
                    };
                    // The only Commit in this method; every other exit returns Abort.
                    return (ETxnStatus.Commit, new Result<RunRuleResult> { Success = true, Message = "Success", Data = data });
                }
            }
            catch (Exception ex)
            {
                // The catch result carries no logs or timing, because the exception may have come
                // before either was recorded.
                string errMsg = "Exception during iLogic rule '" + ruleName + "' execution: " + ex.Message;
                log.LogError(ex, errMsg);
                return (ETxnStatus.Abort, new Result<RunRuleResult>
                {
                    Success = false,
                    Message = errMsg,
                    Data = new RunRuleResult { Success = false, RuleName = ruleName, IsActive = isActive, Error = errMsg }
                });
            }
            finally
            {
                // Runs after every return or exception above, restoring capture even when
                // EndLogCapture was never reached.
                ILogicExecutor.RestoreLogCapture(ilogic, session);
            }
        }

        /// <summary>
        /// Creates an internal rule in a document inside a transaction, or an external rule file on
        /// disk outside any transaction. Existing rules are not overwritten: an existing target
        /// file or a rule returned by GetRule fails the call. After creation the rule is compiled
        /// in a silent scope; compile errors are reported but do not undo the creation, and a
        /// compile attempt that throws leaves CompileSuccess null and the message "Success".
        /// </summary>
        [McpServerTool(Name = "create_ilogic_rule"), Description(
            "Creates a new iLogic rule. For internal rules, adds the rule to the Inventor document. For external rules, creates a new file (.iLogicVb, .vb, or .txt) on disk; the extension comes from rule_name when it includes a recognized extension, otherwise the user's configured default extension is appended.\r\n" +
            "This is a CREATE-ONLY operation — if a rule with the given name already exists, it returns an error. To update an existing rule, use edit_ilogic_rule.\r\n" +
            "The rule is compiled (validated) but NOT executed on creation. Compile errors are returned in the response (compile_success/compile_errors fields) but do not prevent creation — the rule is still saved. Use run_ilogic_rule to run it afterward.\r\n" +
            "By default, external rules are created in one of the configured external rule directories. To create a NEW rule file at an arbitrary directory and register it in the manually-added list (iLogicOptions.ExternalRuleFileNames, listed with is_manually_added=true), set is_manually_added=true.\r\n" +
            "LIMITATION: This tool cannot register a PRE-EXISTING file in the manually-added list. If the user wants an existing rule file (already on disk) to appear as a manually-added external rule, instruct them to add it themselves via Inventor's iLogic UI: in the iLogic browser, right-click 'External Rules' → 'Add External Rule…' → pick the file. Calling this tool with is_manually_added=true on a path that already exists returns an error.\r\n" +
            "This permanently modifies the document (internal) or creates a file (external). Do NOT use this to simply run/test code — use execute_ilogic_code instead.\r\n" +
            "Clone workflow: to clone an existing rule, read its source with read_ilogic_rule, then call create_ilogic_rule with a new rule_name.\r\n\r\n" +
            "IMPORTANT: Before writing iLogic rule code for the FIRST time in this session, call " +
            "get_ilogic_code_guidance ONCE to get the required coding patterns, workflow steps, and best practices. The guidance is static — do " +
            "NOT call it again on subsequent iLogic requests; reuse what you already retrieved."
        )]
        public static Result<CreateRuleResult> CreateILogicRule(
            [Description("Full path to the Inventor document (for internal rules). If empty, uses the active document.")]
            string filePath = "",
            [Description("Optional Model State name (for internal rules).")]
            string modelStateName = "",
            [Description("Rule name (internal) or file name (external). If the name has no recognized extension (.iLogicVb, .vb, .txt), the user's configured default extension is appended.")]
            string rule_name = "",
            [Description("Full VB.NET rule body.")]
            string rule_text = "",
            [Description("Where to create the rule: 'internal' (document rule) or 'external' (disk file with .iLogicVb/.vb/.txt extension).")]
            string location = "internal",
            [Description("For external rules (default): target directory path; must be one of the configured external rule directories. For manually-added rules (is_manually_added=true): any existing directory; the path is registered in iLogicOptions.ExternalRuleFileNames.")]
            string directory = "",
            [Description("External rules only. When true, creates a NEW file at the user-specified directory (any existing directory) and registers it in the manually-added external rule list (iLogicOptions.ExternalRuleFileNames). When false (default), the directory must be one of the configured external rule directories. This flag does NOT register pre-existing files — that workflow is not supported by this tool; instruct the user to add the existing file via Inventor's iLogic UI (right-click 'External Rules' → 'Add External Rule…').")]
            bool is_manually_added = false)
        {
            if (string.IsNullOrWhiteSpace(rule_name))
            {
                return new Result<CreateRuleResult> { Success = false, Message = "rule_name is required" };
            }
            // Both name and text must be non-blank; whitespace-only rule_text is rejected here,
            // while the edit tool accepts any non-empty text.
            if (string.IsNullOrWhiteSpace(rule_text))
            {
                return new Result<CreateRuleResult> { Success = false, Message = "rule_text is required" };
            }

            rule_name = rule_name.Trim();
            location = (location ?? "internal").Trim().ToLowerInvariant();

            // Checked after location normalization, so " External " with the flag passes.
            if (is_manually_added && location != "external")
            {
                return new Result<CreateRuleResult>
                {
                    Success = false,
                    Message = "is_manually_added=true is only valid for external rules"
                };
            }

            // Computed before branching, but only the internal path passes it to a transaction.
            string txnName = ILogicToolsUtil.GetToolTxnName(MethodInfo.GetCurrentMethod()!, Module.TxnNames);

            if (location == "external")
            {
                // External creation runs under Invoke with no transaction, so the file write and
                // any configuration entry sit outside document undo.
                return InventorContext.Invoke<Result<CreateRuleResult>>(invApp =>
                {
                    // The default extension is read once here and used by whichever branch builds
                    // the target path.
                    string defaultExt = ILogicExecutor.GetDefaultExternalRuleExtension(invApp);

                    string targetPath;
                    if (is_manually_added)
                    {
                        // The manually-added branch accepts any existing directory, with no check
                        // against the configured list, and skips the automation check the other
                        // branch makes.
                        if (string.IsNullOrWhiteSpace(directory))
                        {
                            return new Result<CreateRuleResult>
                            {
                                Success = false,
                                Message = "directory is required when is_manually_added=true"
                            };
                        }

                        string targetDir = directory.Trim();
                        if (!Directory.Exists(targetDir))
                        {
                            return new Result<CreateRuleResult>
                            {
                                Success = false,
                                Message = "Directory does not exist: " + targetDir
                            };
                        }

                        // Normalization works against the default extension; an extError fails the
                        // call before any path is built.
                        string normalized = ILogicToolsUtil.NormalizeExternalFileName(rule_name, defaultExt, out string? extError);
                        if (extError != null)
                        {
                            return new Result<CreateRuleResult>
                            {
                                Success = false,
                                Message = extError
                            };
                        }

                        // Example: directory D:\Work and a normalized name "Brackets.txt" give
                        // D:\Work\Brackets.txt.
                        targetPath = Path.Combine(targetDir, normalized);
                    }
                    else
                    {
                        // Automation availability is confirmed before resolving against the
                        // configured directories, even though the resolver itself does not take
                        // it.
                        if (ILogicExecutor.GetILogicAutomation(invApp, out string? automationError) == null)
                        {
                            return new Result<CreateRuleResult>
                            {
                                Success = false,
                                Message = automationError!
                            };
                        }

                        var scannedDirs = ILogicExecutor.GetExternalRuleDirectories(invApp);
                        // The resolver picks the target among the configured directories and
                        // returns an error text when it cannot.
                        var (resolvedPath, resolveError) = ILogicToolsUtil.ResolveExternalRulePath(rule_name, directory, scannedDirs, defaultExt);
                        if (resolveError != null)
                        {
                            return new Result<CreateRuleResult>
                            {
                                Success = false,
                                Message = resolveError
                            };
                        }

                        targetPath = resolvedPath!;
                    }

                    if (File.Exists(targetPath))
                    {
                        // The manually-added wording also says a pre-existing file cannot be
                        // registered by this tool, which is why an existing path is refused there.
                        string existsMsg = is_manually_added
                            ? $"External rule file already exists: {targetPath}. To update its content, use edit_ilogic_rule. To register a pre-existing file in the manually-added list, the user must add it via Inventor's iLogic UI (right-click 'External Rules' → 'Add External Rule…')."
                            : $"External rule file already exists: {targetPath}. Use edit_ilogic_rule to update it.";
                        return new Result<CreateRuleResult>
                        {
                            Success = false,
                            Message = existsMsg
                        };
                    }

                    string? targetDirParent = Path.GetDirectoryName(targetPath);
                    // Checked separately from the directory itself, because a subfolder-relative
                    // name such as "Geometry\CreateSketch.txt" can point into a subfolder that
                    // does not exist; no folders are created.
                    if (!Directory.Exists(targetDirParent))
                    {
                        return new Result<CreateRuleResult>
                        {
                            Success = false,
                            Message = "External rule directory does not exist: " + targetDirParent
                        };
                    }

                    try
                    {
                        // Encoding.UTF8 with File.WriteAllText writes a byte-order mark ahead of
                        // the text.
                        File.WriteAllText(targetPath, rule_text, Encoding.UTF8);
                    }
                    catch (Exception ex)
                    {
                        return new Result<CreateRuleResult>
                        {
                            Success = false,
                            Message = "Failed to create file: " + ex.Message
                        };
                    }

                    if (is_manually_added)
                    {
                        // If registration fails the new file is deleted so no unlisted file is
                        // left behind; a failed delete is only logged, and the call reports
                        // failure either way.
                        if (!ILogicExecutor.AddManuallyAddedExternalRuleFile(invApp, targetPath))
                        {
                            // Roll back file creation
                            try { File.Delete(targetPath); } catch (Exception rbEx) { LoggerService.Get("iLogicTools").LogWarning(rbEx, "Failed to roll back file after manually-added registration error: {Path}", targetPath); }
                            return new Result<CreateRuleResult>
                            {
                                Success = false,
                                Message = "Created file but failed to register it in the manually-added external rule list: " + targetPath
                            };
                        }
                    }

                    // Both stay null unless a compile result is obtained, which is what keeps the
                    // message at "Success" when compiling is skipped or throws.
                    bool? compileSuccess = null;
                    List<CompileErrorInfo>? compileErrors = null;
                    try
                    {
                        // Automation is fetched again because the manually-added branch never
                        // fetched it; when unavailable the compile is skipped and CompileSuccess
                        // stays null.
                        var il = ILogicExecutor.GetILogicAutomation(invApp, out _);
                        if (il != null)
                        {
                            using (new SilentOperationScope(il))
                            {
                                // The third element of the compile result is discarded, and an
                                // empty error list is stored as null rather than as an empty list.
                                var (succ, errs, _) = ILogicExecutor.ExtractCompileResult(il.CompileExternalRule(targetPath));
                                compileSuccess = succ;
                                compileErrors = errs.Count > 0 ? errs : null;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        LoggerService.Get("iLogicTools").LogWarning(ex, "CompileExternalRule failed for '{Path}' after creation", targetPath);
                    }

                    // Example: a compile with two errors gives "Rule created with 2 compile
                    // error(s)" while Success stays true.
                    string msg = compileSuccess == false
                        ? $"Rule created with {compileErrors?.Count ?? 0} compile error(s)"
                        : "Success";

                    return new Result<CreateRuleResult>
                    {
                        Success = true,
                        Message = msg,
                        Data = new CreateRuleResult
                        {
                            RuleName = Path.GetFileName(targetPath),
                            Action = "created",
                            Location = "external",
                            Directory = Path.GetDirectoryName(targetPath),
                            FullPath = targetPath,
                            IsManuallyAdded = is_manually_added,
                            CompileSuccess = compileSuccess,
                            CompileErrors = compileErrors
                        }
                    };
                });
            }

            return InventorContext.InvokeTransaction<Result<CreateRuleResult>>(invApp =>
            {
                var log = LoggerService.Get("iLogicTools");

                // Internal creation needs a document; unlike execute_ilogic_code there is no
                // fallback to working without one.
                Document? doc = DocumentUtil.FileName2Doc(filePath, modelStateName, createIfNotOpened: false);
                if (doc == null)
                {
                    string message = ILogicExecutor.BuildDocumentNotFoundMessage(filePath);
                    return (ETxnStatus.Abort, new Result<CreateRuleResult>
                    {
                        Success = false,
                        Message = message
                    });
                }

                IiLogicAutomation? ilogic = ILogicExecutor.GetILogicAutomation(invApp, out string? automationError);
                if (ilogic == null)
                {
                    return (ETxnStatus.Abort, new Result<CreateRuleResult>
                    {
                        Success = false,
                        Message = automationError!
                    });
                }

                // Only the file name is used in messages and the result.
                string documentName = Path.GetFileName(doc.FullFileName);

                // Check if rule already exists — GetRule does exact matching (case-sensitive)
                iLogicRule? existingRule = null;
                // A COMException from the lookup is taken to mean the rule is absent, leaving
                // existingRule null.
                try
                {
                    existingRule = ilogic.GetRule(doc, rule_name);
                }
                catch (COMException) { /* rule doesn't exist */ }

                // An existing rule aborts the transaction before anything is added.
                if (existingRule != null)
                {
                    return (ETxnStatus.Abort, new Result<CreateRuleResult>
                    {
                        Success = false,
                        Message = $"Rule '{rule_name}' already exists in document '{documentName}'. Use edit_ilogic_rule to update it."
                    });
                }

                try
                {
                    // The rule is added without running; only the compile below touches its code,
                    // and only to check it.
                    ilogic.AddRuleWithoutRunning(doc, rule_name, rule_text);
                    log.LogInformation("create_ilogic_rule: created rule '{RuleName}' in '{DocName}'", rule_name, documentName);

                    // Compile silently so compile_success reflects the actual compile result.
                    // Errors are cosmetic — bail on exception rather than failing the whole op.
                    bool? compileSuccess = null;
                    // An empty error list is stored as null, as on the external branch.
                    List<CompileErrorInfo>? compileErrors = null;
                    try
                    {
                        // The compile runs inside the transaction, after the rule has been added,
                        // so it checks the text as stored.
                        using (new SilentOperationScope(ilogic))
                        {
                            var (succ, errs, _) = ILogicExecutor.ExtractCompileResult(ilogic.CompileRule(doc, rule_name));
                            compileSuccess = succ;
                            compileErrors = errs.Count > 0 ? errs : null;
                        }
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "CompileRule failed for '{RuleName}' after creation", rule_name);
                    }

                    string msg = compileSuccess == false
                        ? $"Rule created with {compileErrors?.Count ?? 0} compile error(s)"
                        : "Success";

                    var data = new CreateRuleResult
                    {
                        RuleName = rule_name,
                        Action = "created",
                        Location = "internal",
                        Document = documentName,
                        CompileSuccess = compileSuccess,
                        CompileErrors = compileErrors
                    };
                    // Commit is returned even when compilation failed, so the rule stays in the
                    // document with its errors.
                    return (ETxnStatus.Commit, new Result<CreateRuleResult>
                    {
                        Success = true,
                        Message = msg,
                        Data = data
                    });
                }
                catch (Exception ex)
                {
                    // An exception from adding the rule aborts the transaction; compile exceptions
                    // are caught above and never reach this handler.
                    string errMsg = "Exception during create_ilogic_rule for '" + rule_name + "': " + ex.Message;
                    log.LogError(ex, errMsg);
                    return (ETxnStatus.Abort, new Result<CreateRuleResult>
                    {
                        Success = false,
                        Message = errMsg
                    });
                }
            }, txnName);
        }

        /// <summary>
        /// Applies any mix of new source, active state and rename to one rule. External rules are
        /// changed on disk under Invoke: the file is rewritten, then renamed, and for
        /// manually-added rules the configuration entry is replaced, with the rename rolled back if
        /// that fails. Internal rules are changed through the rule object inside a transaction, in
        /// the order text, active state, name. Changes lists each applied step, for example
        /// ["source_updated", "renamed_to:New.txt"].
        /// </summary>
        [McpServerTool(Name = "edit_ilogic_rule"), Description(
            "Modifies an existing iLogic rule. At least one of rule_text, is_active, or new_name must be provided.\r\n" +
            "For internal rules: can update source code, toggle active state (suppress/unsuppress), and rename.\r\n" +
            "For external rules (directory-based or manually-added): can update source code and rename the file. is_active is not supported for external rules.\r\n" +
            "For manually-added external rules, new_name renames the file in place (same directory as the original); it cannot relocate the rule to a different directory. The ExternalRuleFileNames entry is updated to point at the renamed file.\r\n" +
            "To temporarily disable an internal rule without deleting it, set is_active=false (preserving the rule for later re-activation).\r\n" +
            "Multiple operations can be applied in a single call (e.g., rename + update source).\r\n" +
            "INTERNAL RENAME PRESERVES REFERENCES: Renaming an internal rule uses the native iLogic rename, which preserves the rule's internal identity and rewires references that point at the rule by name — event triggers (Document Open/Close, Before/After Save, parameter changes, etc.) and iLogic Form button bindings continue to work after the rename. Rule options (IsActive, AutomaticOnParamChange, FireDependentImmediately, SilentOperation) and codeblocks structure are preserved.\r\n" +
            "CODEBLOCKS LIMITATION: For internal rules whose source is authored as codeblocks (rule.IsCodeblocks=true, as set in the iLogic Rule Editor's block view), rule_text cannot be updated and will return an error. is_active and new_name still work on codeblocks rules.\r\n" +
            "CONFIRMATION GUIDANCE: Before calling this tool, warn the user that the existing iLogic rule will be overwritten or modified and ask the user for confirmation. For internal rules, explain that the change is made inside an Inventor transaction and is undoable with Inventor Undo while the document remains open. For external rules, explain that the external iLogic files are automatically saved and have no undo history.\r\n" +
            "DUPLICATE NAMES: A rule name can appear in multiple places — e.g., both as an internal document rule and an external file, or as external files in different directories (directory-based vs manually-added). If you have not already listed rules in this session, call list_ilogic_rules_and_forms to check for duplicates. If duplicates exist, ask the user which one to edit BEFORE calling this tool, then pass the correct 'location' and 'directory' parameters to avoid editing the wrong file."
        )]
        public static Result<EditRuleResult> EditILogicRule(
            [Description("Full path to the Inventor document (for internal rules). If empty, uses the active document.")]
            string filePath = "",
            [Description("Optional Model State name (for internal rules).")]
            string modelStateName = "",
            [Description("Current rule name (internal) or file name (external, supports .iLogicVb/.vb/.txt) to edit. For external rules this may be a partial path relative to a configured directory (e.g. \"Geometry\\CreateSketch.txt\") to reach rules in subfolders.")]
            string rule_name = "",
            [Description("New source code (replaces entirely). Optional.")]
            string rule_text = "",
            [Description("Set rule active state: true to activate, false to suppress. Internal rules only. Optional.")]
            bool? is_active = null,
            [Description("Rename the rule/file to this name. Optional. For manually-added external rules, the file is renamed in its current directory; new_name cannot include a path.")]
            string new_name = "",
            [Description("Where to find the rule: 'internal' (document rule) or 'external' (file in configured directory or manually-added).")]
            string location = "internal",
            [Description("For external: which directory contains the file.")]
            string directory = "")
        {
            if (string.IsNullOrWhiteSpace(rule_name))
            {
                return new Result<EditRuleResult> { Success = false, Message = "rule_name is required" };
            }

            rule_name = rule_name.Trim();
            location = (location ?? "internal").Trim().ToLowerInvariant();

            // rule_text counts when non-empty, so whitespace-only text replaces the source, while
            // new_name needs a non-whitespace character to count.
            bool hasRuleText = !string.IsNullOrEmpty(rule_text);
            bool hasNewName = !string.IsNullOrWhiteSpace(new_name);

            // A call with nothing to change fails before any Inventor work.
            if (!hasRuleText && !is_active.HasValue && !hasNewName)
            {
                return new Result<EditRuleResult> { Success = false, Message = "At least one of rule_text, is_active, or new_name must be provided" };
            }

            // Rejected before any lookup, so nothing is written when an external edit also asks
            // for is_active.
            if (location == "external" && is_active.HasValue)
            {
                return new Result<EditRuleResult>
                {
                    Success = false,
                    Message = "is_active is not supported for external rules — external rules are files with no active-state metadata"
                };
            }

            // Only the internal path passes this name to a transaction.
            string txnName = ILogicToolsUtil.GetToolTxnName(MethodInfo.GetCurrentMethod()!, Module.TxnNames);

            if (location == "external")
            {
                return InventorContext.Invoke<Result<EditRuleResult>>(invApp =>
                {
                    // Automation is required even though the external edit itself works only on
                    // files.
                    if (ILogicExecutor.GetILogicAutomation(invApp, out string? automationError) == null)
                    {
                        return new Result<EditRuleResult>
                        {
                            Success = false,
                            Message = automationError!
                        };
                    }

                    string defaultExt = ILogicExecutor.GetDefaultExternalRuleExtension(invApp);

                    // The manually-added list is checked first, so its entry wins over a
                    // same-named file in a configured directory.
                    var (fromManual, manualError) = ILogicToolsUtil.FindManuallyAddedRule(invApp, rule_name, directory);
                    if (manualError != null)
                    {
                        return new Result<EditRuleResult> { Success = false, Message = manualError };
                    }

                    string resolvedPath;
                    // fromManual also decides later whether path separators in new_name are
                    // refused and whether the configuration is updated.
                    if (fromManual != null)
                    {
                        resolvedPath = fromManual;
                    }
                    else
                    {
                        var scannedDirs = ILogicExecutor.GetExternalRuleDirectories(invApp);
                        var (fromDir, resolveError) = ILogicToolsUtil.ResolveExternalRulePath(rule_name, directory, scannedDirs, defaultExt);
                        if (resolveError != null)
                        {
                            return new Result<EditRuleResult> { Success = false, Message = resolveError };
                        }
                        resolvedPath = fromDir!;
                    }

                    // Also catches a manually-added entry whose file is gone, before anything is
                    // written.
                    if (!File.Exists(resolvedPath))
                    {
                        return new Result<EditRuleResult>
                        {
                            Success = false,
                            Message = $"External rule file not found: {resolvedPath}"
                        };
                    }

                    var changes = new List<string>();
                    // targetPath is the file being edited and the source of any rename; parentDir
                    // is the folder the renamed file is placed in.
                    string targetPath = resolvedPath;
                    string? parentDir = Path.GetDirectoryName(resolvedPath);
                    string? renamedTo = null;

                    if (hasRuleText)
                    {
                        try
                        {
                            // Source is written before the rename, so the new text moves with the
                            // file; a later rename failure returns an error while the text already
                            // written stays in place.
                            File.WriteAllText(targetPath, rule_text, Encoding.UTF8);
                        }
                        catch (Exception ex)
                        {
                            return new Result<EditRuleResult>
                            {
                                Success = false,
                                Message = "Failed to write file: " + ex.Message
                            };
                        }
                        changes.Add("source_updated");
                    }

                    if (hasNewName)
                    {
                        // Only manually-added rules refuse path separators in new_name; the check
                        // runs before normalization.
                        if (fromManual != null)
                        {
                            // Manually-added external rules: rename within the file's current directory.
                            // Reject any path components in new_name to prevent escaping.
                            if (new_name.Contains(Path.DirectorySeparatorChar) || new_name.Contains(Path.AltDirectorySeparatorChar))
                            {
                                return new Result<EditRuleResult>
                                {
                                    Success = false,
                                    Message = "new_name must be a plain file name with no path separators for manually-added external rules."
                                };
                            }
                        }

                        // The normalized name, not the raw new_name, is used for the collision
                        // check, the move and the reported name.
                        string normalized = ILogicToolsUtil.NormalizeExternalFileName(new_name.Trim(), defaultExt, out string? extError);
                        if (extError != null)
                        {
                            return new Result<EditRuleResult> { Success = false, Message = extError };
                        }

                        string renameDir = parentDir ?? string.Empty;
                        // The new path is built in the original file's folder from the normalized
                        // name.
                        string newFilePath = Path.Combine(renameDir, normalized);

                        // An existing file at the new name blocks the rename; File.Move without
                        // overwrite would also refuse it.
                        if (File.Exists(newFilePath))
                        {
                            return new Result<EditRuleResult>
                            {
                                Success = false,
                                Message = $"Cannot rename: file '{normalized}' already exists in {renameDir}"
                            };
                        }

                        try
                        {
                            // A move failure returns an error; for a rule whose source was just
                            // written, the new text remains under the old name.
                            File.Move(targetPath, newFilePath);
                        }
                        catch (Exception ex)
                        {
                            return new Result<EditRuleResult>
                            {
                                Success = false,
                                Message = "Failed to rename file: " + ex.Message
                            };
                        }

                        // Recorded right after the move, before the configuration update, and
                        // discarded with the result if that update fails.
                        changes.Add("renamed_to:" + normalized);
                        renamedTo = normalized;

                        if (fromManual != null)
                        {
                            // Update the iLogic configuration entry to point to the new file.
                            if (!ILogicExecutor.ReplaceManuallyAddedExternalRuleFile(invApp, fromManual, newFilePath))
                            {
                                var logRollback = LoggerService.Get("iLogicTools");
                                try
                                {
                                    // The file is moved back to targetPath; a failed move back is
                                    // only logged, and the message below still reports the
                                    // rollback.
                                    File.Move(newFilePath, targetPath);
                                }
                                catch (Exception rbEx)
                                {
                                    logRollback.LogWarning(rbEx, "Failed to roll back file rename after config update failure: {NewPath} -> {OldPath}", newFilePath, targetPath);
                                }
                                return new Result<EditRuleResult>
                                {
                                    Success = false,
                                    Message = "Failed to update iLogic configuration for renamed file; rename was rolled back. Old: " + fromManual + ", New: " + newFilePath
                                };
                            }
                        }
                    }

                    // resultRuleName is the normalized new file name after a rename, otherwise the
                    // resolved file's bare name.
                    string resultRuleName = hasNewName ? renamedTo! : Path.GetFileName(resolvedPath);
                    return new Result<EditRuleResult>
                    {
                        Success = true,
                        Message = "Success",
                        Data = new EditRuleResult
                        {
                            RuleName = resultRuleName,
                            Changes = changes,
                            Location = "external",
                            Directory = parentDir
                        }
                    };
                });
            }

            // Internal rules: use the native iLogic API, so a rename keeps the rule's identity
            // and the references that point at it.
            return InventorContext.InvokeTransaction<Result<EditRuleResult>>(invApp =>
            {
                var log = LoggerService.Get("iLogicTools");

                // An internal edit needs a document; without one the transaction aborts before any
                // lookup.
                Document? doc = DocumentUtil.FileName2Doc(filePath, modelStateName, createIfNotOpened: false);
                if (doc == null)
                {
                    string message = ILogicExecutor.BuildDocumentNotFoundMessage(filePath);
                    return (ETxnStatus.Abort, new Result<EditRuleResult> { Success = false, Message = message });
                }

                IiLogicAutomation? ilogic = ILogicExecutor.GetILogicAutomation(invApp, out string? automationError);
                if (ilogic == null)
                {
                    return (ETxnStatus.Abort, new Result<EditRuleResult> { Success = false, Message = automationError! });
                }

                // Used for messages, the log line and the result's Document field.
                string documentName = Path.GetFileName(doc.FullFileName);

                // Get existing rule — GetRule does exact matching (case-sensitive)
                iLogicRule? rule = null;
                try
                {
                    // Looked up by the trimmed rule_name; unlike read_ilogic_rule, no
                    // case-insensitive enumeration is done first.
                    rule = ilogic.GetRule(doc, rule_name);
                }
                catch (COMException ex)
                {
                    log.LogWarning(ex, "GetRule COM exception for '{RuleName}'", rule_name);
                }

                // A null rule, including after a logged COMException, aborts with the not-found
                // message.
                if (rule == null)
                {
                    string message = ILogicExecutor.BuildRuleNotFoundMessage(ilogic, doc, rule_name, documentName);
                    return (ETxnStatus.Abort, new Result<EditRuleResult> { Success = false, Message = message });
                }

                // Any exception from the assignments below aborts the transaction; steps already
                // applied in this call belong to that same transaction.
                try
                {
                    var changes = new List<string>();
                    string resultRuleName = rule_name;

                    if (hasRuleText)
                    {
                        rule.Text = rule_text;
                        changes.Add("source_updated");
                    }

                    if (is_active.HasValue)
                    {
                        rule.IsActive = is_active.Value;
                        // bool.ToString gives "False", lowered here, so is_active false records
                        // "is_active:false".
                        changes.Add("is_active:" + is_active.Value.ToString().ToLowerInvariant());
                    }

                    if (hasNewName)
                    {
                        // Check if the target name already exists
                        string trimmedNewName = new_name.Trim();
                        // Renaming to the identical name skips the collision lookup, since GetRule
                        // would find the rule itself; the assignment below still runs and is
                        // recorded.
                        if (!string.Equals(trimmedNewName, rule_name, StringComparison.Ordinal))
                        {
                            iLogicRule? collision = null;
                            try
                            {
                                collision = ilogic.GetRule(doc, trimmedNewName);
                            }
                            catch (COMException) { /* rule doesn't exist — collision stays null */ }

                            if (collision != null)
                            {
                                return (ETxnStatus.Abort, new Result<EditRuleResult>
                                {
                                    Success = false,
                                    Message = $"Cannot rename: rule '{trimmedNewName}' already exists in document '{documentName}'"
                                });
                            }
                        }

                        // The rename goes through the rule object's Name rather than deleting and
                        // re-adding the rule.
                        rule.Name = trimmedNewName;
                        changes.Add("renamed_to:" + trimmedNewName);
                        resultRuleName = trimmedNewName;
                    }

                    // The log shows the final name and every change applied, joined by commas.
                    log.LogInformation("edit_ilogic_rule: edited rule '{RuleName}' in '{DocName}': {Changes}", resultRuleName, documentName, string.Join(", ", changes));
                    var data = new EditRuleResult
                    {
                        RuleName = resultRuleName,
                        Changes = changes,
                        Location = "internal",
                        Document = documentName
                    };
                    // Commit keeps all applied changes together in one transaction.
                    return (ETxnStatus.Commit, new Result<EditRuleResult> { Success = true, Message = "Success", Data = data });
                }
                catch (Exception ex)
                {
                    // The rule name in the message is the one requested, not any new name.
                    string errMsg = "Exception during edit_ilogic_rule for '" + rule_name + "': " + ex.Message;
                    log.LogError(ex, errMsg);
                    return (ETxnStatus.Abort, new Result<EditRuleResult> { Success = false, Message = errMsg });
                }
            }, txnName);
        }

        /// <summary>
        /// Deletes by kind: a manually-added external rule is removed from the configuration and
        /// optionally sent to the Recycle Bin, a directory-based external file goes to the Recycle
        /// Bin, and an internal rule is removed through DeleteRule inside a transaction. External
        /// work runs under Invoke with no transaction. A manually-added match takes priority, so a
        /// same-named file in a configured directory is untouched when one is found.
        /// </summary>
        [McpServerTool(Name = "delete_ilogic_rule"), Description(
            "Deletes an iLogic rule. Reversibility depends on the kind of rule:\r\n" +
            "- Internal rules: removes the rule from the Inventor document inside an Inventor transaction — undoable via Inventor's Undo (Ctrl+Z) until the document is closed.\r\n" +
            "- Directory-based external rules: moves the rule file (.iLogicVb, .vb, .txt) to the Windows Recycle Bin. It is not removed permanently; the user can restore it from the Recycle Bin (but it cannot be undone via Inventor's Undo).\r\n" +
            "- Manually-added external rules (is_manually_added=true in listing): by default removes the entry from the iLogic configuration (iLogicOptions.ExternalRuleFileNames) WITHOUT deleting the physical file — the file stays on disk for archival or manual re-addition. Set delete_file=true to also move the file to the Windows Recycle Bin (restorable from there).\r\n" +
            "To temporarily disable an internal rule instead of deleting it, use edit_ilogic_rule with is_active=false.\r\n" +
            "CONFIRMATION GUIDANCE: Always confirm with the user before calling. Describe the real consequence per case — for internal rules, that Inventor's Undo can reverse the deletion (do NOT call it \"permanent\" or \"unrecoverable\"); for any external file deletion, that the file will be moved to the Windows Recycle Bin and can be restored from there (do NOT call it \"permanent\"). For manually-added external rules, also ask whether they want delete_file=true (move the file to the Recycle Bin) or delete_file=false (default — just unlist from Inventor). Do not assume either choice without confirming.\r\n" +
            "DUPLICATE NAMES: A rule name can appear in multiple places — e.g., both as an internal document rule and an external file, or as external files in different directories (directory-based vs manually-added). If you have not already listed rules in this session, call list_ilogic_rules_and_forms to check for duplicates. If duplicates exist, ask the user which one to delete BEFORE calling this tool, then pass the correct 'location' and 'directory' parameters to avoid deleting the wrong file."
        )]
        public static Result<DeleteRuleResult> DeleteILogicRule(
            [Description("Full path to the Inventor document (for internal rules). If empty, uses the active document.")]
            string filePath = "",
            [Description("Optional Model State name (for internal rules).")]
            string modelStateName = "",
            [Description("Exact name of the rule (internal) or file name (external, supports .iLogicVb/.vb/.txt) to delete. For external rules this may be a partial path relative to a configured directory (e.g. \"Geometry\\CreateSketch.txt\") to reach rules in subfolders.")]
            string rule_name = "",
            [Description("Where to find the rule: 'internal' (document rule) or 'external' (disk file with .iLogicVb/.vb/.txt extension).")]
            string location = "internal",
            [Description("For external: which directory contains the file.")]
            string directory = "",
            [Description("For manually-added external rules only. When true, deletes the physical file from disk in addition to removing it from the iLogic configuration. When false (default), only removes the reference — the file stays on disk.")]
            bool delete_file = false)
        {
            if (string.IsNullOrWhiteSpace(rule_name))
            {
                return new Result<DeleteRuleResult> { Success = false, Message = "rule_name is required" };
            }

            rule_name = rule_name.Trim();
            // Any location other than 'external' takes the internal path below.
            location = (location ?? "internal").Trim().ToLowerInvariant();

            if (location == "external")
            {
                return InventorContext.Invoke<Result<DeleteRuleResult>>(invApp =>
                {
                    if (ILogicExecutor.GetILogicAutomation(invApp, out string? automationError) == null)
                    {
                        return new Result<DeleteRuleResult>
                        {
                            Success = false,
                            Message = automationError!
                        };
                    }

                    // A non-null manualError stops the call before any file or configuration
                    // change.
                    var (fromManual, manualError) = ILogicToolsUtil.FindManuallyAddedRule(invApp, rule_name, directory);
                    if (manualError != null)
                    {
                        return new Result<DeleteRuleResult> { Success = false, Message = manualError };
                    }

                    // Manually-added rules: delete physical file (optional) + remove from iLogicOptions
                    if (fromManual != null)
                    {
                        // fileDeleted stays false when delete_file is false or the file is already
                        // gone; in the second case the configuration entry is still removed.
                        bool fileDeleted = false;
                        if (delete_file)
                        {
                            try
                            {
                                if (File.Exists(fromManual))
                                {
                                    // The file goes to the Recycle Bin before the configuration
                                    // changes, so a failure here leaves the entry in place, as the
                                    // error message states.
                                    RecycleBin.SendToRecycleBin(fromManual);
                                    fileDeleted = true;
                                }
                            }
                            catch (Exception ex)
                            {
                                return new Result<DeleteRuleResult>
                                {
                                    Success = false,
                                    Message = "Failed to move the file to the Recycle Bin (iLogic configuration was not changed): " + ex.Message + ". File path: " + fromManual
                                };
                            }
                        }

                        // Removal from the configuration happens whether or not a file was sent to
                        // the Recycle Bin.
                        if (!ILogicExecutor.RemoveManuallyAddedExternalRuleFile(invApp, fromManual))
                        {
                            return new Result<DeleteRuleResult>
                            {
                                Success = false,
                                Message = "Failed to remove manually-added rule from iLogic configuration: " + fromManual
                            };
                        }

                        return new Result<DeleteRuleResult>
                        {
                            Success = true,
                            Message = "Success",
                            Data = new DeleteRuleResult
                            {
                                RuleName = Path.GetFileName(fromManual),
                                Location = "external",
                                Directory = Path.GetDirectoryName(fromManual),
                                FileDeleted = fileDeleted
                            }
                        };
                    }

                    // Directory-based: move to Recycle Bin
                    string defaultExt = ILogicExecutor.GetDefaultExternalRuleExtension(invApp);
                    var scannedDirs = ILogicExecutor.GetExternalRuleDirectories(invApp);
                    // Only reached when no manually-added rule matched, so directory resolution
                    // decides the file.
                    var (resolvedPath, resolveError) = ILogicToolsUtil.ResolveExternalRulePath(rule_name, directory, scannedDirs, defaultExt);
                    if (resolveError != null)
                    {
                        return new Result<DeleteRuleResult> { Success = false, Message = resolveError };
                    }

                    if (!File.Exists(resolvedPath))
                    {
                        return new Result<DeleteRuleResult>
                        {
                            Success = false,
                            Message = $"External rule file not found: {resolvedPath}"
                        };
                    }

                    try
                    {
                        // The file is moved to the Recycle Bin rather than deleted outright;
                        // delete_file is not consulted for directory-based rules.
                        RecycleBin.SendToRecycleBin(resolvedPath);
                    }
                    catch (Exception ex)
                    {
                        return new Result<DeleteRuleResult>
                        {
                            Success = false,
                            Message = "Failed to move file to the Recycle Bin: " + ex.Message
                        };
                    }

                    // Name and directory come from the resolved path, so a subfolder-relative
                    // request reports the bare file name and its real folder.
                    return new Result<DeleteRuleResult>
                    {
                        Success = true,
                        Message = "Success",
                        Data = new DeleteRuleResult
                        {
                            RuleName = Path.GetFileName(resolvedPath),
                            Location = "external",
                            Directory = Path.GetDirectoryName(resolvedPath)
                        }
                    };
                });
            }

            // Computed only on the internal path, after the external branch has returned.
            string txnName = ILogicToolsUtil.GetToolTxnName(MethodInfo.GetCurrentMethod()!, Module.TxnNames);

            // Internal rules: use the native iLogic API inside an Inventor transaction.
            return InventorContext.InvokeTransaction<Result<DeleteRuleResult>>(invApp =>
            {
                var log = LoggerService.Get("iLogicTools");

                // Internal deletion needs a document; without one the transaction aborts before
                // any lookup.
                Document? doc = DocumentUtil.FileName2Doc(filePath, modelStateName, createIfNotOpened: false);
                if (doc == null)
                {
                    string message = ILogicExecutor.BuildDocumentNotFoundMessage(filePath);
                    return (ETxnStatus.Abort, new Result<DeleteRuleResult> { Success = false, Message = message });
                }

                IiLogicAutomation? ilogic = ILogicExecutor.GetILogicAutomation(invApp, out string? automationError);
                if (ilogic == null)
                {
                    return (ETxnStatus.Abort, new Result<DeleteRuleResult> { Success = false, Message = automationError! });
                }

                string documentName = Path.GetFileName(doc.FullFileName);

                // GetRule does exact matching (case-sensitive)
                iLogicRule? rule = null;
                try
                {
                    rule = ilogic.GetRule(doc, rule_name);
                }
                catch (COMException ex)
                {
                    log.LogWarning(ex, "GetRule COM exception for '{RuleName}'", rule_name);
                }

                if (rule == null)
                {
                    // A null rule, including after a logged COMException, aborts with the
                    // not-found message.
                    string message = ILogicExecutor.BuildRuleNotFoundMessage(ilogic, doc, rule_name, documentName);
                    return (ETxnStatus.Abort, new Result<DeleteRuleResult> { Success = false, Message = message });
                }

                try
                {
                    // The rule was confirmed by GetRule just before, so DeleteRule receives a name
                    // known to the document.
                    ilogic.DeleteRule(doc, rule_name);
                    log.LogInformation("delete_ilogic_rule: deleted rule '{RuleName}' from '{DocName}'", rule_name, documentName);
                    var data = new DeleteRuleResult
                    {
                        RuleName = rule_name,
                        Document = documentName,
                        Location = "internal"
                    };
                    // Commit keeps the deletion within one named transaction.
                    return (ETxnStatus.Commit, new Result<DeleteRuleResult> { Success = true, Message = "Success", Data = data });
                }
                catch (Exception ex)
                {
                    string errMsg = "Exception during delete_ilogic_rule for '" + rule_name + "': " + ex.Message;
                    log.LogError(ex, errMsg);
                    return (ETxnStatus.Abort, new Result<DeleteRuleResult> { Success = false, Message = errMsg });
                }
            }, txnName);
        }

        /// <summary>
        /// Adds or removes one entry in the external rule directory list through ILogicExecutor,
        /// then reports the list before and after. Every input check happens before Invoke, and the
        /// change runs without a transaction. Whether anything changed is judged by comparing the
        /// two lists, so adding a directory already present, or removing one that is absent,
        /// succeeds as a reported no-op.
        /// </summary>
        [McpServerTool(Name = "manage_external_rule_directories"), Description(
            "Adds or removes a directory in the iLogic 'External Rule Directories' list (Application.iLogicOptions.ExternalRuleDirectories). " +
            "This is the configuration list shown in iLogic Configuration → External Rule Directories, and is also what " +
            "list_ilogic_rules_and_forms reports as 'directories'.\r\n\r\n" +
            "This is USER-SCOPED, APPLICATION-GLOBAL configuration — the change persists across documents and across Inventor sessions, and is NOT undoable via Inventor's Undo (Ctrl+Z). The Inventor API does not support incremental add/remove for this list; this tool internally reads the current list, mutates it, and writes the whole array back.\r\n\r\n" +
            "CONFIRMATION GUIDANCE: Always confirm with the user before calling. For 'remove', also note that other rules referencing files in that directory by relative path may fail to resolve afterward.\r\n\r\n" +
            "ORDER MATTERS: When iLogicVb.RunExternalRule is called with a relative path, iLogic searches the configured directories in their LIST ORDER. Use the 'position' parameter on 'add' to control where the new directory sits. To reorder existing entries, compose 'remove' + 'add' calls — there is no dedicated reorder action by design.\r\n\r\n" +
            "To inspect the current list before acting, call list_ilogic_rules_and_forms (its 'directories' field returns the configured external rule directories)."
        )]
        public static Result<ManageDirectoriesResult> ManageExternalRuleDirectories(
            [Description("Action: 'add' or 'remove'.")]
            string action = "",
            [Description("Absolute directory path. For 'add', the directory must exist on disk (validated). For 'remove', matched case-insensitively against the configured list.")]
            string directory = "",
            [Description("Optional. For 'add' only. Where to insert: 'start' (index 0), 'end' (append, default), or a non-negative integer index (clamped to list size). Not valid for 'remove' — returns an error if supplied.")]
            string position = "")
        {
            // Action ignores case and surrounding spaces: " Add " becomes "add".
            action = (action ?? string.Empty).Trim().ToLowerInvariant();
            position ??= string.Empty;

            if (action != "add" && action != "remove")
            {
                return new Result<ManageDirectoriesResult>
                {
                    Success = false,
                    Message = "action must be 'add' or 'remove'"
                };
            }

            // A blank directory fails before any Inventor call.
            if (string.IsNullOrWhiteSpace(directory))
            {
                return new Result<ManageDirectoriesResult>
                {
                    Success = false,
                    Message = "directory is required"
                };
            }

            // Any non-blank position with 'remove' is an error rather than being ignored.
            if (action == "remove" && !string.IsNullOrWhiteSpace(position))
            {
                return new Result<ManageDirectoriesResult>
                {
                    Success = false,
                    Message = "position is not valid for action='remove'"
                };
            }

            // insertIndex stays null when position is blank or 'end', meaning no index was
            // requested.
            int? insertIndex = null;
            if (action == "add" && !string.IsNullOrWhiteSpace(position))
            {
                // An invalid position fails before Inventor is called.
                if (!TryParseInsertPosition(position, out insertIndex, out string? posError))
                {
                    return new Result<ManageDirectoriesResult>
                    {
                        Success = false,
                        Message = posError!
                    };
                }
            }

            return InventorContext.Invoke(invApp =>
            {
                var log = LoggerService.Get("iLogicTools");

                // Pass through user input — Path.GetFullPath on e.g. "//server/share" mangles the UNC prefix.
                string trimmedDir = directory.Trim();

                bool ok;
                List<string> before;
                List<string> after;
                string? error;

                if (action == "add")
                {
                    // Each helper reports success, the list before and after, and an error text
                    // through out parameters.
                    ok = ILogicExecutor.AddExternalRuleDirectory(invApp, trimmedDir, insertIndex, out before, out after, out error);
                }
                else
                {
                    ok = ILogicExecutor.RemoveExternalRuleDirectory(invApp, trimmedDir, out before, out after, out error);
                }

                if (!ok)
                {
                    // A failure with no error text gets a generic message.
                    return new Result<ManageDirectoriesResult>
                    {
                        Success = false,
                        Message = error ?? "Failed to update external rule directories"
                    };
                }

                // Case-insensitive and order-sensitive, so an entry differing only in case from an
                // existing one does not count as a change.
                bool changed = !ListsEqualCaseInsensitive(before, after);
                string normalizedDir;
                // normalizedDir is for reporting and logging only; the helpers received the
                // trimmed text unnormalized.
                try { normalizedDir = Path.GetFullPath(trimmedDir); } catch { normalizedDir = trimmedDir; }

                string resultMessage;
                if (!changed)
                {
                    // A no-op is still Success true, with the message saying which case applied.
                    resultMessage = action == "add"
                        ? "No-op: directory already in list"
                        : "No-op: directory not found in list";
                }
                else
                {
                    resultMessage = "Success";
                    // Only real changes are logged, with the full before and after lists.
                    log.LogInformation(
                        "manage_external_rule_directories: {Action} '{Directory}' (before: [{Before}] -> after: [{After}])",
                        action, normalizedDir,
                        string.Join(", ", before),
                        string.Join(", ", after));
                }

                return new Result<ManageDirectoriesResult>
                {
                    Success = true,
                    Message = resultMessage,
                    Data = new ManageDirectoriesResult
                    {
                        Action = action,
                        Directory = normalizedDir,
                        Changed = changed,
                        Before = before,
                        After = after
                    }
                };
            });
        }

        /// <summary>
        /// Maps position text to an insert index: blank or 'end' gives null, 'start' gives 0, and a
        /// non-negative integer gives itself. Example: "2" gives 2, while "-1" and "middle" produce
        /// the same error. Keywords ignore case; large indexes are returned unchanged, since no
        /// upper bound is checked here.
        /// </summary>
        private static bool TryParseInsertPosition(string position, out int? insertIndex, out string? error)
        {
            insertIndex = null;
            error = null;

            string normalized = position.Trim();
            if (string.IsNullOrEmpty(normalized))
            {
                return true;
            }

            if (string.Equals(normalized, "end", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(normalized, "start", StringComparison.OrdinalIgnoreCase))
            {
                insertIndex = 0;
                return true;
            }

            // int.TryParse rejects fractional text and values outside the Int32 range, which then
            // fall through to the error below.
            if (int.TryParse(normalized, out int idx))
            {
                // Negative numbers parse but are refused with the same message as unparseable
                // text.
                if (idx < 0)
                {
                    error = $"Invalid position: '{position}'. Use 'start', 'end', or a non-negative integer index.";
                    return false;
                }

                insertIndex = idx;
                return true;
            }

            error = $"Invalid position: '{position}'. Use 'start', 'end', or a non-negative integer index.";
            return false;
        }

        /// <summary>
        /// Compares two lists element by element in order, ignoring case; the same entries in a
        /// different order count as different. Example: ["C:\Rules"] and ["c:\rules"] are equal,
        /// while ["A","B"] and ["B","A"] are not. Two nulls are equal and one null is not.
        /// </summary>
        private static bool ListsEqualCaseInsensitive(System.Collections.Generic.List<string> left, System.Collections.Generic.List<string> right)
        {
            if (left == null && right == null)
            {
                return true;
            }
            if (left == null || right == null)
            {
                return false;
            }
            // Different lengths short-circuit before any element comparison.
            if (left.Count != right.Count)
            {
                return false;
            }
            for (int i = 0; i < left.Count; i++)
            {
                if (!string.Equals(left[i], right[i], StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
