using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Autodesk.iLogic.Interfaces;
using Autodesk.Inventor.McpFramework;
using Microsoft.Extensions.Logging;

namespace Autodesk.Inventor.Mcp.Utilities;

/// <summary>
/// Helper class for executing iLogic rules and forms through the iLogic Automation interface.
/// iLogic manages rules per-document; this class adapts that model to the server's
/// "document-path + rule-name" parameter conventions.
/// </summary>
internal static class ILogicExecutor
{
    private static readonly ILogger _log = LoggerService.Get("ILogicExecutor");
    /// <summary>
    /// Matches volatile iLogic log separator lines that vary between runs and must be
    /// stripped before diff comparison. The pattern is "INFO|", a line counter, a colon
    /// and ">>" followed by dashes; the counter varies with the total number of log lines.
    /// </summary>
    private static readonly Regex _volatileILogicSeparatorRegex =
        new(@"^INFO\|\s*\d+:\s*>>-+$", RegexOptions.Compiled | RegexOptions.CultureInvariant);

    /// <summary>
    /// iLogic Add-In ClientId GUID.
    /// </summary>
    private const string ILogicAddInClientId = "{3bdd8d79-2179-4b11-8a5a-257b1c0263ac}";

    /// <summary>
    /// Gets the <see cref="IiLogicAutomation"/> interface from the iLogic Add-In.
    /// The Automation property is on the Add-In object, not the Application.
    /// </summary>
    /// <param name="invApp">The Inventor application instance.</param>
    /// <param name="error">Output error message if the automation interface cannot be obtained.</param>
    /// <returns>The <see cref="IiLogicAutomation"/> interface, or null on failure.</returns>
    public static IiLogicAutomation? GetILogicAutomation(global::Inventor.Application invApp, out string? error)
    {
        error = null;

        try
        {
            // The add-in is looked up by its fixed ClientId, not by display name.
            var addIn = invApp.ApplicationAddIns.get_ItemById(ILogicAddInClientId);
            if (addIn == null)
            {
                error = "The iLogic add-in is not installed. Ensure Inventor is running with iLogic support.";
                return null;
            }

            // An installed but inactive add-in has no usable Automation object, so it is reported
            // separately.
            if (!addIn.Activated)
            {
                error = "The iLogic add-in is not enabled. Enable it via Tools > Add-Ins in Inventor, then try again.";
                return null;
            }

            var automation = addIn.Automation;
            if (automation == null)
            {
                error = "The iLogic add-in is loaded but its automation interface is not available. Try restarting Inventor.";
                return null;
            }

            // The COM object must be cast to the interface; a failed cast points to an interop
            // mismatch, not to a missing add-in.
            if (automation is IiLogicAutomation ilogicAuto)
                return ilogicAuto;

            error = "The iLogic add-in's automation object does not implement IiLogicAutomation. Inventor and iLogic versions may be mismatched.";
            return null;
        }
        catch (Exception ex)
        {
            // Any COM failure is returned as an error message instead of being thrown, so callers
            // only need to check for null.
            _log.LogWarning(ex, "Failed to obtain iLogic automation interface");
            error = $"Failed to initialize the iLogic add-in: {ex.Message}";
            return null;
        }
    }

    /// <summary>
    /// Writes iLogic source code to a temporary file and returns the path.
    /// The caller is responsible for cleanup via <see cref="DeleteTempRule"/>.
    /// </summary>
    /// <param name="code">The iLogic VB.NET source code.</param>
    /// <returns>The full path to the temporary file.</returns>
    public static string WriteTempRule(string code)
    {
        // A new GUID in each name keeps concurrent calls from sharing a file; the extension marks
        // the file as an iLogic rule.
        string fileName = $"_aa_ilogic_{Guid.NewGuid().ToString("N")}.iLogicVb";
        string path = Path.Combine(Path.GetTempPath(), fileName);
        // Writing UTF-8 with a BOM lets iLogic detect the encoding correctly, so
        // non-ASCII content is not misread when the rule is compiled.
        File.WriteAllText(path, code ?? string.Empty, new UTF8Encoding(encoderShouldEmitUTF8Identifier: true));
        return path;
    }

    /// <summary>
    /// Deletes a temporary rule file created by <see cref="WriteTempRule"/>.
    /// </summary>
    /// <param name="tempPath">Full path to the temp file.</param>
    public static void DeleteTempRule(string? tempPath)
    {
        // Null or empty is accepted so cleanup can run in a finally block even when the write
        // failed.
        if (string.IsNullOrEmpty(tempPath)) return;
        try { File.Delete(tempPath); }
        catch (Exception ex) { _log.LogWarning(ex, "Failed to delete temporary iLogic rule file: {Path}", tempPath); }
    }

    /// <summary>
    /// Enumerates iLogic rules for the specified document.
    /// </summary>
    /// <param name="iLogicAuto">The iLogic automation interface.</param>
    /// <param name="doc">The Inventor document.</param>
    /// <param name="includeSource">Whether to include the full source code of each rule.</param>
    /// <returns>A list of <see cref="RuleInfo"/> objects.</returns>
    public static List<RuleInfo> EnumerateRules(IiLogicAutomation iLogicAuto, global::Inventor.Document doc, bool includeSource = false)
    {
        var rules = new List<RuleInfo>();

        System.Collections.IEnumerable? ruleCollection;
        try
        {
            // Indexing Rules by document can throw for a document iLogic does not handle; that
            // gives an empty list, as does a document with no rules.
            ruleCollection = iLogicAuto.get_Rules(doc);
        }
        catch (Exception ex)
        {
            _log.LogError(ex, "Failed to get iLogic Rules collection for document");
            return rules;
        }

        if (ruleCollection == null) return rules;

        foreach (var ruleObj in ruleCollection)
        {
            // Entries that are not iLogicRule are skipped, and a rule whose properties throw is
            // logged and left out, so the list can be shorter than the collection.
            if (ruleObj is not iLogicRule rule) continue;

            try
            {
                var riRuleParams = ReadReferencedParameters(rule, out bool paramsAvailable);
                rules.Add(new RuleInfo
                {
                    Name = rule.Name,
                    IsActive = rule.IsActive,
                    AutomaticOnParamChange = rule.AutomaticOnParamChange,
                    FireDependentImmediately = rule.FireDependentImmediately,
                    SilentOperation = rule.SilentOperation,
                    IsCodeblocks = rule.IsCodeblocks,
                    Source = includeSource ? rule.Text : null,
                    ParametersAreAvailable = paramsAvailable,
                    ReferencedParameters = paramsAvailable ? riRuleParams : null,
                    // Rules read from the document's collection are internal rules.
                    Location = "internal"
                });
            }
            catch (Exception ex) { _log.LogWarning(ex, "Failed to read properties of an iLogic rule"); }
        }

        return rules;
    }

    /// <summary>
    /// Reads a rule's <see cref="ParametersInRule"/> collection into a list of
    /// <see cref="RuleParameterInfo"/> entries. Returns an empty list if
    /// parameters are unavailable.
    /// </summary>
    private static List<RuleParameterInfo> ReadReferencedParameters(iLogicRule rule, out bool parametersAreAvailable)
    {
        parametersAreAvailable = false;
        var result = new List<RuleParameterInfo>();
        if (rule == null) return result;

        try
        {
            var ruleParams = rule.ParametersInRule;
            if (ruleParams == null) return result;
            // The flag is set before the list is read, so it can be true while the list stays
            // partial if reading fails halfway.
            parametersAreAvailable = ruleParams.ParametersAreAvailable;

            var parameters = ruleParams.Parameters;
            if (parameters == null) return result;

            foreach (var p in parameters)
            {
                if (p is not ParameterInRule param) continue;
                result.Add(new RuleParameterInfo
                {
                    Name = param.Name,
                    IsReadOnly = param.IsReadOnly,
                });
            }
        }
        catch (Exception ex) { _log.LogWarning(ex, "Failed to read ParametersInRule for an iLogic rule"); }

        return result;
    }

    /// <summary>
    /// Builds a comma-separated string of rule names from an enumeration result.
    /// </summary>
    /// <param name="rules">The list of rules.</param>
    /// <returns>Comma-separated rule names, or empty string if none.</returns>
    public static string BuildAvailableRuleNames(List<RuleInfo> rules)
    {
        if (rules == null || rules.Count == 0) return string.Empty;
        return string.Join(", ", rules.ConvertAll(r => r.Name));
    }

    /// <summary>
    /// Enumerates iLogic forms for the specified document.
    /// </summary>
    /// <param name="doc">The Inventor document.</param>
    /// <param name="wantInternal">Whether to enumerate internal forms.</param>
    /// <param name="wantExternal">Whether to enumerate external forms.</param>
    /// <param name="warning">Output warning when an enumeration failed but other results may still be returned.</param>
    /// <returns>A list of <see cref="FormInfo"/> objects.</returns>
    public static List<FormInfo> EnumerateForms(global::Inventor.Document doc, bool wantInternal, bool wantExternal, out string? warning)
    {
        warning = null;
        var forms = new List<FormInfo>();
        if (doc == null) return forms;

        var skipReasons = new List<string>();
        IStandardObjectProvider? provider = null;
        try
        {
            IiLogicForm? iLogicForm;
            try
            {
                // The provider is created inside the outer try so the finally block disposes it on
                // every later return.
                provider = StandardObjectFactory.Create(doc);
            }
            catch (Exception ex)
            {
                _log.LogWarning(ex, "Failed to create IStandardObjectProvider for form enumeration");
                warning = "Failed to initialize iLogic form enumeration: " + ex.Message;
                return forms;
            }

            // A null provider leaves the form interface null, which is reported through the
            // warning below.
            try { iLogicForm = provider?.iLogicForm; }
            catch (Exception ex)
            {
                _log.LogWarning(ex, "Failed to obtain iLogicForm interface");
                warning = "Failed to obtain iLogic form interface: " + ex.Message;
                return forms;
            }
            if (iLogicForm == null)
            {
                warning = "iLogic form interface is not available";
                return forms;
            }

            if (wantInternal)
            {
                try
                {
                    var names = iLogicForm.FormNames;
                    if (names != null)
                    {
                        foreach (var name in names)
                        {
                            // Null or empty names are skipped; names are not de-duplicated between
                            // the internal and external lists.
                            if (!string.IsNullOrEmpty(name))
                                forms.Add(new FormInfo { Name = name, Location = "internal" });
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.LogWarning(ex, "Failed to enumerate internal iLogic form names");
                    // A failure in one list is recorded and the other list is still read, so
                    // partial results come back with a warning.
                    skipReasons.Add("internal forms skipped: " + ex.Message);
                }
            }

            if (wantExternal)
            {
                try
                {
                    var names = iLogicForm.GlobalFormNames;
                    if (names != null)
                    {
                        foreach (var name in names)
                        {
                            if (!string.IsNullOrEmpty(name))
                                forms.Add(new FormInfo { Name = name, Location = "external" });
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log.LogWarning(ex, "Failed to enumerate external iLogic form names");
                    skipReasons.Add("external forms skipped: " + ex.Message);
                }
            }
        }
        finally
        {
            // Dispose errors are swallowed so they cannot replace the result or an exception
            // already in flight.
            try { provider?.Dispose(); } catch { }
        }

        // Skip reasons replace any earlier warning; both can never be set, since earlier failures
        // return before this point.
        if (skipReasons.Count > 0) warning = string.Join("; ", skipReasons);
        return forms;
    }

    /// <summary>
    /// Builds a "Rule '&lt;name&gt;' not found in document '&lt;doc&gt;'. Available rules: ..."
    /// style error message using a pre-enumerated list of rules. Useful when the
    /// caller has already called <see cref="EnumerateRules"/> for another purpose.
    /// </summary>
    public static string BuildRuleNotFoundMessage(string ruleName, string docName, List<RuleInfo> existingRules)
    {
        string available = BuildAvailableRuleNames(existingRules);
        // An empty name list gets its own wording instead of a trailing empty "Available rules:".
        return string.IsNullOrEmpty(available)
            ? $"Rule '{ruleName}' not found in document '{docName}'. The document has no iLogic rules."
            : $"Rule '{ruleName}' not found in document '{docName}'. Available rules: {available}";
    }

    /// <summary>
    /// Convenience overload that itself enumerates the document's rules and
    /// produces a "Rule not found" message with the available names.
    /// </summary>
    public static string BuildRuleNotFoundMessage(IiLogicAutomation ilogic, global::Inventor.Document doc, string ruleName, string docName)
        => BuildRuleNotFoundMessage(ruleName, docName, EnumerateRules(ilogic, doc));

    /// <summary>
    /// The error of a document that 003's tools could not find (as 002's document lookup words it): no active document
    /// when no path is given, else the path that is not open.
    /// </summary>
    public static string BuildDocumentNotFoundMessage(string? filePath) =>
        string.IsNullOrWhiteSpace(filePath) ? "No active document" : "Document not found: " + filePath;

    /// <summary>
    /// Extracts compile result information from an <see cref="CompileResult"/>.
    /// </summary>
    /// <param name="result">The compile result from CompileRule or CompileExternalRule.</param>
    /// <returns>Tuple of (compiled, errors, securityWarnings).</returns>
    public static (bool compiled, List<CompileErrorInfo> errors, List<string> securityWarnings) ExtractCompileResult(CompileResult? result)
    {
        var errors = new List<CompileErrorInfo>();
        // Security issues are read before the error check, so they are returned even when the
        // compile failed.
        var securityWarnings = ExtractSecurityIssues(result);

        // A null result is reported as compiled with no errors, so callers cannot tell a missing
        // result from a clean compile.
        if (result == null) return (true, errors, securityWarnings);

        if (result.ErrorCount == 0)
            return (true, errors, securityWarnings);

        // Entries that are not CompileError are skipped, so the errors list can be shorter than
        // ErrorCount and can even be empty while compiled is false.
        foreach (var err in result.Errors)
        {
            if (err is CompileError ce)
            {
                errors.Add(new CompileErrorInfo
                {
                    SourceName = string.IsNullOrEmpty(ce.SourceName) ? null : ce.SourceName,
                    LineNumber = ce.LineNumber,
                    ErrorNumber = ce.ErrorNumber,
                    Message = ce.Message
                });
            }
        }

        return (false, errors, securityWarnings);
    }

    /// <summary>
    /// Reads the <see cref="CompileResult.SecurityIssues"/> listing as plain strings.
    /// Empty list when the result is null, the checker was skipped, or nothing flagged.
    /// </summary>
    public static List<string> ExtractSecurityIssues(CompileResult? result)
    {
        var issues = new List<string>();
        // A result whose checker did not run gives an empty list, the same as a clean result;
        // SecurityChecked is the only way to tell them apart.
        if (result == null || !result.SecurityChecked || result.SecurityIssueCount == 0)
            return issues;

        try
        {
            foreach (var item in result.SecurityIssues)
            {
                if (item is string text && !string.IsNullOrEmpty(text))
                    issues.Add(text);
            }
        }
        catch (Exception ex) { _log.LogWarning(ex, "Failed to read SecurityIssues from CompileResult"); }

        return issues;
    }

    /// <summary>
    /// Result of the authoritative rule safety check. <see cref="CheckSucceeded"/>
    /// is <c>false</c> when neither the IL scan nor a forced compile could establish
    /// a definitive safety conclusion, in which case the caller must not claim the
    /// rule is safe.
    /// </summary>
    internal readonly struct SecurityCheckOutcome
    {
        public bool CheckSucceeded { get; init; }
        public List<string> FlaggedItems { get; init; }

        // Diagnostics describing how the outcome was reached.
        public bool CheckerAvailable { get; init; }
        public bool? CompileRequired { get; init; }
        public bool? CompileSucceeded { get; init; }
        public List<CompileErrorInfo> CompileErrors { get; init; }
        public string Error { get; init; }
    }

    /// <summary>
    /// Runs the authoritative rule safety check: RuleSecurityCheckerSite &#8594;
    /// CheckRule/CheckExternalRule &#8594; when a compile is required &#8594;
    /// CompileRule/CompileExternalRule &#8594; recheck. The compile is wrapped in a
    /// <c>SilentOperationScope</c> so that iLogic does not show UI dialogs.
    /// </summary>
    /// <param name="ilogic">The iLogic Automation interface.</param>
    /// <param name="isExternal"><c>true</c> if the rule lives on disk; <c>false</c> if internal.</param>
    /// <param name="ruleObj">The obtained internal <see cref="iLogicRule"/> (used when <c>isExternal</c> is <c>false</c>).</param>
    /// <param name="resolvedExternalPath">Resolved .iLogicVb file path (used when <c>isExternal</c> is <c>true</c>).</param>
    /// <param name="doc">The Inventor document (used as compile context for internal rules).</param>
    /// <param name="ruleName">Rule name (used as compile context for internal rules).</param>
    public static SecurityCheckOutcome RunAuthoritativeSecurityCheck(
        IiLogicAutomation ilogic,
        bool isExternal,
        iLogicRule ruleObj,
        string resolvedExternalPath,
        global::Inventor.Document doc,
        string ruleName)
    {
        var checker = RuleSecurityCheckerSite.Instance;
        if (checker == null)
        {
            return new SecurityCheckOutcome
            {
                CheckSucceeded = false,
                CheckerAvailable = false,
                FlaggedItems = null,
                Error = "Security checker unavailable"
            };
        }

        try
        {
            RuleSecurityCheckerResult initial = isExternal
                ? checker.CheckExternalRule(resolvedExternalPath)
                : checker.CheckRule(ruleObj);

            if (initial == null)
            {
                return new SecurityCheckOutcome
                {
                    CheckSucceeded = false,
                    CheckerAvailable = true,
                    FlaggedItems = null,
                    Error = "Security checker returned no result"
                };
            }

            // When the IL scan needs no compile, its issue list is final and no compile is
            // attempted.
            if (!initial.CompileRequired)
            {
                return new SecurityCheckOutcome
                {
                    CheckSucceeded = true,
                    CheckerAvailable = true,
                    CompileRequired = false,
                    FlaggedItems = CopySecurityIssues(initial.SecurityIssues)
                };
            }

            // Forced compile required by the IL scan; suppress any iLogic UI dialog.
            CompileResult compileResult;
            // The compile runs inside a silent scope so no iLogic dialog can block the caller;
            // disposing the scope ends silent mode even when the compile throws.
            using (new SilentOperationScope(ilogic))
            {
                compileResult = isExternal
                    ? ilogic.CompileExternalRule(resolvedExternalPath)
                    : ilogic.CompileRule(doc, ruleName);
            }

            var (compiled, compileErrors, securityIssues) = ExtractCompileResult(compileResult);
            // A failed compile leaves the safety question open, so CheckSucceeded is false and
            // FlaggedItems stays null; callers must not treat a null list as "nothing flagged"
            // here.
            if (!compiled)
            {
                return new SecurityCheckOutcome
                {
                    CheckSucceeded = false,
                    CheckerAvailable = true,
                    CompileRequired = true,
                    CompileSucceeded = false,
                    CompileErrors = compileErrors.Count > 0 ? compileErrors : null,
                    FlaggedItems = null,
                    Error = $"Compile failed during security check ({compileErrors.Count} error(s))"
                };
            }

            // A successful compile that ran the security check is taken as final, and its issue
            // list is used without a second scan.
            if (compileResult != null && compileResult.SecurityChecked)
            {
                return new SecurityCheckOutcome
                {
                    CheckSucceeded = true,
                    CheckerAvailable = true,
                    CompileRequired = true,
                    CompileSucceeded = true,
                    FlaggedItems = CopySecurityIssues(securityIssues)
                };
            }

            // Compile succeeded but didn't surface the issue list. Re-scan authoritatively.
            RuleSecurityCheckerResult recheck = isExternal
                ? checker.CheckExternalRule(resolvedExternalPath)
                : checker.CheckRule(ruleObj);

            if (recheck == null)
            {
                return new SecurityCheckOutcome
                {
                    CheckSucceeded = false,
                    CheckerAvailable = true,
                    CompileRequired = true,
                    CompileSucceeded = true,
                    FlaggedItems = null,
                    Error = "Security checker returned no result after compile"
                };
            }

            return new SecurityCheckOutcome
            {
                CheckSucceeded = true,
                CheckerAvailable = true,
                CompileRequired = true,
                CompileSucceeded = true,
                FlaggedItems = CopySecurityIssues(recheck.SecurityIssues)
            };
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Authoritative security check failed for rule '{RuleName}'", ruleName);
            // Any exception, from either scan or the compile, ends in an unsuccessful outcome
            // rather than escaping; CompileRequired and CompileSucceeded stay null because the
            // failure point is not recorded.
            return new SecurityCheckOutcome
            {
                CheckSucceeded = false,
                CheckerAvailable = true,
                FlaggedItems = null,
                Error = $"Security check failed: {ex.Message}"
            };
        }
    }

    /// <summary>
    /// Returns null rather than an empty list when nothing is left, so FlaggedItems is null both
    /// for "no issues" and for a failed check; CheckSucceeded tells the two apart.
    /// </summary>
    private static List<string> CopySecurityIssues(System.Collections.Generic.IList<string> issues)
    {
        if (issues == null || issues.Count == 0) return null;
        var copy = new List<string>();
        foreach (var item in issues)
        {
            if (!string.IsNullOrEmpty(item)) copy.Add(item);
        }
        return copy.Count > 0 ? copy : null;
    }

    /// <summary>
    /// Result of beginning a log capture session.
    /// </summary>
    internal readonly struct LogCaptureSession
    {
        public bool Available { get; init; }
        public int PrevLogLevel { get; init; }
        public string TempPath { get; init; }
        public long PositionBefore { get; init; }
    }

    /// <summary>
    /// Begins capturing iLogic log entries by elevating the log level,
    /// recording the log file position, and returning an opaque session.
    /// Caller should later call <see cref="EndLogCapture"/> to retrieve entries.
    /// </summary>
    /// <param name="ilogic">The iLogic automation interface.</param>
    /// <returns>A capture session handle. <see cref="LogCaptureSession.Available"/> is false if LogControl is unavailable.</returns>
    public static LogCaptureSession BeginLogCapture(IiLogicAutomation ilogic)
    {
        if (!IsLogControlAvailable(ilogic))
            return new LogCaptureSession { Available = false, PrevLogLevel = -1 };

        // The level is raised before the first save so that output from the coming run is recorded
        // at Debug level; RestoreLogCapture must later be called with this session to put the old
        // level back.
        int prev = EnsureLogLevel(ilogic);
        // The first save creates the temp file whose current length marks where new entries begin;
        // if the save fails TempPath is null and EndLogCapture returns nothing.
        string tempPath = SaveLogToFile(ilogic);
        // The byte offset is taken right after the save, so only text appended by the later save
        // counts as new.
        long pos = GetFileLength(tempPath); // 0 if tempPath is null
        return new LogCaptureSession
        {
            Available = true,
            PrevLogLevel = prev,
            TempPath = tempPath,
            PositionBefore = pos,
        };
    }

    /// <summary>
    /// Ends a log capture session: flushes any pending entries to the temp file,
    /// reads new content since <see cref="BeginLogCapture"/>, and cleans up.
    /// Safe to call even if the session was unavailable (returns empty list).
    /// </summary>
    public static List<string> EndLogCapture(IiLogicAutomation ilogic, LogCaptureSession session)
    {
        if (!session.Available || session.TempPath == null)
            return new List<string>();

        // Saving to the same path rewrites the whole log, so reading from PositionBefore yields
        // only what was logged after BeginLogCapture, assuming the log did not shrink in between.
        SaveLogToFile(ilogic, session.TempPath); // flush to disk
        var entries = ReadNewLogEntries(session.TempPath, session.PositionBefore);
        // The temp file is deleted here, so a session cannot be ended twice; the log level is
        // restored separately by RestoreLogCapture.
        CleanupTempLogFile(session.TempPath);
        return entries;
    }

    /// <summary>
    /// Restores the iLogic log level captured in the session.
    /// Safe to call even if the session was unavailable.
    /// </summary>
    public static void RestoreLogCapture(IiLogicAutomation ilogic, LogCaptureSession session)
    {
        // Restores even when Begin could not record a level, because RestoreLogLevel ignores -1.
        if (session.Available)
            RestoreLogLevel(ilogic, session.PrevLogLevel);
    }

    /// <summary>
    /// Checks whether the iLogic LogControl is available on the given automation interface.
    /// </summary>
    /// <param name="ilogic">The iLogic automation interface.</param>
    /// <returns>True if LogControl is accessible and non-null.</returns>
    public static bool IsLogControlAvailable(IiLogicAutomation ilogic)
    {
        try
        {
            var lc = ilogic.LogControl;
            if (lc == null) return false;
            // Reading Level probes that the control really works; a throw here means unavailable.
            var _ = lc.Level;
            return true;
        }
        catch { return false; }
    }

    /// <summary>
    /// Reads the current log level and ensures it is at least
    /// <see cref="Autodesk.iLogic.Interfaces.LogLevel.Debug"/> so that normal
    /// Print/logger.Log output is captured. Returns the <em>previous</em>
    /// level (or <c>-1</c> if LogControl is unavailable).
    /// </summary>
    /// <param name="ilogic">The iLogic automation interface.</param>
    /// <returns>The previous log level as an <c>int</c>, or <c>-1</c> on failure.</returns>
    public static int EnsureLogLevel(IiLogicAutomation ilogic)
    {
        try
        {
            var lc = ilogic.LogControl;
            var prev = lc.Level;
            // Only raises the level and never lowers it, so a more detailed level set by the user
            // is kept.
            if (prev < Autodesk.iLogic.Interfaces.LogLevel.Debug)
                lc.Level = Autodesk.iLogic.Interfaces.LogLevel.Debug;
            // The old level is returned even when nothing changed, so restoring it is always
            // harmless.
            return (int)prev;
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Could not read/set iLogic LogControl.Level");
            return -1;
        }
    }

    /// <summary>
    /// Restores a previously captured log level. Safe to call even if LogControl
    /// is unavailable (no-op).
    /// </summary>
    /// <param name="ilogic">The iLogic automation interface.</param>
    /// <param name="previousLevel">The log level value as <c>int</c> from <see cref="EnsureLogLevel"/>.</param>
    public static void RestoreLogLevel(IiLogicAutomation ilogic, int previousLevel)
    {
        // -1 marks a level that could not be read; every real level value is taken to be
        // non-negative.
        if (previousLevel < 0) return; // wasn't available, nothing to restore
        try
        {
            ilogic.LogControl.Level = (Autodesk.iLogic.Interfaces.LogLevel)previousLevel;
        }
        catch { }
    }

    /// <summary>
    /// Saves/flushes the iLogic log to a temp file and returns the file path.
    /// Uses <see cref="LogControl.SaveLogAs"/> which flushes and writes.
    /// Callers should delete the temp file when done.
    /// </summary>
    /// <param name="ilogic">The iLogic automation interface.</param>
    /// <param name="path">Target path. When null, a unique temp file is generated
    /// and its path is returned for the caller to track and clean up.</param>
    /// <returns>The temp file path for reading entries, or null on failure.</returns>
    public static string? SaveLogToFile(IiLogicAutomation ilogic, string path = null)
    {
        try
        {
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Path.GetTempPath(), $"ilogic_mcp_{Guid.NewGuid():N}.log");
            ilogic.LogControl.SaveLogAs(path);
            return path;
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Could not save iLogic log via SaveLogAs");
            return null;
        }
    }

    /// <summary>
    /// Returns the current size in bytes of a log file, or <c>0</c> if the
    /// file does not exist or the size cannot be read.
    /// </summary>
    /// <param name="path">Path to the log file.</param>
    public static long GetFileLength(string path)
    {
        if (string.IsNullOrEmpty(path)) return 0;
        try { return new System.IO.FileInfo(path).Length; }
        catch { return 0; }
    }

    /// <summary>
    /// Deletes a temporary log file created by <see cref="SaveLogToFile"/>.
    /// No-op on null/empty paths.
    /// </summary>
    /// <param name="path">Path to the temp file, or null.</param>
    public static void CleanupTempLogFile(string? path)
    {
        if (string.IsNullOrEmpty(path)) return;
        try { File.Delete(path); }
        catch { }
    }

    /// <summary>
    /// Reads iLogic log entries from a flushed log file, starting at the
    /// given byte offset. Use <see cref="GetFileLength"/> to capture the
    /// offset before calling <see cref="SaveLogToFile"/>.
    /// Reads with <see cref="FileShare.ReadWrite"/> to avoid locking the
    /// file while Inventor may still be writing.
    /// </summary>
    /// <param name="logFilePath">Path to the log file.</param>
    /// <param name="previousPosition">Byte offset; entries at or beyond this offset are returned.</param>
    /// <returns>List of non-empty log lines, or empty list on failure.</returns>
    public static List<string> ReadNewLogEntries(string logFilePath, long previousPosition)
    {
        var entries = new List<string>();
        if (string.IsNullOrEmpty(logFilePath)) return entries;

        try
        {
            using var fs = new FileStream(logFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            // Seeking past the end, e.g. when the log was cleared between saves, reads nothing and
            // returns an empty list.
            fs.Seek(previousPosition, SeekOrigin.Begin);
            // The reader detects a BOM only when the offset is 0; from a later offset the bytes
            // are decoded as UTF-8 as they stand.
            using var reader = new StreamReader(fs, Encoding.UTF8);
            string newContent = reader.ReadToEnd();
            if (string.IsNullOrEmpty(newContent)) return entries;

            // Splitting on both CR and LF with empty entries removed handles CRLF, LF and blank
            // lines alike; lines are trimmed before the separator test, which requires a trimmed
            // line.
            foreach (string line in newContent.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string trimmed = line.Trim();
                // Separator lines such as "INFO| 12: >>----" are dropped because their counter
                // changes between runs.
                if (trimmed.Length > 0 && !IsVolatileILogicSeparatorLine(trimmed))
                    entries.Add(trimmed);
            }
        }
        catch (Exception ex) { _log.LogWarning(ex, "Failed to read iLogic log entries from {Path}", logFilePath); }

        return entries;
    }

    /// <summary>
    /// Detects iLogic separator lines of the form <c>INFO|N: &gt;&gt;------</c>, whose
    /// line counter N varies between runs and so cannot be diffed verbatim.
    /// </summary>
    /// <param name="line">A single log line (already trimmed).</param>
    /// <returns><c>true</c> if the line is a separator and should be stripped before diffing.</returns>
    internal static bool IsVolatileILogicSeparatorLine(string line)
    {
        return !string.IsNullOrEmpty(line) && _volatileILogicSeparatorRegex.IsMatch(line);
    }

    /// <summary>
    /// Clears the iLogic runtime exception log. Call this before each rule execution
    /// to ensure only exceptions from the current run are captured.
    /// </summary>
    /// <param name="ilogic">The iLogic automation interface.</param>
    public static void ClearExceptionLog(IiLogicAutomation ilogic)
    {
        // Failures are ignored, so exceptions from an earlier run may still show up in the next
        // capture.
        try { ilogic.RuleExceptionsLog.Clear(); }
        catch { }
    }

    /// <summary>
    /// Captures all entries from the iLogic runtime exception log as a formatted string.
    /// Each entry includes exception type, line number, and error message.
    /// </summary>
    /// <param name="ilogic">The iLogic automation interface.</param>
    /// <returns>A newline-joined string of all exception entries, or null if none were found.</returns>
    public static string CaptureExceptionDetails(IiLogicAutomation ilogic)
        => CaptureExceptionDetails(ilogic, out _, out _);

    /// <summary>
    /// Captures all entries from the iLogic runtime exception log as a formatted string,
    /// along with structured fields (line number, exception type) from the FIRST entry
    /// so callers can build diagnostic results without parsing the joined string.
    /// </summary>
    public static string? CaptureExceptionDetails(IiLogicAutomation ilogic, out int firstLineNumber, out string? firstExceptionType)
    {
        firstLineNumber = 0;
        firstExceptionType = null;
        try
        {
            var log = ilogic.RuleExceptionsLog;
            if (log == null || log.Count == 0) return null;

            var sb = new StringBuilder();
            bool first = true;
            // Only the first readable entry fills the structured outputs; an entry that throws
            // while being read still gets a placeholder line, but never sets those outputs.
            foreach (var entryObj in log.Exceptions)
            {
                if (entryObj is not ExceptionLogEntry entry) continue;
                try
                {
                    string msg = entry.Message ?? "Unknown error";
                    string exType = entry.ExceptionType;
                    int lineNum = 0;
                    // A failing LineNumber getter leaves 0, which also drops the "Line N:" prefix
                    // for that entry.
                    try { lineNum = entry.LineNumber; } catch { }

                    if (first)
                    {
                        firstLineNumber = lineNum;
                        firstExceptionType = exType;
                        first = false;
                    }

                    // Example: line 7, type NullReferenceException, message "x" gives "Line 7:
                    // [NullReferenceException] x".
                    if (lineNum > 0) sb.Append($"Line {lineNum}: ");
                    if (!string.IsNullOrEmpty(exType)) sb.Append($"[{exType}] ");
                    sb.AppendLine(msg);
                }
                catch { sb.AppendLine("(Could not read exception entry)"); }
            }
            // TrimEnd drops the last newline; if every entry was of another type the result is an
            // empty string rather than null.
            return sb.ToString().TrimEnd();
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Could not read iLogic RuleExceptionsLog");
            return null;
        }
    }

    /// <summary>
    /// Gets the iLogic external rule directories configured in the iLogic options.
    /// </summary>
    /// <param name="invApp">The Inventor application instance.</param>
    /// <returns>List of external rule directory paths.</returns>
    public static List<string> GetExternalRuleDirectories(global::Inventor.Application invApp)
    {
        var dirs = new List<string>();
        try
        {
            // Anything other than a string array, including null, is treated as an empty list.
            if (invApp.iLogicOptions.ExternalRuleDirectories is string[] arr)
            {
                foreach (var s in arr)
                {
                    if (string.IsNullOrWhiteSpace(s)) continue;
                    // Resolve to a fully-qualified path so input suffix/case variations
                    // (e.g. trailing '\' or lowercase) don't break downstream comparisons.
                    string t = s.Trim();
                    // GetFullPath keeps a trailing separator, so "C:\a\" and "C:\a" stay different
                    // strings; most comparisons later in this file only ignore case.
                    try { dirs.Add(Path.GetFullPath(t)); }
                    catch { dirs.Add(t); } // Fall back to the original if it can't be resolved.
                }
            }
        }
        catch (Exception ex) { _log.LogWarning(ex, "Could not read iLogicOptions.ExternalRuleDirectories"); }
        return dirs;
    }

    // Resolved directories, compared without regard to case or a trailing separator.
    private static bool SameDirectory(string a, string b) =>
        string.Equals(a.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
            b.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Adds a directory to the iLogic external rule directories list (idempotent).
    /// </summary>
    /// <param name="invApp">The Inventor application instance.</param>
    /// <param name="directory">Directory path to add.</param>
    /// <param name="insertIndex">Position to insert at; when null or past the end, the directory is appended.</param>
    /// <param name="before">Output: directories before the operation.</param>
    /// <param name="after">Output: directories after the operation.</param>
    /// <param name="error">Output: error message on failure.</param>
    /// <returns>True on success.</returns>
    public static bool AddExternalRuleDirectory(global::Inventor.Application invApp, string directory, int? insertIndex,
        out List<string> before, out List<string> after, out string? error)
    {
        // Resolved via GetExternalRuleDirectories so trailing '\' / case
        // variations compare equal when checking duplicates.
        before = GetExternalRuleDirectories(invApp);
        // after starts as a copy of before, so each early return reports the list as unchanged.
        after  = new List<string>(before);
        error  = null;

        string target;
        try { target = Path.GetFullPath(directory); }
        catch (Exception ex) { error = "Invalid directory path: " + ex.Message; return false; }

        // Idempotent: skip if already present (already resolved; a trailing separator is ignored).
        foreach (var existing in before)
        {
            // Returns success before checking the directory exists, so an entry already listed is
            // accepted even if it is gone from disk.
            if (SameDirectory(existing, target))
                return true;
        }

        if (!Directory.Exists(target))
        {
            error = "Directory does not exist: " + target;
            return false;
        }

        var modified = new List<string>(before);
        // A null index appends; an index past the end is clamped to the end, and a negative index
        // makes Insert throw outside the try block.
        int idx = insertIndex ?? modified.Count;
        if (idx > modified.Count) idx = modified.Count;
        modified.Insert(idx, target);

        after = modified;

        try
        {
            // The whole array is written back, which also stores the resolved forms of entries
            // that were read in another spelling.
            invApp.iLogicOptions.ExternalRuleDirectories = modified.ToArray();
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Could not add to iLogicOptions.ExternalRuleDirectories");
            error = "Failed to update external rule directories: " + ex.Message;
            // On a failed write, after is reset to before so the result matches the unchanged
            // option.
            after = new List<string>(before);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Removes a directory from the iLogic external rule directories list.
    /// </summary>
    /// <param name="invApp">The Inventor application instance.</param>
    /// <param name="directory">Directory path to remove.</param>
    /// <param name="before">Output: directories before the operation.</param>
    /// <param name="after">Output: directories after the operation.</param>
    /// <param name="error">Output: error message on failure.</param>
    /// <returns>True on success (including no-op when directory not found).</returns>
    public static bool RemoveExternalRuleDirectory(global::Inventor.Application invApp, string directory,
        out List<string> before, out List<string> after, out string? error)
    {
        before = GetExternalRuleDirectories(invApp);
        after  = new List<string>(before);
        error  = null;

        // Stored entries are already resolved by GetExternalRuleDirectories,
        // so resolve the target the same way before comparing.
        string target;
        try { target = Path.GetFullPath(directory); }
        catch (Exception ex) { error = "Invalid directory path: " + ex.Message; return false; }

        var modified = new List<string>();
        bool removed = false;
        foreach (var existing in before)
        {
            // Every entry matching without regard to case is removed, so duplicates are dropped
            // together.
            if (SameDirectory(existing, target))
                removed = true;
            else
                modified.Add(existing);
        }
        after = removed ? modified : new List<string>(before);

        // A path that is not listed counts as success and nothing is written.
        if (!removed) return true;

        try
        {
            invApp.iLogicOptions.ExternalRuleDirectories = modified.ToArray();
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Could not remove from iLogicOptions.ExternalRuleDirectories");
            error = "Failed to update external rule directories: " + ex.Message;
            after = new List<string>(before);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Gets the list of manually-added external rule file paths from
    /// <c>iLogicOptions.ExternalRuleFileNames</c>.
    /// Rules under <see cref="global::Inventor.iLogicOptions.ExternalRuleDirectories"/>
    /// are enumerated separately.
    /// </summary>
    /// <param name="invApp">The Inventor application instance.</param>
    /// <returns>List of file paths (as stored in the iLogic option).</returns>
    public static List<string> GetManuallyAddedExternalRuleFiles(global::Inventor.Application invApp)
    {
        var paths = new List<string>();
        try
        {
            if (invApp.iLogicOptions.ExternalRuleFileNames is string[] arr)
            {
                foreach (var s in arr)
                {
                    if (string.IsNullOrWhiteSpace(s)) continue;
                    paths.Add(s.Trim());
                }
            }
        }
        catch (Exception ex) { _log.LogWarning(ex, "Could not read iLogicOptions.ExternalRuleFileNames"); }
        return paths;
    }

    /// <summary>
    /// Removes a manually-added external rule file path from <c>iLogicOptions.ExternalRuleFileNames</c>.
    /// </summary>
    /// <param name="invApp">The Inventor application instance.</param>
    /// <param name="filePath">The file path to remove. Comparison uses <see cref="Path.GetFullPath(string)"/> to normalize.</param>
    /// <returns><c>true</c> if an entry was removed; <c>false</c> otherwise.</returns>
    public static bool RemoveManuallyAddedExternalRuleFile(global::Inventor.Application invApp, string filePath)
    {
        try
        {
            if (invApp.iLogicOptions.ExternalRuleFileNames is not string[] existing) return false;
            string target;
            // A path that cannot be resolved is compared as written, so it only matches an entry
            // spelled the same way.
            try { target = Path.GetFullPath(filePath); } catch { target = filePath; }

            var remaining = new List<string>();
            bool removed = false;
            foreach (var s in existing)
            {
                string candidate;
                try { candidate = Path.GetFullPath(s); } catch { candidate = s; }
                if (string.Equals(candidate, target, StringComparison.OrdinalIgnoreCase))
                {
                    removed = true;
                    continue;
                }
                // The remaining entries are written back in their original spelling, not resolved.
                remaining.Add(s);
            }

            if (!removed) return false;
            invApp.iLogicOptions.ExternalRuleFileNames = remaining.ToArray();
            return true;
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Could not update iLogicOptions.ExternalRuleFileNames");
            return false;
        }
    }

    /// <summary>
    /// Replaces <paramref name="oldPath"/> with <paramref name="newPath"/> in
    /// <c>iLogicOptions.ExternalRuleFileNames</c>. Used after a rename to keep the
    /// persisted list pointing at the renamed file.
    /// </summary>
    /// <returns><c>true</c> if an entry was found and replaced.</returns>
    public static bool ReplaceManuallyAddedExternalRuleFile(global::Inventor.Application invApp, string oldPath, string newPath)
    {
        try
        {
            if (invApp.iLogicOptions.ExternalRuleFileNames is not string[] existing) return false;
            string oldResolved, newResolvedForCompare;
            try { oldResolved = Path.GetFullPath(oldPath); } catch { oldResolved = oldPath; }
            try { newResolvedForCompare = Path.GetFullPath(newPath); } catch { newResolvedForCompare = newPath; }

            var replaced = new List<string>();
            bool found = false;
            foreach (var s in existing)
            {
                string candidate;
                try { candidate = Path.GetFullPath(s); } catch { candidate = s; }
                if (string.Equals(candidate, oldResolved, StringComparison.OrdinalIgnoreCase))
                {
                    // The replacement is stored resolved while the other entries keep their stored
                    // spelling; every matching entry is replaced, so duplicates of the old path
                    // all become the new one.
                    replaced.Add(newResolvedForCompare);
                    found = true;
                }
                else
                {
                    replaced.Add(s);
                }
            }

            if (!found) return false;
            invApp.iLogicOptions.ExternalRuleFileNames = replaced.ToArray();
            return true;
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Could not replace entry in iLogicOptions.ExternalRuleFileNames");
            return false;
        }
    }

    /// <summary>
    /// Adds a manually-added external rule file path to <c>iLogicOptions.ExternalRuleFileNames</c>.
    /// </summary>
    /// <param name="invApp">The Inventor application instance.</param>
    /// <param name="filePath">The file path to add. Comparison uses <see cref="Path.GetFullPath(string)"/> to normalize.</param>
    /// <returns><c>true</c> if the entry is now present in the option list (newly added or already present); <c>false</c> on failure.</returns>
    public static bool AddManuallyAddedExternalRuleFile(global::Inventor.Application invApp, string filePath)
    {
        try
        {
            List<string> files;
            if (invApp.iLogicOptions.ExternalRuleFileNames is string[] existing)
                files = new List<string>(existing);
            else
                files = new List<string>();

            string target;
            try { target = Path.GetFullPath(filePath); } catch { target = filePath; }

            foreach (var s in files)
            {
                string candidate;
                try { candidate = Path.GetFullPath(s); } catch { candidate = s; }
                if (string.Equals(candidate, target, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            // Only a new entry is stored resolved; existing entries are written back as they were.
            files.Add(target);
            invApp.iLogicOptions.ExternalRuleFileNames = files.ToArray();
            return true;
        }
        catch (Exception ex)
        {
            _log.LogWarning(ex, "Could not add to iLogicOptions.ExternalRuleFileNames");
            return false;
        }
    }

    /// <summary>
    /// Validates whether a file extension is a recognized iLogic external rule extension:
    /// <list type="bullet">
    /// <item><c>.iLogicVb</c></item>
    /// <item><c>.vb</c></item>
    /// <item><c>.txt</c></item>
    /// </list>
    /// </summary>
    /// <param name="extension">File extension to check (e.g. ".iLogicVb").</param>
    /// <returns>True if the extension is recognized.</returns>
    internal static bool IsValidExternalRuleExtension(string extension)
    {
        // Matching ignores case, and the argument must include the leading dot: "vb" does not
        // match.
        foreach (var valid in ValidExternalRuleExtensions)
        {
            if (string.Equals(extension, valid, StringComparison.OrdinalIgnoreCase))
                return true;
        }
        return false;
    }

    /// <summary>Recognized iLogic external rule file extensions.</summary>
    internal static readonly string[] ValidExternalRuleExtensions = new[] { ".iLogicVb", ".vb", ".txt" };

    /// <summary>
    /// Gets the configured default iLogic external rule file extension.
    /// Reads from <c>iLogicOptions.ExternalRuleDefaultExtension</c>.
    /// Returns <c>.iLogicVb</c> when the property is unset or cannot be read.
    /// </summary>
    /// <param name="invApp">The Inventor application instance.</param>
    public static string GetDefaultExternalRuleExtension(global::Inventor.Application invApp)
    {
        try
        {
            string ext = invApp.iLogicOptions.ExternalRuleDefaultExtension;
            // An unset value or one outside ValidExternalRuleExtensions falls back to .iLogicVb.
            if (!string.IsNullOrEmpty(ext) && IsValidExternalRuleExtension(ext)) return ext;
        }
        catch (Exception ex) { _log.LogWarning(ex, "Could not read iLogicOptions.ExternalRuleDefaultExtension"); }
        return ".iLogicVb";
    }
}
