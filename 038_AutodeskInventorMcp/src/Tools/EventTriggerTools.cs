/*
 * Exposes two MCP tools that read and edit iLogic event triggers, which are per-event ordered
 * lists of rule references held either in a global scope or in one Inventor document. Reading
 * resolves the target container, walks every TriggerEvent value and flattens the rules into the
 * nested listing classes. Editing runs in two phases: ApplyOperations first replays the whole
 * batch against copied lists, validating and canonicalizing rule names, and only then repeats the
 * same operations on the live container. Document edits run inside an Inventor transaction, while
 * global edits run without one and rely on a snapshot that is restored if applying fails.
 */
using System.ComponentModel;
using System.Reflection;
using System.Text.Json.Serialization;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Autodesk.Inventor.Mcp.Utilities;
using Autodesk.iLogic.Interfaces;
using ModelContextProtocol.Server;
using Microsoft.Extensions.Logging;
using Inventor;
using Microsoft.Extensions.Logging;

namespace Autodesk.Inventor.Mcp.Tools
{
    /// <summary>
    /// Static tool host: the class holds no state, and each call gets the iLogic automation object
    /// and the logger again inside the Inventor invocation.
    /// </summary>
    [McpServerToolType]
    internal sealed class EventTriggerTools
    {
        #region get_event_triggers

        /// <summary>
        /// Top-level payload of get_event_triggers, holding one listing per container that was
        /// read.
        /// </summary>
        public sealed class GetEventTriggersResult
        {
            /// <summary>
            /// A document read adds exactly one entry; a global read adds one entry per requested
            /// scope, or one per EventTriggerScope value when no scope is given.
            /// </summary>
            public List<EventTriggerListing> Listings { get; set; } = new();
        }

        /// <summary>
        /// Rules of one container, grouped by event.
        /// </summary>
        public sealed class EventTriggerListing
        {
            /// <summary>
            /// Label built by the caller as "global:&lt;scope&gt;" or
            /// "document:&lt;DisplayName&gt;".
            /// </summary>
            public string Target { get; set; }
            /// <summary>
            /// Contains only events that have at least one rule, in TriggerEvent enum order.
            /// </summary>
            public List<TriggerEventRules> Events { get; set; } = new();
        }

        /// <summary>
        /// One event and its ordered rule references.
        /// </summary>
        public sealed class TriggerEventRules
        {
            /// <summary>
            /// Event name produced by TriggerEvent.ToString().
            /// </summary>
            public string TriggerEvent { get; set; }
            public List<TriggerRuleInfo> Rules { get; set; } = new();
        }

        /// <summary>
        /// One rule reference in an event's list.
        /// </summary>
        public sealed class TriggerRuleInfo
        {
            /// <summary>
            /// 0-based position in the event's list at read time; edits match rules by name and
            /// kind, never by this value.
            /// </summary>
            public int Index { get; set; }
            /// <summary>
            /// For external rules this is the stored name, which may lack a file extension.
            /// </summary>
            public string RuleName { get; set; }
            public bool IsExternal { get; set; }
        }

        [McpServerTool(Name = "get_event_triggers", ReadOnly = true)]
        [Description("Lists iLogic event triggers — the rules that run on document/application events — for either the GLOBAL event triggers (per EventTriggerScope) or the event triggers stored in a specific DOCUMENT.\r\n" +
                     "Set is_global=true to read global triggers; provide global_scope to read one scope (AllDocuments, PartDocuments, AssemblyDocuments, DrawingDocuments), or omit global_scope to read all four scopes.\r\n" +
                     "Set is_global=false (default) to read a document's triggers; the document is resolved from `document` (defaults to the active document).\r\n" +
                     "Returns, per target, each TriggerEvent that has rules and the ordered list of rules (rule_name, is_external, and a 0-based index). External rule names are reported without a file extension (as stored); this is expected — iLogic resolves the extension on demand, so the name works as-is and should not be \"corrected\" by appending an extension. The index is informational — edits via edit_event_triggers identify rules by reference (rule_name + is_external), not by index.")]
        public static Result<GetEventTriggersResult> GetEventTriggers(
            [Description("True to read the GLOBAL event triggers; false (default) to read a document's event triggers.")] bool is_global = false,
            [Description("The document whose event triggers to read when is_global is false. Defaults to the active document.")] DocumentScope document = null,
            [Description("When is_global is true: the scope to read (AllDocuments, PartDocuments, AssemblyDocuments, DrawingDocuments). Omit to read all four scopes. Ignored when is_global is false.")] EventTriggerScope? global_scope = null)
        {
            // All Inventor and iLogic access happens inside this delegate; failures come back as a
            // Result with Success false instead of an exception.
            return InventorContext.Invoke(invApp =>
            {
                var log = LoggerService.Get(nameof(EventTriggerTools));
                try
                {
                    // A null automation object means iLogic could not be reached, and initError
                    // carries the reason back to the caller.
                    var ilogic = ILogicExecutor.GetILogicAutomation(invApp, out var initError);
                    if (ilogic == null)
                        return new Result<GetEventTriggersResult> { Success = false, Message = initError };

                    var et = ilogic.EventTriggers;
                    var listings = new List<EventTriggerListing>();

                    if (is_global)
                    {
                        // One explicit scope gives a one-element array; otherwise every value of
                        // EventTriggerScope is read, each giving its own listing.
                        var scopes = global_scope.HasValue
                            ? new[] { global_scope.Value }
                            : (IEnumerable<EventTriggerScope>)Enum.GetValues(typeof(EventTriggerScope));

                        foreach (var sc in scopes)
                        {
                            // Indexing GlobalEventTriggers by scope gives the same
                            // RulesOnAllTriggers shape the document branch uses, so BuildListing
                            // serves both.
                            var rules = et.GlobalEventTriggers[sc];
                            listings.Add(BuildListing($"global:{sc}", rules));
                        }
                    }
                    else
                    {
                        // Resolve returns null and fills docError when the requested document
                        // cannot be found.
                        var doc = DocumentScope.Resolve(document, out var docError, out _);
                        if (doc == null)
                            return new Result<GetEventTriggersResult> { Success = false, Message = docError };

                        // Containers with no rules still give a listing, just with an empty Events
                        // list.
                        var rules = et.get_DocumentTriggeredRules(doc);
                        listings.Add(BuildListing($"document:{doc.DisplayName}", rules));
                    }

                    return new Result<GetEventTriggersResult>
                    {
                        Success = true,
                        Message = "Success",
                        Data = new GetEventTriggersResult { Listings = listings }
                    };
                }
                catch (System.Exception ex)
                {
                    // Any exception from iLogic or Inventor is logged with its stack trace and
                    // turned into a failed Result, so the tool call itself never throws.
                    var msg = "Exception in get_event_triggers: " + ex.Message;
                    log.LogError(ex, msg);
                    return new Result<GetEventTriggersResult> { Success = false, Message = msg };
                }
            });
        }

        /// <summary>Converts a container's per-event rules into the stable MCP listing shape.</summary>
        private static EventTriggerListing BuildListing(string target, RulesOnAllTriggers rules)
        {
            // Events are collected in enum order, so the output order is stable between calls.
            var events = new List<TriggerEventRules>();
            foreach (TriggerEvent te in Enum.GetValues(typeof(TriggerEvent)))
            {
                // Events without rules are skipped, which keeps the listing short; callers must
                // treat a missing event as one with no rules.
                if (!rules.HasRulesForTrigger(te)) continue;

                var one = rules[te];
                var list = new List<TriggerRuleInfo>();
                // The loop index becomes Index, so entry i here matches entry i of the live list
                // when it was read.
                for (var i = 0; i < one.Count; i++)
                {
                    var r = one[i];
                    list.Add(new TriggerRuleInfo
                    {
                        Index = i,
                        RuleName = r.RuleName,
                        IsExternal = r.IsExternal
                    });
                }

                events.Add(new TriggerEventRules
                {
                    TriggerEvent = te.ToString(),
                    Rules = list
                });
            }

            // The target label is passed in by the caller; this method never works out scope or
            // document names itself.
            return new EventTriggerListing { Target = target, Events = events };
        }
        #endregion

        #region edit_event_triggers

        /// <summary>
        /// Payload of edit_event_triggers.
        /// </summary>
        public sealed class EditEventTriggersResult
        {
            public string Target { get; set; }
            /// <summary>
            /// True only on the document path, where the batch runs inside an Inventor transaction;
            /// the global path always sets false.
            /// </summary>
            public bool Undoable { get; set; }
            /// <summary>
            /// Filled in batch order during the apply phase; it stays empty when the batch fails.
            /// </summary>
            public List<OperationResult> OperationResults { get; set; } = new();
        }

        /// <summary>
        /// Per-operation report built after the operation has been applied to the live container.
        /// </summary>
        public sealed class OperationResult
        {
            public string Operation { get; set; }
            public string TriggerEvent { get; set; }
            /// <summary>
            /// Always "applied" in the results built here, since a failed batch returns no results.
            /// </summary>
            public string Outcome { get; set; }
            public string Detail { get; set; }
            /// <summary>
            /// Set only for delete, where it holds the count RemoveAll returned.
            /// </summary>
            public int? RemovedCount { get; set; }
        }

        /// <summary>
        /// One batch operation targeted at a single trigger event. Rules are addressed by reference
        /// (rule_name + is_external), never by 0-based index.
        /// </summary>
        public sealed class EditEventTriggerOperation
        {
            /// <summary>
            /// Compared after Trim and ToLowerInvariant, so " Add" and "DELETE" are accepted.
            /// </summary>
            [JsonPropertyName("operation")]
            [Description("The operation to perform: \"add\", \"delete\", or \"reorder\".")]
            public string Operation { get; set; }

            /// <summary>
            /// A numeric value outside the enum still deserializes, so ApplyOperations checks it
            /// with Enum.IsDefined.
            /// </summary>
            [JsonPropertyName("trigger_event")]
            [Description("The trigger event the operation applies to (e.g. AfterDocumentOpen, BeforeDocumentSave).")]
            public TriggerEvent TriggerEvent { get; set; }

            /// <summary>
            /// Validation overwrites this property with the canonical stored name, and the apply
            /// phase uses that rewritten value.
            /// </summary>
            [JsonPropertyName("rule_name")]
            [Description("add/delete: the rule name. For an external rule this is a relative path under a configured External Rule Directory; a supported extension (.iLogicVb/.vb/.txt) is optional and is dropped when the trigger is stored (external rules are stored by name only, matching the Inventor UI).")]
            public string RuleName { get; set; }

            /// <summary>
            /// Paired with RuleName to identify an entry; the same name as internal and as external
            /// counts as two different references.
            /// </summary>
            [JsonPropertyName("is_external")]
            [Description("add/delete: true if the rule is an external rule; false for an in-document (internal) rule.")]
            public bool IsExternal { get; set; }

            /// <summary>
            /// Clamped with Math.Min to the list count, in both the working model and the live
            /// apply; a negative value is rejected.
            /// </summary>
            [JsonPropertyName("index")]
            [Description("add only: optional 0-based insert position. Omit to append to the end. A value >= the current count appends.")]
            public int? Index { get; set; }

            /// <summary>
            /// Each entry's RuleName is rewritten to its canonical form before the permutation
            /// check, so extension variants compare equal to stored names.
            /// </summary>
            [JsonPropertyName("new_order")]
            [Description("reorder only: the full desired sequence of rules for this trigger event. Must be a permutation of the current list (same rules, same multiplicity), just reordered.")]
            public List<RuleRef> NewOrder { get; set; }
        }

        /// <summary>
        /// Name plus kind pair used in new_order; it has the same meaning as the add/delete fields.
        /// </summary>
        public sealed class RuleRef
        {
            [JsonPropertyName("rule_name")]
            [Description("The rule name (same meaning as rule_name in add/delete).")]
            public string RuleName { get; set; }

            [JsonPropertyName("is_external")]
            [Description("True if the rule is an external rule; false for an internal rule.")]
            public bool IsExternal { get; set; }
        }

        [McpServerTool(Name = "edit_event_triggers", Destructive = true, Idempotent = false, OpenWorld = false)]
        [Description("Edits iLogic event triggers for ONE target — either a single GLOBAL scope or a single DOCUMENT — by applying a batch of operations. Rules are identified by reference (rule_name + is_external), not by index.\r\n" +
                     "Set is_global=true and global_scope=<scope> to edit global triggers (AllDocuments/PartDocuments/AssemblyDocuments/DrawingDocuments). Set is_global=false (default) with `document` (defaults to the active document) to edit a document's triggers. One call targets one container; to edit another scope or document, make another call.\r\n\r\n" +
                     "operations is an array; each item has an `operation` and a `trigger_event`:\r\n" +
                     "- add: appends a rule (rule_name + is_external); optional 0-based `index` inserts at that position instead. Duplicates are allowed.\r\n" +
                     "- delete: removes ALL entries matching rule_name + is_external for that trigger_event; reports removed_count. Fails if there is no match.\r\n" +
                     "- reorder: replaces the order of the trigger_event's list with `new_order`, which must be a permutation of the current entries (same rules and multiplicity).\r\n" +
                     "Operations in a batch are applied in order and validated as a whole against the cumulative effect of earlier operations — if the batch would reach an invalid intermediate state (e.g. deleting the same rule twice, or a reorder whose new_order does not match the list after a sibling add/delete on the same trigger event), the entire batch is rejected and nothing is applied.\r\n\r\n" +
                     "UNDO: document-target edits run inside an Inventor transaction and are undoable via Ctrl+Z (the whole batch is atomic — if any operation fails, none are applied). GLOBAL-target edits are application-global settings and are NOT undoable — confirm with the user before editing global triggers.\r\n" +
                     "Every referenced rule must already exist: internal rules (is_external=false) must be present in the target document, and external rules (is_external=true) must resolve against the configured External Rule Directories. An add or reorder that references a rule that does not exist fails the whole batch (nothing is applied) — create the rule first (e.g. via create_ilogic_rule), then register the trigger. Internal rules are not supported on global scopes; global triggers must use external rules.\r\n" +
                     "External rules are stored and reported by name WITHOUT a file extension, matching the Inventor UI (the extension is resolved on demand). You may supply rule_name as the stored name (Test34), with a supported extension (Test34.txt), or as an absolute path under a configured External Rule Directory; all forms resolve to the same trigger entry. Dropping the extension in the stored name is safe and requires no follow-up: at fire time iLogic resolves against every supported extension (.iLogicVb, .vb, .txt). Do not re-add a rule with its extension to \"correct\" a name reported without one.\r\n\r\n" +
                     "For operations this tool does not cover (e.g. RemoveDuplicates, removing all rules for a trigger event, replacing an entire scope's set, or removing a single occurrence among duplicates by position), run VB.NET via execute_ilogic_code against `iLogicVb.Automation.EventTriggers` — entry points: GlobalEventTriggers.Item(scope), DocumentTriggeredRules(doc), CreateTriggeredRule(name, isExternal), and per-trigger Item(triggerEvent) with Add/Insert/RemoveAt/RemoveAll/RemoveDuplicates.")]
        public static Result<EditEventTriggersResult> EditEventTriggers(
            [Description("True to edit the GLOBAL event triggers; false (default) to edit a document's event triggers.")] bool is_global = false,
            [Description("The document to edit when is_global is false. Defaults to the active document.")] DocumentScope document = null,
            [Description("Required when is_global is true: the scope to edit (AllDocuments, PartDocuments, AssemblyDocuments, DrawingDocuments). Ignored when is_global is false.")] EventTriggerScope? global_scope = null,
            [Description("The batch of operations to apply to this target. Each item: operation (add/delete/reorder), trigger_event, and the fields for that operation.")] List<EditEventTriggerOperation> operations = null)
        {
            // Taken outside the Inventor invocation so both the global and the document delegate
            // can log through it.
            var log = LoggerService.Get(nameof(EventTriggerTools));

            // Checked before any Inventor call, so an empty batch never opens a transaction.
            if (operations == null || operations.Count == 0)
            {
                return new Result<EditEventTriggersResult>
                {
                    Success = false,
                    Message = "operations is required and must contain at least one operation."
                };
            }

            // Global scopes are application-global settings and are edited outside an Inventor transaction.
            if (is_global)
            {
                // Plain Invoke with no transaction, because global scopes are application
                // settings; rollback on failure comes from the snapshot inside ApplyOperations.
                return InventorContext.Invoke(invApp =>
                {
                    try
                    {
                        var ilogic = ILogicExecutor.GetILogicAutomation(invApp, out var initError);
                        if (ilogic == null)
                            return new Result<EditEventTriggersResult> { Success = false, Message = initError };

                        var et = ilogic.EventTriggers;
                        var container = ResolveContainer(et, true, global_scope, null, out var targetLabel, out var resolveError, out _);
                        if (container == null)
                            return new Result<EditEventTriggersResult> { Success = false, Message = resolveError };

                        // Document is null here; ApplyOperations validates events and rules
                        // against the global scope instead.
                        if (!ApplyOperations(et, ilogic, container, operations, invApp, true, null, global_scope.Value,
                                out var results, out var applyError))
                        {
                            return new Result<EditEventTriggersResult> { Success = false, Message = applyError };
                        }

                        // Logged only on success; failures return their message without an
                        // information log.
                        log.LogInformation("edit_event_triggers: applied {Count} op(s) to {Target}", results.Count, targetLabel);
                        return new Result<EditEventTriggersResult>
                        {
                            Success = true,
                            Message = "Success",
                            Data = new EditEventTriggersResult { Target = targetLabel, Undoable = false, OperationResults = results }
                        };
                    }
                    catch (System.Exception ex)
                    {
                        var msg = "Exception in edit_event_triggers (global): " + ex.Message;
                        log.LogError(ex, msg);
                        return new Result<EditEventTriggersResult> { Success = false, Message = msg };
                    }
                });
            }

            // Called outside the lambda so that GetCurrentMethod reports EditEventTriggers and not
            // the delegate; the name is passed as the transaction name.
            var toolTxn = InvMcpToolsUtil.GetToolTxnName(MethodBase.GetCurrentMethod());
            // Each return pairs a transaction status with the result: StatusCancelled on every
            // failure path and StatusSuccess only once all operations were applied.
            return InventorContext.InvokeTransaction<Result<EditEventTriggersResult>>(invApp =>
            {
                try
                {
                    var ilogic = ILogicExecutor.GetILogicAutomation(invApp, out var initError);
                    // Even an early failure before any edit returns StatusCancelled, so the
                    // transaction is never committed with nothing valid in it.
                    if (ilogic == null)
                        return (ETxnStatus.StatusCancelled, new Result<EditEventTriggersResult> { Success = false, Message = initError });

                    var et = ilogic.EventTriggers;
                    // resolvedDoc is passed on so ApplyOperations can check events and internal
                    // rules against that document.
                    var container = ResolveContainer(et, false, null, document, out var targetLabel, out var resolveError, out var resolvedDoc);
                    if (container == null)
                        return (ETxnStatus.StatusCancelled, new Result<EditEventTriggersResult> { Success = false, Message = resolveError });

                    // The scope argument is a placeholder on this path; ApplyOperations reads
                    // globalScope only when isGlobal is true.
                    if (!ApplyOperations(et, ilogic, container, operations, invApp, false, resolvedDoc, default(EventTriggerScope),
                            out var results, out var applyError))
                    {
                        return (ETxnStatus.StatusCancelled, new Result<EditEventTriggersResult> { Success = false, Message = applyError });
                    }

                    log.LogInformation("edit_event_triggers: applied {Count} op(s) to {Target}", results.Count, targetLabel);
                    return (ETxnStatus.StatusSuccess, new Result<EditEventTriggersResult>
                    {
                        Success = true,
                        Message = "Success",
                        Data = new EditEventTriggersResult { Target = targetLabel, Undoable = true, OperationResults = results }
                    });
                }
                catch (System.Exception ex)
                {
                    // Exceptions also cancel the transaction, so a throw partway through the apply
                    // phase leaves no committed edits.
                    var msg = "Exception in edit_event_triggers (document): " + ex.Message;
                    log.LogError(ex, msg);
                    return (ETxnStatus.StatusCancelled, new Result<EditEventTriggersResult> { Success = false, Message = msg });
                }
            }, toolTxn);
        }

        /// <summary>
        /// Resolves the target container. Global: <c>EventTriggers.GlobalEventTriggers[scope]</c>; document:
        /// <c>EventTriggers.DocumentTriggeredRules(doc)</c>. Both expose the same <see cref="RulesOnAllTriggers"/>
        /// surface, so everything downstream is scope-agnostic. Returns null and sets <paramref name="error"/> on failure.
        /// </summary>
        private static RulesOnAllTriggers ResolveContainer(EventTriggers et, bool isGlobal, EventTriggerScope? globalScope,
            DocumentScope document, out string label, out string error, out Document resolvedDoc)
        {
            // Out values start as null so every early return leaves them defined.
            label = null;
            error = null;
            resolvedDoc = null;

            if (isGlobal)
            {
                // Only the edit path can reach here without a scope; the read path picks all
                // scopes itself instead.
                if (!globalScope.HasValue)
                {
                    error = "global_scope is required when is_global is true.";
                    return null;
                }
                // Label format matches get_event_triggers, so results from both tools name the
                // target the same way.
                label = $"global:{globalScope.Value}";
                return et.GlobalEventTriggers[globalScope.Value];
            }

            // Resolve sets error itself; this method just passes along the null.
            var doc = DocumentScope.Resolve(document, out error, out _);
            if (doc == null) return null;

            // Set only on success, so callers see a document exactly when a document container was
            // returned.
            resolvedDoc = doc;
            label = $"document:{doc.DisplayName}";
            return et.get_DocumentTriggeredRules(doc);
        }

        /// <summary>
        /// Validates the whole batch against a per-event working model (copies of each list), rejecting with an error
        /// if any operation would reach an invalid intermediate state. Only when every op validates are the operations
        /// applied to the real container; a failure while applying to a global scope restores the previous state.
        /// </summary>
        private static bool ApplyOperations(EventTriggers et, IiLogicAutomation ilogic, RulesOnAllTriggers container,
            List<EditEventTriggerOperation> operations, global::Inventor.Application invApp, bool isGlobal,
            Document doc, EventTriggerScope globalScope, out List<OperationResult> results, out string error)
        {
            // results stays empty through validation and is filled only while the live container
            // is changed.
            results = new List<OperationResult>();
            error = null;

            // Lazily built set of the document's internal rule names — only built when an internal rule is referenced.
            HashSet<string> internalRuleNames = null;

            // Working model: event -> list of (ruleName, isExternal), in current array order. Ops validate against and
            // mutate this; the real container is only touched once everything validates.
            var working = new Dictionary<TriggerEvent, List<(string Name, bool IsExternal)>>();

            // Phase 1 works only on the working model; any error here returns before the live
            // container is touched.
            for (var i = 0; i < operations.Count; i++)
            {
                var op = operations[i];
                // A null Operation gives a null opName, which falls into the unknown-operation
                // error, and the message quotes the raw value.
                var opName = op.Operation?.Trim().ToLowerInvariant();
                if (opName != "add" && opName != "delete" && opName != "reorder")
                {
                    error = $"operations[{i}]: unknown operation '{op.Operation}'. Use add, delete, or reorder.";
                    return false;
                }

                // An out-of-range numeric value is accepted silently by the enum; guard explicitly.
                if (!Enum.IsDefined(typeof(TriggerEvent), op.TriggerEvent))
                {
                    error = $"operations[{i}]: unknown or missing trigger_event (received numeric value {(int)op.TriggerEvent}). " +
                            $"Valid trigger_event values are: {string.Join(", ", Enum.GetNames(typeof(TriggerEvent)))}.";
                    return false;
                }

                // Event validity is checked per operation because iLogic may allow an event for
                // one scope or document type but not another.
                if (isGlobal)
                {
                    // A non-empty string from iLogic means the event is not allowed for this
                    // global scope.
                    var sFail = et.GetTriggerEventValidationFailureForGlobalScope(op.TriggerEvent, globalScope);
                    if (!string.IsNullOrEmpty(sFail))
                    {
                        error = $"operations[{i}]: {sFail}";
                        return false;
                    }
                }
                else if (doc != null)
                {
                    // Check that the event is valid for the target document before anything is applied.
                    var docEventFail = et.GetTriggerEventValidationFailureForDocument(op.TriggerEvent, doc);
                    if (!string.IsNullOrEmpty(docEventFail))
                    {
                        error = $"operations[{i}]: {docEventFail}";
                        return false;
                    }
                }

                // Ensure the working list for this op's event exists (snapshot from the live container on first touch).
                var list = GetWorkingList(working, container, op.TriggerEvent);

                switch (opName)
                {
                    case "add":
                    {
                        // Whitespace-only names are rejected before any directory or document
                        // lookup.
                        if (string.IsNullOrWhiteSpace(op.RuleName))
                        {
                            error = $"operations[{i}] (add): rule_name is required.";
                            return false;
                        }

                        if (op.Index.HasValue && op.Index.Value < 0)
                        {
                            error = $"operations[{i}] (add): index must be >= 0.";
                            return false;
                        }

                        // Validate the rule and resolve the name to the canonical form that is stored.
                        var queried = op.RuleName;
                        // Passing the name by ref lets validation replace it with the canonical
                        // stored form, for example an external name given with an extension.
                        var validationFail = ValidateRuleReference(et, ilogic, invApp, doc, isGlobal, globalScope,
                            ref queried, op.IsExternal, ref internalRuleNames);
                        if (validationFail != null)
                        {
                            error = $"operations[{i}] (add): {validationFail}";
                            return false;
                        }

                        // Writing back to the operation is what makes phase 2 create the trigger
                        // under the canonical name and not the raw input.
                        op.RuleName = queried;

                        // Example: with 3 entries, index 10 clamps to 3 and appends, index 1
                        // inserts before the current second entry, and no index appends.
                        var insertAt = op.Index.HasValue ? Math.Min(op.Index.Value, list.Count) : list.Count;
                        list.Insert(insertAt, (op.RuleName, op.IsExternal));
                        break;
                    }

                    case "delete":
                    {
                        if (string.IsNullOrWhiteSpace(op.RuleName))
                        {
                            error = $"operations[{i}] (delete): rule_name is required.";
                            return false;
                        }

                        // Normalize an external name the same way stored names are written, so the match succeeds.
                        if (op.IsExternal)
                        {
                            var canonical = op.RuleName;
                            NormalizeExternalRuleNameForTrigger(invApp, ref canonical);
                            op.RuleName = canonical;
                        }
                        // Matching is case-insensitive and removes every duplicate. Deleting the
                        // same rule twice in one batch fails on the second operation, because the
                        // first already removed it from the working list.
                        var removed = list.RemoveAll(r => r.IsExternal == op.IsExternal &&
                                                          string.Equals(r.Name, op.RuleName, StringComparison.OrdinalIgnoreCase));
                        // A delete that matches nothing fails the whole batch, so the caller
                        // learns that the reference was wrong.
                        if (removed == 0)
                        {
                            error = $"operations[{i}] (delete): no matching trigger '{op.RuleName}' (is_external={op.IsExternal}) for {op.TriggerEvent}.";
                            return false;
                        }
                        break;
                    }

                    case "reorder":
                    {
                        // An empty new_order is rejected even when the current list is empty, so
                        // reorder cannot be used to clear an event.
                        if (op.NewOrder == null || op.NewOrder.Count == 0)
                        {
                            error = $"operations[{i}] (reorder): new_order is required and must be non-empty.";
                            return false;
                        }

                        // Each entry must reference an existing rule, just like an add; one bad
                        // entry rejects the batch before the permutation check runs.
                        foreach (var r in op.NewOrder)
                        {
                            // Validate each entry and resolve it to the canonical stored name.
                            var candidate = r.RuleName;
                            var rFail = ValidateRuleReference(et, ilogic, invApp, doc, isGlobal, globalScope,
                                ref candidate, r.IsExternal, ref internalRuleNames);
                            if (rFail != null)
                            {
                                error = $"operations[{i}] (reorder): {rFail}";
                                return false;
                            }
                            r.RuleName = candidate;
                        }

                        // Compared against the working list, which already reflects earlier adds
                        // and deletes on this event in the same batch.
                        if (!IsPermutation(list, op.NewOrder, out var permError))
                        {
                            error = $"operations[{i}] (reorder): {permError}";
                            return false;
                        }

                        // The working list takes the new order so any later operation on this
                        // event validates against it.
                        list.Clear();
                        foreach (var r in op.NewOrder)
                            list.Add((r.RuleName, r.IsExternal));
                        break;
                    }
                }
            }

            // --- Phase 2: every op validated — now apply the real API in order. ---
            // Global scopes are not covered by an Inventor transaction, so snapshot the container before phase 2 and
            // restore it on failure. Document targets run inside InvokeTransaction, which rolls back on failure.
            var globalSnapshot = isGlobal ? SnapshotAllTriggerRules(container) : null;
            try
            {
                // Phase 2 replays the operations in the same order as phase 1, so live indices and
                // matches line up with what was validated.
                foreach (var op in operations)
                {
                    // No null check here, because phase 1 already rejected any operation with a
                    // missing or unknown name.
                    var opName = op.Operation.Trim().ToLowerInvariant();
                    // The per-event list is fetched fresh for each operation, so it reflects
                    // changes made by earlier operations.
                    var rulesForTrigger = container[op.TriggerEvent];
                    switch (opName)
                    {
                        case "add":
                        {
                            // A new TriggeredRule is built from the canonical name and kind
                            // written back during validation.
                            var tr = et.CreateTriggeredRule(op.RuleName, op.IsExternal);
                            string detail;
                            if (op.Index.HasValue)
                            {
                                // Clamped again against the live count, which should equal the
                                // working model's count at this point.
                                var insertAt = Math.Min(op.Index.Value, rulesForTrigger.Count);
                                rulesForTrigger.Insert(insertAt, tr);
                                detail = $"inserted at {insertAt}";
                            }
                            else
                            {
                                rulesForTrigger.Add(tr);
                                detail = "appended";
                            }
                            results.Add(new OperationResult
                            {
                                Operation = "add",
                                TriggerEvent = op.TriggerEvent.ToString(),
                                Outcome = "applied",
                                Detail = detail
                            });
                            break;
                        }

                        case "delete":
                        {
                            // The built TriggeredRule serves only as the match key; RemoveAll
                            // returns how many entries were dropped.
                            var target = et.CreateTriggeredRule(op.RuleName, op.IsExternal);
                            var removedCount = rulesForTrigger.RemoveAll(target);
                            results.Add(new OperationResult
                            {
                                Operation = "delete",
                                TriggerEvent = op.TriggerEvent.ToString(),
                                Outcome = "applied",
                                Detail = $"removed {removedCount}",
                                RemovedCount = removedCount
                            });
                            break;
                        }

                        case "reorder":
                        {
                            // ApplyReorder restores this event's list itself if ReplaceAll throws,
                            // then rethrows into the catch below.
                            ApplyReorder(et, rulesForTrigger, op.NewOrder);
                            results.Add(new OperationResult
                            {
                                Operation = "reorder",
                                TriggerEvent = op.TriggerEvent.ToString(),
                                Outcome = "applied",
                                Detail = $"reordered {op.NewOrder.Count} rules"
                            });
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Global scopes are not transactional: restore the snapshot before returning the failure so the
                // batch leaves no partially-applied state. (Document targets get rollback from the surrounding Inventor
                // transaction — skip the manual restore there.)
                if (globalSnapshot != null)
                {
                    try
                    {
                        // Restores every event from the snapshot, putting global scopes back to
                        // their state before the batch.
                        RestoreAllTriggerRules(container, globalSnapshot);
                    }
                    catch (Exception restoreEx)
                    {
                        // A failed restore is only logged; the caller still gets the original
                        // apply error.
                        LoggerService.Get(nameof(EventTriggerTools)).LogError(restoreEx,
                            "edit_event_triggers: failed to restore global triggers after a phase-2 error");
                    }
                }
                // The message carries the first exception that stopped the apply phase.
                error = "Applying operations failed: " + ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies every event's rule list so the container can be restored later.
        /// </summary>
        private static Dictionary<TriggerEvent, TriggeredRule[]> SnapshotAllTriggerRules(RulesOnAllTriggers container)
        {
            // Each event's list is copied into its own array, so later edits to the live list do
            // not change the snapshot's order or length.
            var snap = new Dictionary<TriggerEvent, TriggeredRule[]>();
            // Empty events are recorded too, so a restore also clears entries that an add put into
            // a list that was empty before.
            foreach (TriggerEvent te in Enum.GetValues(typeof(TriggerEvent)))
            {
                var one = container[te];
                var arr = new TriggeredRule[one.Count];
                for (var i = 0; i < one.Count; i++)
                    arr[i] = one[i];
                snap[te] = arr;
            }
            return snap;
        }

        /// <summary>
        /// Writes each saved array back with ReplaceAll, one event at a time, in dictionary order.
        /// </summary>
        private static void RestoreAllTriggerRules(RulesOnAllTriggers container, Dictionary<TriggerEvent, TriggeredRule[]> snapshot)
        {
            foreach (var kv in snapshot)
                container[kv.Key].ReplaceAll(kv.Value);
        }

        /// <summary>
        /// Replaces the list's entries with the rules in <paramref name="newOrder"/> via <c>ReplaceAll</c>.
        /// If the replacement fails, the original entries are put back before the exception is rethrown.
        /// </summary>
        private static void ApplyReorder(EventTriggers et, RulesOnOneTrigger list, List<RuleRef> newOrder)
        {
            // Keep the original entries so they can be restored unchanged.
            var before = new List<TriggeredRule>();
            // The original entries are captured before replacement so the catch can put them back.
            for (var i = 0; i < list.Count; i++)
                before.Add(list[i]);

            // Fresh TriggeredRule objects are built from the canonical names, not taken from the
            // current list.
            var reordered = new List<TriggeredRule>(newOrder.Count);
            foreach (var r in newOrder)
                reordered.Add(et.CreateTriggeredRule(r.RuleName, r.IsExternal));

            try
            {
                // The whole list is swapped in one call, not moved entry by entry.
                list.ReplaceAll(reordered.ToArray());
            }
            catch
            {
                // Restore the list so a rejected reorder leaves the original order intact.
                list.ReplaceAll(before.ToArray());
                // Rethrowing hands the error to ApplyOperations, which still restores global
                // scopes and reports the failure.
                throw;
            }
        }

        /// <summary>
        /// Returns (creating on first use) the working list for <paramref name="te"/>, snapshotted from the live container.
        /// </summary>
        private static List<(string Name, bool IsExternal)> GetWorkingList(
            Dictionary<TriggerEvent, List<(string Name, bool IsExternal)>> working,
            RulesOnAllTriggers container,
            TriggerEvent te)
        {
            // Caching by event means a list is copied from the live container at most once per
            // batch.
            if (!working.TryGetValue(te, out var list))
            {
                list = new List<(string Name, bool IsExternal)>();
                var live = container[te];
                // Only name and kind are kept, which is all that add, delete and reorder compare.
                for (var i = 0; i < live.Count; i++)
                {
                    var r = live[i];
                    list.Add((r.RuleName, r.IsExternal));
                }
                working[te] = list;
            }
            return list;
        }

        /// <summary>Composite (IsExternal | RuleName) key.</summary>
        private static string RefKey(string ruleName, bool isExternal)
        {
            // Example: ("Test34", true) gives "E|Test34" and ("Test34", false) gives "I|Test34",
            // so the two kinds never collide; a null name is treated as empty.
            return (isExternal ? "E|" : "I|") + (ruleName ?? string.Empty);
        }

        /// <summary>
        /// Checks that <paramref name="newOrder"/> has exactly the same rules and multiplicity as
        /// <paramref name="current"/> (a set-equal arrangement), regardless of order.
        /// </summary>
        private static bool IsPermutation(List<(string Name, bool IsExternal)> current, List<RuleRef> newOrder, out string error)
        {
            error = null;
            // Counts are keyed case-insensitively, in line with how delete and internal-rule
            // lookup compare names.
            var currentCounts = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (var r in current)
            {
                var key = RefKey(r.Name, r.IsExternal);
                // Counting instead of using a set keeps multiplicity, so duplicate entries must
                // appear in new_order the same number of times.
                currentCounts[key] = currentCounts.TryGetValue(key, out var c) ? c + 1 : 1;
            }

            var requested = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            foreach (var r in newOrder)
            {
                var key = RefKey(r.RuleName, r.IsExternal);
                requested[key] = requested.TryGetValue(key, out var c) ? c + 1 : 1;
            }

            // Example: current [A int, B ext, A int] gives I|A=2 and E|B=1, so new_order [B ext, A
            // int, A int] passes, while [A int, B ext] fails because I|A is 1.
            var sameCount = currentCounts.Count == requested.Count &&
                            currentCounts.All(kv => requested.TryGetValue(kv.Key, out var c) && c == kv.Value);

            if (!sameCount)
            {
                // The message lists both sequences so the caller can see which entry is missing or
                // extra.
                error = $"new_order must be a permutation of the current {current.Count} rule(s) " +
                        $"(same rules and multiplicity, reordered). Current: [{DescribeCurrent(current)}]; " +
                        $"requested: [{DescribeRefs(newOrder)}].";
                return false;
            }

            return true;
        }

        private static string DescribeCurrent(List<(string Name, bool IsExternal)> current)
        {
            // Produces items such as "Test34(ext=True)", joined with commas.
            return string.Join(", ", current.Select(r => $"{r.Name}(ext={r.IsExternal})"));
        }

        private static string DescribeRefs(List<RuleRef> refs)
        {
            return string.Join(", ", refs.Select(r => $"{r.RuleName}(ext={r.IsExternal})"));
        }

        /// <summary>
        /// Validates a rule reference against its origin. External: <c>FindExternalRuleInConfiguredDirectories</c>
        /// (the name is rewritten to the canonical reference name); failure rejects. Internal (doc scope only):
        /// present in <c>EnumerateRules(doc,false)</c> (cached per batch). Finally <c>CreateTriggeredRule</c> plus
        /// the matching validation call must report no failure. Returns an error message, or null when the reference is valid.
        /// </summary>
        private static string ValidateRuleReference(EventTriggers et, IiLogicAutomation ilogic, global::Inventor.Application invApp, Document doc,
            bool isGlobal, EventTriggerScope globalScope, ref string ruleName, bool isExternal,
            ref HashSet<string> internalRuleNames)
        {
            // External references are resolved against the directories configured in iLogic; the
            // document is not consulted.
            if (isExternal)
            {
                try
                {
                    var dirs = ILogicExecutor.GetExternalRuleDirectories(invApp);
                    // A non-null dirError means no matching file was found, and the batch is
                    // rejected with a hint to create the rule first.
                    var (fullPath, dirError) = ILogicToolsUtil.FindExternalRuleInConfiguredDirectories(ruleName, dirs);
                    if (dirError != null)
                        return $"external rule '{ruleName}' could not be resolved against the configured External Rule Directories: {dirError}. Create the rule first, then register the trigger.";
                    // Store the canonical reference name for the resolved file.
                    ruleName = ILogicToolsUtil.ToExternalRuleReferenceNameFromFullPath(fullPath, dirs);
                }
                catch (Exception ex)
                {
                    // Exceptions from directory lookup become an error string here, so they reject
                    // the batch during validation and never reach phase 2.
                    return $"external rule '{ruleName}' could not be validated: {ex.Message}.";
                }
            }
            else
            {
                // Internal rules live inside a document, so a global scope accepts only external
                // references.
                if (isGlobal)
                    return $"internal rule '{ruleName}' cannot be added to a global event trigger; global triggers support external rules only.";

                // Document scope: cached enumeration of the document's internal rules.
                if (internalRuleNames == null)
                {
                    internalRuleNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (var r in ILogicExecutor.EnumerateRules(ilogic, doc, false))
                        internalRuleNames.Add(r.Name);
                }

                // The lookup ignores case, so "myrule" matches a document rule named "MyRule".
                if (!internalRuleNames.Contains(ruleName))
                    return $"internal rule '{ruleName}' does not exist in the target document. Create the rule first, then register the trigger.";
            }

            // Let iLogic validate the triggered rule for the target as well.
            var probe = et.CreateTriggeredRule(ruleName, isExternal);
            // The scope or the document is chosen by isGlobal; in the document branch doc was
            // resolved by the caller.
            var failure = isGlobal
                ? et.GetTriggeredRuleValidationFailureForGlobalScope(probe, globalScope)
                : et.GetTriggeredRuleValidationFailureForDocument(probe, doc);
            if (!string.IsNullOrEmpty(failure))
                return failure;
            return null;
        }

        /// <summary>
        /// Resolves the name across the configured directories via <c>FindExternalRuleInConfiguredDirectories</c>
        /// and canonicalizes it through <c>ToExternalRuleReferenceNameFromFullPath</c>. An unresolved name falls back
        /// to <see cref="ToApiRuleName"/>.
        /// </summary>
        private static void NormalizeExternalRuleNameForTrigger(global::Inventor.Application invApp, ref string ruleName)
        {
            // Uses the same directory lookup as validation, but ignores its error, so an
            // unresolved name is not a failure here.
            var dirs = ILogicExecutor.GetExternalRuleDirectories(invApp);
            var (fullPath, _) = ILogicToolsUtil.FindExternalRuleInConfiguredDirectories(ruleName, dirs);
            if (fullPath != null)
            {
                // On a match, the name becomes the same canonical reference name that add stores,
                // so delete matches entries created by add.
                ruleName = ILogicToolsUtil.ToExternalRuleReferenceNameFromFullPath(fullPath, dirs);
                return;
            }
            // No directory match — fall back to stripping a supported extension.
            ruleName = ToApiRuleName(ruleName, isExternal: true);
        }

        /// <summary>
        /// External-rule name without its extension: drops a trailing supported external-rule extension so the
        /// name matches the stored <c>TriggeredRule.RuleName</c> (e.g. <c>"Test34.iLogicVb"</c> &rarr; <c>"Test34"</c>).
        /// </summary>
        private static string ToApiRuleName(string ruleName, bool isExternal)
        {
            // Internal names and null or empty input are returned unchanged.
            if (!isExternal || string.IsNullOrEmpty(ruleName))
                return ruleName;

            // GetExtension takes only the last extension: "a.b.vb" gives ".vb", and a name without
            // a dot gives an empty string.
            var ext = System.IO.Path.GetExtension(ruleName);
            // Example: "Test34.iLogicVb" has length 15 and extension length 9, so an accepted
            // extension leaves the first 6 characters, "Test34"; a rejected extension returns the
            // name unchanged.
            return ILogicExecutor.IsValidExternalRuleExtension(ext)
                ? ruleName.Substring(0, ruleName.Length - ext.Length)
                : ruleName;
        }
        #endregion
    }
}
