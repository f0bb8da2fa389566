using Autodesk.Inventor.Mcp.Utilities;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Inventor;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Server;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Autodesk.Inventor.Mcp.Tools;

/// <summary>
/// Lets the MCP server discover the public static methods below that carry McpServerTool. The class
/// keeps no instance or static mutable state; each tool works only on the document it resolves.
/// </summary>
[McpServerToolType]
internal sealed class RepresentationTools
{
    /// <summary>
    /// Expression-bodied, so LoggerService.Get("RepresentationTools") runs on every use of _logger
    /// instead of being cached in a field of this class.
    /// </summary>
    private static ILogger _logger => LoggerService.Get("RepresentationTools");

    /// <summary>
    /// Read-only tool. Model states are read for parts and assemblies, design views for both,
    /// positional representations only for assemblies, and sheet metal flags only for parts.
    /// Drawings and other document types fail with a message. Each section has its own try/catch or
    /// a helper that catches internally, so a failure in one section leaves the others filled.
    /// </summary>
    [McpServerTool(Name = "get_representations", ReadOnly = true)]
    [Description(@"Gets all available representations from an Inventor part or assembly document.

FOR PARTS:
• Model States: Different configurations with suppressed features, changed parameters, or member selections.
• Design View Representations: Saved visual states including visibility, colors, transparency.
• Sheet Metal State: For sheet metal parts, includes folded/flat pattern state and HasFlatPattern.

FOR ASSEMBLIES:
• Model States: Assembly-level configurations. When a model state references another model state's BOM (BOM Reference), bomReferenceParentName is set to the parent model state name.
• Positional Representations: Different positions/orientations of components (e.g., drawer open vs closed).
• Design View Representations: Saved visual states.

FACTORY/MEMBER INFO:
• isFactory: True if this is a factory document (defines variations)
• isMember: True if this is a member document (instance of a factory variation)
• factoryType: 'iPart', 'iAssembly', 'ModelState', or empty

USAGE:
• get_representations() - Get all representations from active document
• get_representations(document: { filePathOrName: 'C:\Parts\Part.ipt' }) - Get representations from specific file")]
    public static Result<Representations> GetRepresentations(
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null)
    {
        // The whole body runs inside InventorContext.Invoke, and the lambda's Result becomes the
        // tool's return value. Exceptions thrown inside the lambda are caught by the catch at its
        // end and turned into a failed Result instead of escaping to the caller.
        return InventorContext.Invoke(invApp =>
        {
            try
            {
                var result = new Representations();

                // Resolve returns null together with an error text when the scope can't be matched
                // to a document. That text is passed back unchanged as the failure message, with
                // Data left null.
                var doc = DocumentScope.Resolve(document, out var errorMessage, out _);
                if (doc is null)
                    return new Result<Representations> { Success = false, Message = errorMessage!, Data = null };

                result.DocumentPath = doc.FullFileName;
                result.DocumentType = doc.DocumentType.ToString();

                // In the part branch, a null ComponentDefinition skips every section. The code
                // then falls through to a success result whose lists are empty and whose message
                // reads "No representations found".
                if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                {
                    var partDoc = (PartDocument)doc;
                    var compDef = partDoc.ComponentDefinition;
                    if (compDef is not null)
                    {
                        // Model States
                        GetModelStates(compDef.ModelStates, result.ModelStates);

                        // Design View Representations
                        try
                        {
                            // Reading RepresentationsManager can throw. The empty catch below
                            // leaves DesignViewRepresentations empty, and model states and factory
                            // flags are still reported.
                            var repsMgr = compDef.RepresentationsManager;
                            if (repsMgr is not null)
                                GetDesignViewRepresentations(repsMgr, result.DesignViewRepresentations);
                        }
                        catch { /* ignored */ }

                        // Factory/Member info - access off PartComponentDefinition.
                        result.IsFactory = compDef.IsiPartFactory || compDef.IsModelStateFactory;
                        // IsFactory and IsMember each OR together the iPart flag and the
                        // model-state flag. FactoryType prefers "iPart" when both factory flags
                        // are true. Only factory flags set FactoryType, so for a member-only
                        // document it keeps its default value.
                        result.IsMember = compDef.IsiPartMember || compDef.IsModelStateMember;
                        if (compDef.IsiPartFactory)
                            result.FactoryType = "iPart";
                        else if (compDef.IsModelStateFactory)
                            result.FactoryType = "ModelState";

                        // Sheet Metal
                        try
                        {
                            // SheetMetalComponentDefinition is a specialised
                            // PartComponentDefinition, so this type test tells sheet metal parts
                            // apart from ordinary parts. HasFlatPattern is copied as-is whether or
                            // not the flat pattern is currently shown.
                            if (compDef is SheetMetalComponentDefinition sheetMetalDef)
                            {
                                result.IsSheetMetal = true;
                                result.HasFlatPattern = sheetMetalDef.HasFlatPattern;
                                try
                                {
                                    // The flat pattern counts as active only when the document's
                                    // ActivatedObject is that same FlatPattern object. A missing
                                    // flat pattern, any other activated object, or an exception
                                    // while reading gives "Folded", so the field is always one of
                                    // the two strings for sheet metal parts.
                                    var activated = partDoc.ActivatedObject;
                                    if (sheetMetalDef.FlatPattern is not null && activated == sheetMetalDef.FlatPattern)
                                        result.SheetMetalActiveState = "FlatPattern";
                                    else
                                        result.SheetMetalActiveState = "Folded";
                                }
                                catch { result.SheetMetalActiveState = "Folded"; }
                            }
                            else
                                result.IsSheetMetal = false;
                        }
                        catch { /* ignored */ }
                    }
                }
                else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    // The assembly branch mirrors the part branch but adds positional
                    // representations and uses the iAssembly flags. It never sets the sheet metal
                    // fields, so IsSheetMetal keeps its default and the summary skips it.
                    var asmDoc = (AssemblyDocument)doc;
                    var compDef = asmDoc.ComponentDefinition;
                    if (compDef is not null)
                    {
                        // Model States
                        GetModelStates(compDef.ModelStates, result.ModelStates);

                        // Representations Manager (Positional and Design View)
                        try
                        {
                            var repsMgr = compDef.RepresentationsManager;
                            if (repsMgr is not null)
                            {
                                // Both helpers catch their own enumeration errors, so the
                                // surrounding try only guards the read of RepresentationsManager
                                // itself. Positional representations are filled before design
                                // views, but neither depends on the other.
                                GetPositionalRepresentations(repsMgr, result.PositionalRepresentations);
                                GetDesignViewRepresentations(repsMgr, result.DesignViewRepresentations);
                            }
                        }
                        catch { /* ignored */ }

                        // Factory/Member info
                        result.IsFactory = compDef.IsiAssemblyFactory || compDef.IsModelStateFactory;
                        // FactoryType is set the same way as for parts, with "iAssembly" taking
                        // precedence over "ModelState" when both factory flags are true.
                        result.IsMember = compDef.IsiAssemblyMember || compDef.IsModelStateMember;
                        if (compDef.IsiAssemblyFactory)
                            result.FactoryType = "iAssembly";
                        else if (compDef.IsModelStateFactory)
                            result.FactoryType = "ModelState";
                    }
                }
                else
                {
                    // Drawings, presentations and any other type stop here with Success false and
                    // no data. DocumentPath and DocumentType were already set on result but are
                    // discarded along with it.
                    var msg = $"Document type {doc.DocumentType} does not support representations";
                    return new Result<Representations> { Success = false, Message = msg, Data = null };
                }
                
                // Builds the short Message from the non-empty counts only. For example, 3 model
                // states, no positional reps and 2 design views give "Retrieved: 3 Model States, 2
                // Design View Reps". If everything is empty and the part is not sheet metal, the
                // message is "No representations found" and the result still succeeds.
                var summaryParts = new List<string>();
                if (result.ModelStates.Count > 0)
                    summaryParts.Add($"{result.ModelStates.Count} Model States");
                if (result.PositionalRepresentations.Count > 0)
                    summaryParts.Add($"{result.PositionalRepresentations.Count} Positional Reps");
                if (result.DesignViewRepresentations.Count > 0)
                    summaryParts.Add($"{result.DesignViewRepresentations.Count} Design View Reps");
                // IsSheetMetal is compared to true, so both null (for assemblies) and false skip
                // the sheet metal entry. A sheet metal part adds "Sheet Metal (Folded)" or "Sheet
                // Metal (FlatPattern)".
                if (result.IsSheetMetal == true)
                    summaryParts.Add($"Sheet Metal ({result.SheetMetalActiveState})");
                
                string message = summaryParts.Count > 0 
                    ? "Retrieved: " + string.Join(", ", summaryParts) 
                    : "No representations found";

                // Summary is built separately from Message: Message gives counts, while Summary
                // lists names with "(active)" markers plus factory and sheet metal details.
                result.Summary = BuildRepresentationsSummary(result);
                _logger.LogInformation("Retrieved representations from {DocumentPath}: {Message}", result.DocumentPath, message);
                return new Result<Representations> { Success = true, Message = message, Data = result };
            }
            catch (Exception ex)
            {
                var msg = $"Exception while getting representations: {ex.Message}";
                // The log records the requested path. That value is null when the tool was called
                // without a scope and used the active document.
                _logger.LogError(ex, "Exception while getting representations: FilePath={FilePath}", document?.FilePathOrName);
                return new Result<Representations> { Success = false, Message = msg, Data = null };
            }
        });
    }

    /// <summary>
    /// Read-only tool. For a factory it fills TableType, MemberEditScope, ColumnNames, RowCount and
    /// one row per member. For a member document it returns Success true with only the flags and
    /// TableType set, plus a message pointing to the factory. For a document that is neither, it
    /// fails. The iPart or iAssembly factory test comes before the model-state factory test, so a
    /// document that is both reports its iPart or iAssembly table.
    /// </summary>
    [McpServerTool(Name = "get_member_table", ReadOnly = true)]
    [Description(@"Gets table data for iPart/iAssembly/ModelState factories, showing all members/rows with their complete variation data.

PRIMARY USE: 
This is the FIRST and BEST tool for comparing differences between factory members 
This includes all Model States and iMember configurations/variations (iParts & iAssemblies).

TABLE TYPES:
• iPart Factory: Table of part variations (like different bolt sizes M3, M4, M5)
• iAssembly Factory: Table of assembly variations  
• ModelState Factory: Table of Model State variations (different configurations with varying parameters, feature suppressions, etc.)

**COMPARISON WORKFLOW: Use this tool FIRST when users ask to ""compare"", ""show differences"", or ""what's different between"" factory members. Other tools like get_component_states are for detailed inspection of individual states, not comparison.**

RETURNED INFORMATION:
• Table type (iPart, iAssembly, or ModelState)
• MemberEditScope: Member edit scope for the factory (e.g. kEditActiveMember, kEditAllMembers)
• Column names (ALL parameters, properties, and features that vary between members)
• All rows with their complete values per column (each row includes RowIndex, MemberName, IsActive, IsInEditScope, and ColumnValues dictionary)
• Row count
• For Model States, Substitutes are managed separately from the standard member table and are therefore not included in it.

IMPORTANT: The member table contains ALL differences between factory members. Every parameter, property, feature suppression state, or any other variation controlled by the factory will appear as columns in this table. There is no need to separately query parameters or properties for individual members - the factory table is the authoritative and complete source of all member variations.

USE CASES:
• Compare all differences between factory members in one view
• List all available iPart/iAssembly/ModelState sizes/variants
• View complete parameter and property values for each variant
• Understand what aspects of the design are controlled by the factory

USAGE:
• get_member_table() - Get complete variation table from active document
• get_member_table(document: { filePathOrName: 'C:\Parts\Bolt.ipt' }) - Get complete variation table from specific file")]
    public static Result<MemberTable> GetMemberTable(
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null)
    {
        return InventorContext.Invoke(invApp =>
        {
            try
            {
                var result = new MemberTable();

                var doc = DocumentScope.Resolve(document, out var errorMessage, out _);
                if (doc is null)
                    return new Result<MemberTable> { Success = false, Message = errorMessage!, Data = null };

                // The path is recorded before branching, so the member-document early returns
                // below still carry it in their Data.
                result.DocumentPath = doc.FullFileName;

                if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                {
                    var partDoc = (PartDocument)doc;
                    var compDef = partDoc.ComponentDefinition;
                    if (compDef is not null)
                    {
                        // The flags are set before the branch chain, so the member early returns
                        // also report IsFactory and IsMember.
                        result.IsFactory = compDef.IsiPartFactory || compDef.IsModelStateFactory;
                        result.IsMember = compDef.IsiPartMember || compDef.IsModelStateMember;
                        if (compDef.IsiPartFactory)
                        {
                            result.TableType = "iPart";
                            // The Get*Table helpers wrap and rethrow their errors. These land in
                            // the outer catch and become a failed Result whose text nests both
                            // messages, for example "Exception while getting member table: Error
                            // reading iPart factory: ...".
                            GetiPartTable(compDef, result);
                        }
                        else if (compDef.IsModelStateFactory)
                        {
                            result.TableType = "ModelState";
                            GetModelStateTable(compDef, doc, result);
                        }
                        else if (compDef.IsiPartMember)
                        {
                            result.TableType = "iPart";
                            var message = "This is an iPart member. Use the factory document to view all members.";
                            _logger.LogInformation("Retrieved member table from {DocumentPath}: {Message}", result.DocumentPath, message);
                            return new Result<MemberTable> { Success = true, Message = message, Data = result };
                        }
                        else if (compDef.IsModelStateMember)
                        {
                            result.TableType = "ModelState";
                            var message = "This is a Model State member. Use the factory document to view all members.";
                            _logger.LogInformation("Retrieved member table from {DocumentPath}: {Message}", result.DocumentPath, message);
                            return new Result<MemberTable> { Success = true, Message = message, Data = result };
                        }
                        else
                        {
                            // A part with none of the four flags set fails here with Data null. If
                            // ComponentDefinition itself is null, none of these branches runs and
                            // the code reaches the final message with TableType null and zero
                            // rows.
                            const string msg = "Document is not an iPart or ModelState factory or member.";
                            return new Result<MemberTable> { Success = false, Message = msg, Data = null };
                        }
                    }
                }
                else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    var asmDoc = (AssemblyDocument)doc;
                    var compDef = asmDoc.ComponentDefinition;
                    if (compDef is not null)
                    {
                        // The assembly side uses the iAssembly flags in the same order as the part
                        // side: factory checks first, then member checks, then failure.
                        result.IsFactory = compDef.IsiAssemblyFactory || compDef.IsModelStateFactory;
                        result.IsMember = compDef.IsiAssemblyMember || compDef.IsModelStateMember;
                        if (compDef.IsiAssemblyFactory)
                        {
                            result.TableType = "iAssembly";
                            GetiAssemblyTable(compDef, result);
                        }
                        else if (compDef.IsModelStateFactory)
                        {
                            result.TableType = "ModelState";
                            GetModelStateTable(compDef, doc, result);
                        }
                        else if (compDef.IsiAssemblyMember)
                        {
                            result.TableType = "iAssembly";
                            var message = "This is an iAssembly member. Use the factory document to view all members.";
                            _logger.LogInformation("Retrieved member table from {DocumentPath}: {Message}", result.DocumentPath, message);
                            return new Result<MemberTable> { Success = true, Message = message, Data = result };
                        }
                        else if (compDef.IsModelStateMember)
                        {
                            result.TableType = "ModelState";
                            var message = "This is a Model State member. Use the factory document to view all members.";
                            _logger.LogInformation("Retrieved member table from {DocumentPath}: {Message}", result.DocumentPath, message);
                            return new Result<MemberTable> { Success = true, Message = message, Data = result };
                        }
                        else
                        {
                            const string msg = "Document is not an iAssembly or ModelState factory or member.";
                            return new Result<MemberTable> { Success = false, Message = msg, Data = null };
                        }
                    }
                }
                else
                {
                    // Drawing and other document types have no member table and fail with the type
                    // named in the message.
                    var msg = $"Document type {doc.DocumentType} does not support member tables";
                    return new Result<MemberTable> { Success = false, Message = msg, Data = null };
                }
                
                // Example: an iPart table with 4 rows and 6 columns gives "Retrieved iPart table:
                // 4 rows, 6 columns". RowCount comes from the table's collection count, while Rows
                // holds only rows that were read without error, so the two can differ.
                string msgFinal = $"Retrieved {result.TableType} table: {result.RowCount} rows, {result.ColumnNames.Count} columns";
                // Summary is built only when at least one row was read. Otherwise it stays at its
                // default, which also covers the null ComponentDefinition case.
                if (result.Rows.Count > 0)
                    result.Summary = BuildMemberTableSummary(result);
                // TableType ?? "N/A" covers the case where ComponentDefinition was null and no
                // branch ever set the table type.
                _logger.LogInformation("Retrieved member table from {DocumentPath}: {TableType}, {RowCount} rows", result.DocumentPath, result.TableType ?? "N/A", result.RowCount);
                return new Result<MemberTable> { Success = true, Message = msgFinal, Data = result };
            }
            catch (Exception ex)
            {
                var msg = $"Exception while getting member table: {ex.Message}";
                _logger.LogError(ex, "Exception while getting member table: FilePath={FilePath}", document?.FilePathOrName);
                return new Result<MemberTable> { Success = false, Message = msg, Data = null };
            }
        });
    }

    /// <summary>
    /// Edits cells and the default row inside a transaction. The lambda returns a status alongside
    /// the Result: kSuccess when the update helper completed, kFailure for resolution or
    /// document-type errors, and kCancelled when an exception escapes. Unlike get_member_table,
    /// member documents are rejected here, because only factories can be edited.
    /// </summary>
    [McpServerTool(Name = "edit_member_table", Destructive = false, Idempotent = true, OpenWorld = false)]
    [Description(@"Edits cell values in iPart/iAssembly/ModelState factory tables and optionally sets the default/active row.

TABLE TYPES SUPPORTED:
• iPart Factory: Edit parameter values, properties, or feature states in the iPart table
• iAssembly Factory: Edit parameter values, properties, or component states in the iAssembly table
• ModelState Factory: Edit parameter values, feature suppressions, or component suppressions in the ModelState table

EDIT OPERATIONS:
• Cell edits: Change specific cell values by providing rowIndex or memberName, columnName, and new value
• Default row: Set which row is the default/active row by providing defaultRowIndex or defaultRowName

BATCH OPERATIONS: This method accepts an array of cell edits, allowing you to change multiple cells across different rows in a single call. All edits are processed within a single transaction.

IMPORTANT:
• Row identification: Use either rowIndex (1-based) or memberName to identify the row to edit
• Column identification: Use the exact column name as returned by get_member_table
• Value format: Values should be provided as strings. For numeric values, provide the number as a string (e.g., 10, 3.14)
• Default row: Setting the default row activates that member/state. Only one default row can be set per call.
• Workflow: Use get_member_table first to see current values and column names, then use edit_member_table to modify them

RETURNED INFORMATION:
• Summary of changes (cells edited count, default row set status)
• Document path
• Table type
• Number of cells successfully changed
• Default row name (if set)

USAGE:
• edit_member_table with cellUpdates array containing rowIndex, columnName, and value
• edit_member_table with defaultRowName to set active member/state
• edit_member_table with defaultRowIndex to set active member/state by position")]
    public static Result<UpdateMemberTableResult> EditMemberTable(
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null,
        [Description("Array of per-cell edit requests. Each request specifies rowIndex or memberName, columnName, and the new value for that cell.")]
        List<MemberTableCellUpdate>? cellUpdates = null,
        [Description("The row index (1-based) to set as the default/active row. If provided, this row becomes the active member/state.")]
        int? defaultRowIndex = null,
        [Description("The member name to set as the default/active row. If provided, this member/state becomes active.")]
        string? defaultRowName = null)
    {
        // InvokeTransaction receives the lambda and, as its second argument, a transaction name
        // that GetToolTxnName derives from this method's MethodBase.
        return InventorContext.InvokeTransaction(invApp =>
        {
            try
            {
                var result = new UpdateMemberTableResult();

                var doc = DocumentScope.Resolve(document, out var errorMessage, out _);
                if (doc is null)
                    return (ETxnStatus.kFailure, new Result<UpdateMemberTableResult> { Success = false, Message = errorMessage!, Data = null });

                result.DocumentPath = doc.FullFileName;

                // The dispatch tests iPart or iAssembly factory before model-state factory, in the
                // same order get_member_table uses, so edits go to the same table that was read.
                if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                {
                    var partDoc = (PartDocument)doc;
                    var compDef = partDoc.ComponentDefinition;
                    if (compDef is not null)
                    {
                        if (compDef.IsiPartFactory)
                        {
                            result.TableType = "iPart";
                            // Each Update*Table helper writes CellsUpdated, DefaultRowSet and
                            // DefaultRowName straight into result. Single cell failures are logged
                            // inside the helper and do not fail the call; only a missing factory
                            // or table makes it throw.
                            UpdateiPartTable(compDef, cellUpdates, defaultRowIndex, defaultRowName, result);
                        }
                        else if (compDef.IsModelStateFactory)
                        {
                            result.TableType = "ModelState";
                            UpdateModelStateTable(compDef, doc, cellUpdates, defaultRowIndex, defaultRowName, result);
                        }
                        else
                        {
                            const string msg = "Document is not an iPart or ModelState factory.";
                            return (ETxnStatus.kFailure, new Result<UpdateMemberTableResult> { Success = false, Message = msg, Data = null });
                        }
                    }
                }
                else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    var asmDoc = (AssemblyDocument)doc;
                    var compDef = asmDoc.ComponentDefinition;
                    if (compDef is not null)
                    {
                        if (compDef.IsiAssemblyFactory)
                        {
                            result.TableType = "iAssembly";
                            UpdateiAssemblyTable(compDef, cellUpdates, defaultRowIndex, defaultRowName, result);
                        }
                        else if (compDef.IsModelStateFactory)
                        {
                            result.TableType = "ModelState";
                            UpdateModelStateTable(compDef, doc, cellUpdates, defaultRowIndex, defaultRowName, result);
                        }
                        else
                        {
                            const string msg = "Document is not an iAssembly or ModelState factory.";
                            return (ETxnStatus.kFailure, new Result<UpdateMemberTableResult> { Success = false, Message = msg, Data = null });
                        }
                    }
                }
                else
                {
                    var msg = $"Document type {doc.DocumentType} does not support member tables";
                    return (ETxnStatus.kFailure, new Result<UpdateMemberTableResult> { Success = false, Message = msg, Data = null });
                }

                // Example: 3 cells updated plus default row 'M5' in an iPart factory give "Updated
                // 3 cell(s) and Set default row to 'M5' in iPart factory". If no edit applied, for
                // instance because every row, column or default name was unknown, the summary is
                // "No updates performed" but the call still returns Success true with kSuccess.
                var summaryParts = new List<string>();
                if (result.CellsUpdated > 0)
                    summaryParts.Add($"Updated {result.CellsUpdated} cell(s)");
                if (result.DefaultRowSet)
                    summaryParts.Add($"Set default row to '{result.DefaultRowName}'");
                result.Summary = summaryParts.Count > 0 
                    ? string.Join(" and ", summaryParts) + $" in {result.TableType} factory"
                    : "No updates performed";

                string message = result.Summary;
                _logger.LogInformation("Updated member table in {DocumentPath}: {Summary}", result.DocumentPath, result.Summary);
                return (ETxnStatus.kSuccess, new Result<UpdateMemberTableResult> { Success = true, Message = message, Data = result });
            }
            catch (Exception ex)
            {
                // An escaped exception reports kCancelled, which is distinct from the kFailure
                // used for resolution and type errors above.
                var msg = $"Exception while updating member table: {ex.Message}";
                _logger.LogError(ex, "Exception while updating member table: FilePath={FilePath}", document?.FilePathOrName);
                return (ETxnStatus.kCancelled, new Result<UpdateMemberTableResult> { Success = false, Message = msg, Data = null });
            }
        },
        InvMcpToolsUtil.GetToolTxnName(MethodBase.GetCurrentMethod()));
    }

    /// <summary>
    /// Transactional tool that applies one operation of one representation type to each name in
    /// representationNames. Names are processed in order within a single transaction, and each name
    /// gets its own item result. The call succeeds when at least one item succeeded.
    /// </summary>
    [McpServerTool(Name = "edit_representation", Destructive = true, Idempotent = false, OpenWorld = false)]
    [Description(@"Creates, activates, deletes, or renames representations (e.g. Design View, Pos Rep, Model State, iPart/iAssembly factory, etc.) in an Inventor part, assembly, or drawing document.

OPERATIONS:
• Create: Creates one or more new representations (ModelState, PositionalRepresentation, DesignViewRepresentation, DrawingSheet, iPartMember, iAssemblyMember)
• Activate: Activates an existing representation (all types including iPartMember, iAssemblyMember, DrawingSheet, SheetMetalFlatPattern)
• Delete: Deletes one or more existing representations (ModelState, PositionalRepresentation, DesignViewRepresentation, DrawingSheet, iPartMember, iAssemblyMember)
• Rename: Renames one or more existing representations (ModelState, PositionalRepresentation, DesignViewRepresentation, DrawingSheet)
• Edit: Edits properties on one or more representations.

REPRESENTATION TYPES:
• ModelState: Model State configurations (parts and assemblies)
• PositionalRepresentation: Positional states (standard assemblies only; not creatable on Weldment assemblies)
• DesignViewRepresentation: Design view representations (parts and assemblies)
• SheetMetalFlatPattern: Toggle between Folded and FlatPattern view (Activate only, use 'Folded' or 'FlatPattern' as name)
• iPartMember: iPart member in an iPart factory (use member name from get_member_table)
• iAssemblyMember: iAssembly member in an iAssembly factory (use member name from get_member_table)
• DrawingSheet: Drawing sheet in a drawing document (use sheet name)

IMPORTANT WORKFLOW NOTES:
• Model State BOM reference: BOM references are supported only in assembly documents (.iam). Check the document type before Create or Edit with a BOM reference.
• Deleting active representations: Always check if the target representation is active before attempting deletion. If active, first activate an alternative representation using the Activate operation, then proceed with deletion.
• Use get_representations to identify which representations are currently active, bomReferenceParentName (model states with a BOM reference to a parent), and what alternatives are available.

CREATE OPERATION:
Supported: ModelState, PositionalRepresentation, DesignViewRepresentation, DrawingSheet, iPartMember, iAssemblyMember
Not Supported: SheetMetalFlatPattern (returns informative error)
Not Supported: PositionalRepresentation on Weldment assemblies (returns informative error)
• ModelState: Optional operationParameters['setBomReferenceToModelState'] (string, assembly documents only) — parent model state name whose BOM this new state should reference. Parent must not already reference another model state's BOM. Not supported for substitute model states. Omit for a normal top-level model state. Not supported in part documents.
• iPartMember: For each name, creates a new iPart member row in an iPart factory by copying the default row. Each member name must be unique.
• iAssemblyMember: For each name, creates a new iAssembly member row in an iAssembly factory by copying the default row. Each member name must be unique.
Parameters: representationNames (required) — one or more names to create (batch supported).

ACTIVATE OPERATION:
Supported: All representation types
• ModelState, PositionalRepresentation, DesignViewRepresentation: Activates the specified representation
• SheetMetalFlatPattern: Toggles between Folded and FlatPattern view
• iPartMember/iAssemblyMember: Activates the specified member in factory documents
• DrawingSheet: Activates the specified sheet in drawing documents
Parameters: representationNames (required) must contain exactly one non-empty name — only one representation can be active at a time.

DELETE OPERATION:
Supported: ModelState, PositionalRepresentation, DesignViewRepresentation, DrawingSheet, iPartMember, iAssemblyMember
Not Supported: SheetMetalFlatPattern (view toggle, returns informative error)
Restrictions: 
• Cannot delete primary/active representations or the last remaining sheet
• Cannot delete the currently active representation - must activate a different representation first
• Cannot delete the active/default iPart or iAssembly member - must activate a different member first
• To delete an active representation: 
  (1) Use get_representations to find available alternatives, 
  (2) Activate a different representation, 
  (3) Then delete the target representation
• iPartMember/iAssemblyMember: Deletes the specified member row(s) from the factory table. Each name must exist and cannot be the currently active/default member.
Parameters: representationNames (required) — one or more names to delete (batch supported).

RENAME OPERATION:
Supported: ModelState, PositionalRepresentation, DesignViewRepresentation, DrawingSheet
Not Supported: SheetMetalFlatPattern (view toggle), iPartMember, iAssemblyMember (returns informative error)
Parameters: representationNames (required) lists each current name to rename. operationParameters (required) is a map of current name to new name — keys must match representationNames exactly.
• Example single: representationNames: ['Compact'], operationParameters: {'Compact': 'CompactV2'}
• Example batch: representationNames: ['MS1', 'MS2'], operationParameters: {'MS1': 'MS1_v2', 'MS2': 'MS2_v2'}
• DrawingSheet: names must include the instance index (e.g., 'Sheet:1'). New names in the map values should exclude the instance index — if included, it is stripped automatically. The instance index is preserved by Inventor.

EDIT OPERATION:
Provide exactly one of the following in operationParameters:

1) Generate On Save - Sets GenerateOnSave for specified or all ModelStates in the document.
Supported: ModelState only
Parameters: representationNames (optional — each entry applies to that ModelState; omit or pass an empty array to apply to all ModelStates), operationParameters['generateOnSave'] (bool, required) Whether to generate on save for Model State(s)

2) Member Edit Scope - Sets/switches the member edit scope to indicate whether the edits to a member should affect just the active member or all members or specified members.
Supported: ModelState, iPartMember, or iAssemblyMember.
Parameters: operationParameters['editScope'] (string, required). The value can be either 'include', 'exclude', 'active', 'all', or an array of member names according to the following rules:
   If representationNames has one or more entries: accepts 'include' or 'exclude' to include/exclude each listed member in/from the edit scope. Only Model States can be individually included/excluded.
   If representationNames is omitted or empty: accepts 'active' (Switch to the active member edit scope), 'all' (Switch to the factory edit scope to include all members in the edit scope), or an array of member names (Switch to the multiple members edit scope with given members in the edit scope, only for Model States, not supported for iPartMember or iAssemblyMember. The active member would always be in the edit scope even if not included in the provided list).

3) Model State BOM reference — Break the BOM reference or assign which parent model state's BOM this state uses (representationNames entry = the child model state).
Supported: ModelState in assembly documents (.iam) only; not supported in part documents (.ipt) or substitute model states (kSubstituteModelStateType). Each representationNames entry must be the target model state (non-primary, non-substitute).
• Break BOM reference (child becomes a normal top-level model state for BOM): operationParameters['breakBomReference'] (bool, true).
• Set or change BOM reference to a parent: operationParameters['setBomReferenceToModelState'] (string, required value: parent model state name). Parent must not already reference another model state's BOM (no nested references) and must not be a substitute model state.

USAGE:
• edit_representation(operation: Create, representationType: ModelState, representationNames: ['Compact']) - Create Model State
• edit_representation(operation: Create, representationType: ModelState, representationNames: ['ChildMS'], operationParameters: {'setBomReferenceToModelState': 'Primary'}) - Create model state with BOM reference to Primary
• edit_representation(operation: Activate, representationType: ModelState, representationNames: ['Small']) - Activate Model State
• edit_representation(operation: Delete, representationType: ModelState, representationNames: ['Compact']) - Delete Model State
• edit_representation(operation: Rename, representationType: ModelState, representationNames: ['Compact'], operationParameters: {'Compact': 'CompactV2'}) - Rename Model State
• edit_representation(operation: Rename, representationType: ModelState, representationNames: ['MS1', 'MS2'], operationParameters: {'MS1': 'MS1_v2', 'MS2': 'MS2_v2'}) - Batch rename model states
• edit_representation(operation: Edit, representationType: ModelState, representationNames: ['Compact'], operationParameters: {'generateOnSave': true}) - Set GenerateOnSave for specific ModelState
• edit_representation(operation: Edit, representationType: ModelState, operationParameters: {'generateOnSave': false}) - Set GenerateOnSave for all ModelStates
• edit_representation(operation: Edit, representationType: iPartMember, operationParameters: {'editScope': 'all'}) - Edit scope: all members
• edit_representation(operation: Edit, representationType: ModelState, representationNames: ['M2'], operationParameters: {'editScope': 'include'}) - Include member M2 in multi-member edit scope
• edit_representation(operation: Edit, representationType: ModelState, representationNames: ['M2', 'M3'], operationParameters: {'editScope': 'include'}) - Include members M2 and M3 in multi-member edit scope (batch)
• edit_representation(operation: Edit, representationType: ModelState, representationNames: ['MS1', 'MS2'], operationParameters: {'generateOnSave': true}) - Set GenerateOnSave for multiple ModelStates (batch)
• edit_representation(operation: Edit, representationType: ModelState, operationParameters: {'editScope': ['A', 'B']}) - edit multiple listed members (single call with member array)
• edit_representation(operation: Edit, representationType: ModelState, representationNames: ['MS1'], operationParameters: {'breakBomReference': true}) - Break BOM reference for MS1
• edit_representation(operation: Edit, representationType: ModelState, representationNames: ['MS1', 'MS2', 'MS3'], operationParameters: {'breakBomReference': true}) - Break BOM reference for multiple model states in one transaction
• edit_representation(operation: Edit, representationType: ModelState, representationNames: ['MS1'], operationParameters: {'setBomReferenceToModelState': 'Primary'}) - Set MS1 BOM reference to Primary
• edit_representation(operation: Activate, representationType: iPartMember, representationNames: ['M4']) - Activate iPart member
• edit_representation(operation: Create, representationType: iPartMember, representationNames: ['M5']) - Create new iPart member
• edit_representation(operation: Delete, representationType: iPartMember, representationNames: ['M5']) - Delete iPart member
• edit_representation(operation: Create, representationType: iAssemblyMember, representationNames: ['ConfigA']) - Create new iAssembly member
• edit_representation(operation: Delete, representationType: iAssemblyMember, representationNames: ['ConfigA']) - Delete iAssembly member
• edit_representation(operation: Create, representationType: DrawingSheet, representationNames: ['Sheet:2']) - Create drawing sheet
• edit_representation(operation: Rename, representationType: DrawingSheet, representationNames: ['Sheet:1'], operationParameters: {'Sheet:1': 'TitleSheet'}) - Rename drawing sheet (instance index preserved automatically)")]
    public static Result<EditRepresentationResult> EditRepresentation(
        [Description("The operation to perform: Create, Activate, Delete, Rename, or Edit")]
        RepresentationOperation operation,
        [Description("The type of representation")]
        RepresentationType representationType,
        [Description("Array of representation names.")]
        List<string>? representationNames = null,
        [Description("Operation-specific parameters.")]
        Dictionary<string, object>? operationParameters = null,
        [Description("Indicates the target Inventor document. If omitted, uses the active document.")]
        DocumentScope? document = null)
    {
        // This check runs before any transaction or document access. Only Edit may omit names,
        // because its generateOnSave and editScope forms can apply to all model states or to the
        // overall scope.
        if ((representationNames is null || representationNames.Count == 0) && operation != RepresentationOperation.Edit)
            return new Result<EditRepresentationResult> { Success = false, Message = "Representation name is required.", Data = null };

        // Edit may use an empty name to indicate modelstate/component-level operations.
        if (representationNames is null || representationNames.Count == 0)
            representationNames = new List<string> { string.Empty };

        // Activate takes exactly one name, so ['A', 'B'] is rejected here without touching the
        // document. A single empty string passes this check, and the type helper then reports it
        // as not found or as an unknown state.
        if (operation == RepresentationOperation.Activate && representationNames.Count != 1)
            return new Result<EditRepresentationResult> { Success = false, Message = "Activate accepts exactly one name in representationNames.", Data = null };

        return InventorContext.InvokeTransaction(invApp =>
        {
            // Resolution happens inside the transaction. A failure returns kFailure with no item
            // results, so Data is null rather than an empty batch.
            var doc = DocumentScope.Resolve(document, out var errorMessage, out _);
            if (doc is null)
                return (ETxnStatus.kFailure, new Result<EditRepresentationResult> { Success = false, Message = errorMessage!, Data = null });

            var results = new List<EditRepresentationItemResult>();

            // Each name's exception is caught and recorded as a failed item, so later names still
            // run. Changes made for earlier names are not undone by this loop when a later name
            // fails.
            foreach (var name in representationNames!)
            {
                try
                {
                    EditRepresentationItemResult itemResult;

                    switch (operation)
                    {
                        case RepresentationOperation.Create:
                            {
                                itemResult = HandleCreateOperation(doc, representationType, name, operationParameters);
                            }
                            break;

                        case RepresentationOperation.Activate:
                            {
                                itemResult = HandleActivateOperation(doc, representationType, name);
                            }
                            break;

                        case RepresentationOperation.Delete:
                            {
                                itemResult = HandleDeleteOperation(doc, representationType, name);
                            }
                            break;

                        case RepresentationOperation.Rename:
                            {
                                itemResult = HandleRenameOperation(doc, representationType, name, operationParameters);
                            }
                            break;

                        case RepresentationOperation.Edit:
                            {
                                itemResult = HandleEditOperation(doc, representationType, name, operationParameters);
                            }
                            break;
                        // Covers enum values outside the five named operations, such as an
                        // out-of-range integer cast to RepresentationOperation. The item fails but
                        // the loop continues.
                        default:
                            itemResult = new EditRepresentationItemResult(name, false, $"Unknown operation: {operation}");
                            break;
                    }

                    results.Add(itemResult);
                }
                catch (Exception ex)
                {
                    var errorMsg = $"Exception while updating representation: {ex.Message}";
                    _logger.LogError(ex, "Exception while updating representation: Operation={Operation}, Type={RepType}, Name={RepName}", operation, representationType, name);
                    results.Add(new EditRepresentationItemResult(name, false, errorMsg));
                }
            }

            // Example: three names with two successes give successCount 2 and failureCount 1, and
            // the message "Operation completed with some failures." with Success true. Zero
            // successes give "Operation failed".
            int successCount = results.Count(r => r.Success);
            int failureCount = results.Count - successCount;
            var message = successCount == 0
                ? "Operation failed"
                : failureCount > 0
                ? "Operation completed with some failures."
                : "Operation completed successfully";

            var data = new EditRepresentationResult
            {
                TotalRequested = results.Count,
                SuccessCount = successCount,
                FailureCount = failureCount,
                Results = results
            };

            // The status is kSuccess whenever at least one item succeeded. Only a batch where
            // every item failed reports kFailure to the transaction wrapper.
            ETxnStatus finalStatus = successCount > 0 ? ETxnStatus.kSuccess : ETxnStatus.kFailure;

            var envelope = new Result<EditRepresentationResult>
            {
                Success = successCount > 0,
                Message = message,
                Data = data
            };

            return (finalStatus, envelope);
        },
        InvMcpToolsUtil.GetToolTxnName(MethodBase.GetCurrentMethod()));
    }

    /// <summary>
    /// Rejects flat patterns first, because they are a view toggle, then dispatches on type. Each
    /// Create* helper checks the document type and duplicate names and fills an out message. On
    /// failure a null message falls back to a generic text. On success the helper's own message,
    /// such as "Created Model State 'X'", is returned and a log line is written.
    /// </summary>
    private static EditRepresentationItemResult HandleCreateOperation(
        Document doc,
        RepresentationType representationType,
        string representationName,
        Dictionary<string, object>? operationParameters)
    {
        if (representationType == RepresentationType.SheetMetalFlatPattern)
            return new EditRepresentationItemResult(representationName, false,
                "Sheet Metal Flat Patterns cannot be created with this tool. Use the Sheet Metal environment.");

        string? message = null;
        bool success = false;

        switch (representationType)
        {
            case RepresentationType.ModelState:
                // Model states are the only create path that reads operationParameters, for the
                // optional setBomReferenceToModelState parent.
                success = CreateModelState(doc, representationName, operationParameters, out message);
                break;
            case RepresentationType.PositionalRepresentation:
                success = CreatePositionalRepresentation(doc, representationName, out message);
                break;
            case RepresentationType.DesignViewRepresentation:
                success = CreateDesignViewRepresentation(doc, representationName, out message);
                break;
            case RepresentationType.iPartMember:
                success = CreateiPartMember(doc, representationName, out message);
                break;
            case RepresentationType.iAssemblyMember:
                success = CreateiAssemblyMember(doc, representationName, out message);
                break;
            case RepresentationType.DrawingSheet:
                success = CreateDrawingSheet(doc, representationName, out message);
                break;
            default:
                return new EditRepresentationItemResult(representationName, false,
                    $"Cannot create representation type: {representationType}");
        }

        if (!success)
            return new EditRepresentationItemResult(representationName, false, message ?? "Failed to create representation");

        _logger.LogInformation("Created {RepType} '{RepName}' in {DocPath}",
            representationType, representationName, doc.FullFileName);
        return new EditRepresentationItemResult(representationName, true, message);
    }

    /// <summary>
    /// Every representation type is supported here, including flat pattern. Each helper reads the
    /// previously active name first, so its message can say "Switched ... from 'A' to 'B'" when
    /// that name differs from the target.
    /// </summary>
    private static EditRepresentationItemResult HandleActivateOperation(
        Document doc,
        RepresentationType representationType,
        string representationName)
    {
        string? message = null;
        bool success = false;

        switch (representationType)
        {
            case RepresentationType.ModelState:
                success = ActivateModelState(doc, representationName, out message);
                break;

            case RepresentationType.PositionalRepresentation:
                success = ActivatePositionalRepresentation(doc, representationName, out message);
                break;

            case RepresentationType.DesignViewRepresentation:
                success = ActivateDesignViewRepresentation(doc, representationName, out message);
                break;

            case RepresentationType.SheetMetalFlatPattern:
                success = ActivateSheetMetalState(doc, representationName, out message);
                break;

            case RepresentationType.iPartMember:
                success = ActivateiPartMember(doc, representationName, out message);
                break;

            case RepresentationType.iAssemblyMember:
                success = ActivateiAssemblyMember(doc, representationName, out message);
                break;

            case RepresentationType.DrawingSheet:
                success = ActivateDrawingSheet(doc, representationName, out message);
                break;

            default:
                return new EditRepresentationItemResult(representationName, false,
                    $"Unknown representation type: {representationType}");
        }

        if (!success)
            return new EditRepresentationItemResult(representationName, false,
                message ?? "Failed to activate representation");

        _logger.LogInformation("Activated {RepType} '{RepName}' in {DocPath}", 
            representationType, representationName, doc.FullFileName);
        return new EditRepresentationItemResult(representationName, true, message);
    }

    /// <summary>
    /// Flat patterns are rejected before dispatch. Each Delete* helper looks the name up, refuses
    /// the active or default item, and for model states also the primary one, before deleting. The
    /// failure message comes from the helper, or a generic one if the helper gave none.
    /// </summary>
    private static EditRepresentationItemResult HandleDeleteOperation(
        Document doc,
        RepresentationType representationType,
        string representationName)
    {
        if (representationType == RepresentationType.SheetMetalFlatPattern)
            return new EditRepresentationItemResult(representationName, false,
                "Sheet Metal Flat Pattern cannot be deleted. It is a view toggle, not a deletable representation.");

        string? message = null;
        bool success = false;

        switch (representationType)
        {
            case RepresentationType.ModelState:
                success = DeleteModelState(doc, representationName, out message);
                break;

            case RepresentationType.PositionalRepresentation:
                success = DeletePositionalRepresentation(doc, representationName, out message);
                break;

            case RepresentationType.DesignViewRepresentation:
                success = DeleteDesignViewRepresentation(doc, representationName, out message);
                break;

            case RepresentationType.DrawingSheet:
                success = DeleteDrawingSheet(doc, representationName, out message);
                break;

            case RepresentationType.iPartMember:
                success = DeleteiPartMember(doc, representationName, out message);
                break;

            case RepresentationType.iAssemblyMember:
                success = DeleteiAssemblyMember(doc, representationName, out message);
                break;

            default:
                return new EditRepresentationItemResult(representationName, false,
                    $"Cannot delete representation type: {representationType}");
        }

        if (!success)
            return new EditRepresentationItemResult(representationName, false,
                message ?? "Failed to delete representation");

        _logger.LogInformation("Deleted {RepType} '{RepName}' from {DocPath}", 
            representationType, representationName, doc.FullFileName);
        return new EditRepresentationItemResult(representationName, true, message);
    }

    /// <summary>
    /// Only model states, positional reps, design views and drawing sheets can be renamed. Flat
    /// patterns and factory member rows are rejected before the new name is even looked up.
    /// </summary>
    private static EditRepresentationItemResult HandleRenameOperation(
        Document doc,
        RepresentationType representationType,
        string currentName,
        Dictionary<string, object>? operationParameters)
    {
        if (representationType == RepresentationType.SheetMetalFlatPattern)
            return new EditRepresentationItemResult(currentName, false,
                "Sheet Metal Flat Pattern cannot be renamed. It is a view toggle, not a renameable representation.");

        if (representationType == RepresentationType.iPartMember || representationType == RepresentationType.iAssemblyMember)
            return new EditRepresentationItemResult(currentName, false,
                $"Renaming {representationType} rows is not currently supported. Use the Inventor UI to rename members.");

        string newName = "";
        // The new name is found by using the current name as the key in operationParameters, with
        // the dictionary's own comparer. For example, name 'MS1' with {'MS1': 'MS1_v2'} renames to
        // MS1_v2, but {'ms1': 'MS1_v2'} finds no key under the default case-sensitive comparer and
        // fails with the newName error below.
        if (operationParameters != null && operationParameters.TryGetValue(currentName, out var value))
        {
            // For a JsonElement holding a string, ToString gives the bare text without quotes. A
            // null value becomes "" and is rejected just below.
            newName = value?.ToString() ?? "";
        }

        if (string.IsNullOrWhiteSpace(newName))
            return new EditRepresentationItemResult(currentName, false,
                "A non-empty string for 'newName' in operationParameters is required for Rename operation.");

        string? message = null;
        bool success = false;

        switch (representationType)
        {
            case RepresentationType.ModelState:
                success = RenameModelState(doc, currentName, newName, out message);
                break;
            case RepresentationType.PositionalRepresentation:
                success = RenamePositionalRepresentation(doc, currentName, newName, out message);
                break;
            case RepresentationType.DesignViewRepresentation:
                success = RenameDesignViewRepresentation(doc, currentName, newName, out message);
                break;
            case RepresentationType.DrawingSheet:
                success = RenameDrawingSheet(doc, currentName, newName, out message);
                break;
            default:
                return new EditRepresentationItemResult(currentName, false,
                    $"Cannot rename representation type: {representationType}");
        }

        if (!success)
            return new EditRepresentationItemResult(currentName, false,
                message ?? "Failed to rename representation");

        _logger.LogInformation("Renamed {RepType} from '{OldName}' to '{NewName}' in {DocPath}",
            representationType, currentName, newName, doc.FullFileName);
        return new EditRepresentationItemResult(currentName, true, message);
    }

    /// <summary>
    /// Only one kind of edit runs per item, tested in a fixed order: breakBomReference, then
    /// setBomReferenceToModelState, then generateOnSave, then editScope. The first key present
    /// decides, and any later keys in the same dictionary are ignored. When no names were given,
    /// EditRepresentation passes one empty name, which generateOnSave treats as "all model states"
    /// and editScope treats as the overall scope.
    /// </summary>
    private static EditRepresentationItemResult HandleEditOperation(
        Document doc,
        RepresentationType representationType,
        string representationName,
        Dictionary<string, object>? operationParameters)
    {
        if (operationParameters is null)
        {
            return new EditRepresentationItemResult(representationName, false,
                "operationParameters is required for Edit operation.");
        }

        // break bom reference
        if (operationParameters.ContainsKey("breakBomReference"))
        {
            if (representationType != RepresentationType.ModelState)
            {
                return new EditRepresentationItemResult(representationName, false,
                    "BOM reference edits apply only when representationType is ModelState.");
            }

            // BOM references exist only for assembly model states, so a part document is refused
            // before the model state is even looked up.
            if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
            {
                return new EditRepresentationItemResult(representationName, false,
                    "Model State BOM references are only supported in assembly documents (.iam), not in part documents (.ipt).");
            }

            return BreakModelStateBomDelegation(doc, representationName);
        }

        // set bom reference
        if (operationParameters.TryGetValue("setBomReferenceToModelState", out var setBomReferenceObj))
        {
            if (representationType != RepresentationType.ModelState)
            {
                return new EditRepresentationItemResult(representationName, false,
                    "BOM reference edits apply only when representationType is ModelState.");
            }

            if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
            {
                return new EditRepresentationItemResult(representationName, false,
                    "Model State BOM references are only supported in assembly documents (.iam), not in part documents (.ipt).");
            }

            // The parent name must be a non-empty string once trimmed. A JSON number, array or
            // blank string is rejected by TryGetStringFromObj.
            if (!TryGetStringFromObj(setBomReferenceObj, out var parentModelStateName))
            {
                return new EditRepresentationItemResult(representationName, false,
                    "Parameter 'setBomReferenceToModelState' must be a string indicating the parent model state name to reference for BOM.");
            }

            if (!TryGetComponentModelStates(doc, out var modelStates, out var scopeError) || modelStates is null)
            {
                return new EditRepresentationItemResult(representationName, false, scopeError!);
            }

            ModelState? targetModelState = null;
            try
            {
                // The ModelStates indexer may throw for an unknown name. The catch and the null
                // check below both lead to the same not-found result.
                targetModelState = modelStates[representationName];
            }
            catch
            {
                targetModelState = null;
            }

            if (targetModelState is null)
            {
                return new EditRepresentationItemResult(representationName, false,
                    $"Model State '{representationName}' not found.");
            }

            // SetModelStateBomDelegation runs the remaining checks: the parent exists, neither
            // state is a substitute, the state does not reference itself, and the parent does not
            // already reference another state. Only then does it assign the delegate.
            if (SetModelStateBomDelegation(modelStates, targetModelState, parentModelStateName!, out var bomMessage))
            {
                return new EditRepresentationItemResult(representationName, true, bomMessage ?? 
                    "BOM reference updated successfully.");
            }

            return new EditRepresentationItemResult(representationName, false, bomMessage ?? 
                "Failed to update BOM reference.");
        }

        // generate on save
        if (operationParameters.TryGetValue("generateOnSave", out var generateOnSaveObj))
        {
            if (representationType != RepresentationType.ModelState)
            {
                return new EditRepresentationItemResult(representationName, false,
                    $"Edit GenerateOnSave is only supported for representationType ModelState. Received: {representationType}");
            }

            // A real bool is used directly. A JsonElement true has ToString "True", which
            // bool.TryParse accepts because it ignores case. The strings "false" and "FALSE" also
            // parse, while "yes", 1 or null are rejected with the boolean message.
            bool generateOnSave = false;
            if (generateOnSaveObj is bool boolValue)
            {
                generateOnSave = boolValue;
            }
            else if (!bool.TryParse(generateOnSaveObj?.ToString(), out generateOnSave))
            {
                return new EditRepresentationItemResult(representationName, false,
                    "Parameter 'generateOnSave' must be a boolean value (true or false).");
            }

            // An empty representationName sets the generation status on the whole ModelStates
            // collection. A non-empty one sets it on that single state only.
            if (!UpdateModelStateGenerateOnSave(doc, representationName, generateOnSave, out var message))
            {
                return new EditRepresentationItemResult(representationName, false,
                    string.IsNullOrEmpty(message) ? "Failed to update GenerateOnSave" : message);
            }

            _logger.LogInformation("Edit: set GenerateOnSave for {RepType} '{RepName}' to {Value} in {DocPath}",
                representationType, representationName ?? "all ModelStates", generateOnSave, doc.FullFileName);
            return new EditRepresentationItemResult(representationName, true, message);
        }

        // member edit scope
        if (operationParameters.TryGetValue("editScope", out var editScopeObj))
        {
            // Model states support include/exclude per name, and active, all or a member list for
            // the overall scope. iPart and iAssembly factories accept only the factory-wide active
            // or all.
            if (representationType == RepresentationType.ModelState)
            {
                return UpdateModelStateEditScope(doc, representationName, editScopeObj);
            }
            if (representationType == RepresentationType.iPartMember || representationType == RepresentationType.iAssemblyMember)
            {
                return UpdateiComponentEditScope(doc, representationType, representationName, editScopeObj);
            }
            return new EditRepresentationItemResult(representationName, false,
                $"Edit member edit scope is only supported for representationType ModelState, iPartMember, or iAssemblyMember. Received: {representationType}");
        }

        return new EditRepresentationItemResult(representationName, false,
            "Unsupported edit operation");
    }

    // -------------------------
    // Result summary helpers
    // -------------------------
    private static string BuildRepresentationsSummary(Representations result)
    {
        // Sections are joined with ". " and the text ends with ".". Example: model states Primary
        // (active) and Small, plus a factory of type ModelState, give "Model States: Primary
        // (active), Small. Factory type: ModelState.". The factory text wins when both flags are
        // set, and the member text uses FactoryType as stored.
        var summaryParts = new List<string>();
        if (result.ModelStates.Count > 0)
        {
            // Each entry's IsActive is the flag set by the info builder, not something worked out
            // again here.
            var names = result.ModelStates.Select(ms => ms.IsActive ? $"{ms.Name} (active)" : ms.Name);
            summaryParts.Add($"Model States: {string.Join(", ", names)}");
        }
        if (result.PositionalRepresentations.Count > 0)
        {
            var names = result.PositionalRepresentations.Select(p => p.IsActive ? $"{p.Name} (active)" : p.Name);
            summaryParts.Add($"Positional Reps: {string.Join(", ", names)}");
        }
        if (result.DesignViewRepresentations.Count > 0)
        {
            var names = result.DesignViewRepresentations.Select(dv => dv.IsActive ? $"{dv.Name} (active)" : dv.Name);
            summaryParts.Add($"Design View Reps: {string.Join(", ", names)}");
        }
        if (result.IsFactory)
            summaryParts.Add($"Factory type: {result.FactoryType}");
        else if (result.IsMember)
            summaryParts.Add($"Member of {result.FactoryType} factory");
        if (result.IsSheetMetal == true)
            summaryParts.Add($"Sheet metal: {result.SheetMetalActiveState}");
        return summaryParts.Count > 0 
            ? string.Join(". ", summaryParts) + "." 
            : "No representations found.";
    }

    private static string BuildMemberTableSummary(MemberTable result)
    {
        // Example: rows M3 (active) and M4 give "iPart factory with 2 members: M3 (active), M4.".
        // The count comes from RowCount, which can exceed the number of names listed when some
        // rows could not be read.
        var memberNames = result.Rows.Select(r => r.IsActive ? $"{r.MemberName} (active)" : r.MemberName);
        return $"{result.TableType} factory with {result.RowCount} members: {string.Join(", ", memberNames)}.";
    }

    // -------------------------
    // Get representations
    // -------------------------

    private static void GetModelStates(ModelStates? modelStates, List<ModelStateInfo> result)
    {
        // Appends one info per model state to the caller's list. The active name is read once
        // before the loop and handed to each info builder, and a failed read leaves it null. A
        // state whose info fails is logged and skipped, and a failure of the enumeration itself is
        // logged while the list keeps what was already added. Unlike the positional and design
        // view readers, model states are not de-duplicated by name.
        if (modelStates is null)
            return;

        try
        {
            string? activeValue = null;
            try
            {
                var activeModelState = modelStates.ActiveModelState;
                if (activeModelState is not null)
                    activeValue = activeModelState.Name;
            }
            catch { /* ignored */ }

            foreach (ModelState modelState in modelStates)
            {
                try
                {
                    var state = ObjectInfoUtil.CreateModelStateInfo(modelState, activeValue);
                    // The builder may return null, and such states are left out without a warning.
                    if (state is not null)
                        result.Add(state);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Failed to get Model State info for one state");
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to enumerate Model States");
        }
    }

    private static void GetPositionalRepresentations(RepresentationsManager? repsMgr, List<PositionalRepresentationInfo> result)
    {
        // Follows the same pattern as GetModelStates for positional representations, using
        // ActivePositionalRepresentation as the active name. An info whose Name is already in the
        // list is skipped, so the first occurrence wins, and entries the caller placed in the list
        // beforehand also block later entries of the same name.
        if (repsMgr is null)
            return;

        try
        {
            string? activeValue = null;
            try
            {
                var activeRep = repsMgr.ActivePositionalRepresentation;
                if (activeRep is not null)
                    activeValue = activeRep.Name;
            }
            catch { /* ignored */ }

            foreach (PositionalRepresentation positionalRep in repsMgr.PositionalRepresentations)
            {
                try
                {
                    var posrep = ObjectInfoUtil.CreatePositionalRepresentationInfo(positionalRep, activeValue);
                    // The name comparison is ordinal and case-sensitive, so 'Open' and 'open' are
                    // both kept.
                    if (posrep is not null && !result.Any(r => r.Name == posrep.Name))
                        result.Add(posrep);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Failed to get Positional Representation info for one rep");
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to enumerate Positional Representations");
        }
    }

    private static void GetDesignViewRepresentations(RepresentationsManager? repsMgr, List<DesignViewRepresentationInfo> result)
    {
        // Same pattern for design view representations, using ActiveDesignViewRepresentation as
        // the active name and skipping repeated names. It serves both parts and assemblies because
        // both have a RepresentationsManager.
        if (repsMgr is null)
            return;

        try
        {
            string? activeValue = null;
            try
            {
                var activeRep = repsMgr.ActiveDesignViewRepresentation;
                if (activeRep is not null)
                    activeValue = activeRep.Name;
            }
            catch { /* ignored */ }

            foreach (DesignViewRepresentation designViewRep in repsMgr.DesignViewRepresentations)
            {
                try
                {
                    var dv = ObjectInfoUtil.CreateDesignViewRepresentationInfo(designViewRep, activeValue);
                    // The duplicate check uses exact string equality on Name, the same as the
                    // positional reader.
                    if (dv is not null && !result.Any(r => r.Name == dv.Name))
                        result.Add(dv);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Failed to get Design View Representation info for one rep");
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to enumerate Design View Representations");
        }
    }

    /// <summary>
    /// Determines if a Model State row is in the edit scope based on MemberEditScope property.
    /// </summary>
    /// <param name="modelStates">The ModelStates collection.</param>
    /// <param name="rowMemberName">The member name of the row to check.</param>
    /// <param name="rowIsActive">Whether this row is the active/default row.</param>
    /// <returns>True if the row is in the edit scope, false otherwise.</returns>
    private static bool IsModelStateInEditScope(ModelStates modelStates, string rowMemberName, bool rowIsActive)
    {
        // The rules traced out: kEditAllMembers gives true for every named row, and
        // kEditActiveMember gives true only for the active row. Any other scope gives true only
        // when ModelStatesInEdit holds a state whose Name equals the row name with ordinal,
        // case-sensitive comparison. An empty row name always gives false, even under the
        // all-members scope.
        if (modelStates is null || string.IsNullOrEmpty(rowMemberName))
            return false;

        // Check MemberEditScope property first
        if (modelStates.MemberEditScope == MemberEditScopeEnum.kEditAllMembers)
            return true;

        if (modelStates.MemberEditScope == MemberEditScopeEnum.kEditActiveMember)
            return rowIsActive;

        // For kEditAsDefinedInMembers (or unknown), check if this member is in ModelStatesInEdit collection.
        var editScopeCollection = modelStates.ModelStatesInEdit;
        if (editScopeCollection is null)
            return false;

        foreach (var item in editScopeCollection)
        {
            // Items that are not ModelState objects compare as null and never match a non-empty
            // row name.
            if (string.Equals((item as ModelState)?.Name, rowMemberName, StringComparison.Ordinal))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Fills MemberEditScope, RowCount, ColumnNames and Rows from the iPart factory. The default
    /// row's Index marks which row is active. Per-column and per-row failures are swallowed or
    /// logged, so a partly unreadable table still comes back. Only a missing factory, or an error
    /// outside those loops, is rethrown wrapped for GetMemberTable's catch.
    /// </summary>
    private static void GetiPartTable(PartComponentDefinition compDef, MemberTable result)
    {
        try
        {
            var iPartFactory = compDef.iPartFactory;
            if (iPartFactory is null)
                throw new Exception("Could not access iPart factory.");

            // The scope is stored as the enum member's name, such as "kEditAllMembers". It stays
            // null when the read throws.
            try { result.MemberEditScope = iPartFactory.MemberEditScope.ToString(); } catch { /* ignored */ }

            // Get default row.
            var tableRows = iPartFactory.TableRows;
            result.RowCount = tableRows.Count;
            int? defaultRowIndex = null;
            try
            {
                // If DefaultRow can't be read, defaultRowIndex stays null and no row is marked
                // active or, in active-member mode, in scope.
                var defaultRow = iPartFactory.DefaultRow;
                if (defaultRow is not null)
                    defaultRowIndex = defaultRow.Index;
            }
            catch { /* ignored */ }

            // Get columns.
            var tableColumns = iPartFactory.TableColumns;
            foreach (iPartTableColumn column in iPartFactory.TableColumns)
            {
                try
                {
                    string? name = null;
                    try { name = column.DisplayHeading; } catch { /* ignored */ }
                    if (string.IsNullOrEmpty(name)) try { name = column.Heading; } catch { /* ignored */ }
                    // A null or empty DisplayHeading falls back to Heading. Only a name that is
                    // still null, because both reads threw or returned null, becomes
                    // "Column{Index}", for example "Column3" for the third column.
                    result.ColumnNames.Add(name ?? $"Column{column.Index}");
                }
                catch { /* ignored */ }
            }

            // Get rows.
            foreach (iPartTableRow row in tableRows)
            {
                try
                {
                    // For iParts the active row is always in scope. Other rows are in scope only
                    // under kEditAllMembers. Example: kEditActiveMember with default row 2 marks
                    // only row 2, while kEditAllMembers marks every row.
                    var isActive = defaultRowIndex is not null && row.Index == defaultRowIndex.Value;
                    var rowInfo = new MemberTableRowInfo
                    {
                        MemberName = row.MemberName,
                        RowIndex = row.Index,
                        IsActive = isActive,
                        // In kEditActiveMember mode the active row is implicitly in scope.
                        IsInEditScope = isActive ||
                                        iPartFactory.MemberEditScope == MemberEditScopeEnum.kEditAllMembers
                    };

                    foreach (iPartTableColumn column in tableColumns)
                    {
                        try
                        {
                            // This relies on ColumnNames holding exactly one entry per column in
                            // Index order, so the 1-based Index minus one finds that column's
                            // heading. A header that failed to add would shift every later lookup,
                            // and the per-cell catch would then hide a mismatch or an out-of-range
                            // error.
                            var columnName = result.ColumnNames[column.Index - 1];
                            var cell = row[column.Index];
                            // A null cell or null Value stores null under the heading. A read that
                            // throws leaves the heading out of that row's dictionary entirely. Two
                            // columns with the same heading share one key, so the later column's
                            // value is the one kept.
                            var value = cell?.Value?.ToString();
                            rowInfo.ColumnValues[columnName] = value;
                        }
                        catch { /* ignored */ }
                    }

                    result.Rows.Add(rowInfo);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Failed to get iPart row info for one row");
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to enumerate iPart factory members");
            // The original exception stays as InnerException, while the message prefix tells the
            // caller which factory kind failed.
            throw new Exception($"Error reading iPart factory: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Same steps as the iPart reader, applied to the assembly's iAssemblyFactory: scope text,
    /// default row index, headings with the same fallback order, and per-row cell values keyed by
    /// heading. Errors are wrapped with an iAssembly-specific prefix.
    /// </summary>
    private static void GetiAssemblyTable(AssemblyComponentDefinition compDef, MemberTable result)
    {
        try
        {
            var iAssemblyFactory = compDef.iAssemblyFactory;
            if (iAssemblyFactory is null)
                throw new Exception("Could not access iAssembly factory.");

            try { result.MemberEditScope = iAssemblyFactory.MemberEditScope.ToString(); } catch { /* ignored */ }

            var tableRows = iAssemblyFactory.TableRows;
            result.RowCount = tableRows.Count;
            int? defaultRowIndex = null;
            try
            {
                var defaultRow = iAssemblyFactory.DefaultRow;
                if (defaultRow is not null)
                    defaultRowIndex = defaultRow.Index;
            }
            catch { /* ignored */ }

            var tableColumns = iAssemblyFactory.TableColumns;
            foreach (iAssemblyTableColumn column in iAssemblyFactory.TableColumns)
            {
                try
                {
                    string? name = null;
                    try { name = column.DisplayHeading; } catch { /* ignored */ }
                    if (string.IsNullOrEmpty(name)) try { name = column.Heading; } catch { /* ignored */ }
                    result.ColumnNames.Add(name ?? $"Column{column.Index}");
                }
                catch { /* ignored */ }
            }

            foreach (iAssemblyTableRow row in tableRows)
            {
                try
                {
                    // As for iParts, a row is in scope when it is the default row or when the
                    // factory scope is kEditAllMembers.
                    var isActive = defaultRowIndex is not null && row.Index == defaultRowIndex.Value;
                    var rowInfo = new MemberTableRowInfo
                    {
                        MemberName = row.MemberName,
                        RowIndex = row.Index,
                        IsActive = isActive,
                        // In kEditActiveMember mode the active row is implicitly in scope.
                        IsInEditScope = isActive ||
                                        iAssemblyFactory.MemberEditScope == MemberEditScopeEnum.kEditAllMembers
                    };

                    foreach (iAssemblyTableColumn column in tableColumns)
                    {
                        try
                        {
                            // The same rule holds as in the iPart reader: ColumnNames order must
                            // match column Index order for Index - 1 to land on the right heading.
                            var columnName = result.ColumnNames[column.Index - 1];
                            var cell = row[column.Index];
                            var value = cell?.Value?.ToString();
                            rowInfo.ColumnValues[columnName] = value;
                        }
                        catch { /* ignored */ }
                    }

                    result.Rows.Add(rowInfo);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Failed to get iAssembly row info for one row");
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to enumerate iAssembly factory members");
            throw new Exception($"Error reading iAssembly factory: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// compDef is typed object so that one method serves both part and assembly definitions, and
    /// any other type throws. Unlike the iPart and iAssembly readers, the active row is found by
    /// matching its name against ActiveModelState. Per-row scope comes from
    /// IsModelStateInEditScope, which also honours the multi-member scope.
    /// </summary>
    private static void GetModelStateTable(object compDef, Document doc, MemberTable result)
    {
        try
        {
            ModelStates modelStates;
            if (compDef is PartComponentDefinition partCompDef)
            {
                modelStates = partCompDef.ModelStates;
            }
            else if (compDef is AssemblyComponentDefinition asmCompDef)
            {
                modelStates = asmCompDef.ModelStates;
            }
            else
            {
                throw new InvalidOperationException("Unsupported component definition type.");
            }

            // As in the other readers, the scope is stored as its enum name and stays null if the
            // read throws.
            try { result.MemberEditScope = modelStates.MemberEditScope.ToString(); } catch { /* ignored */ }

            var modelStateTable = modelStates.ModelStateTable;
            var tableRows = modelStateTable.TableRows;
            result.RowCount = tableRows.Count;

            // ActiveModelState.Name is read without a local guard. If it throws, the whole table
            // read aborts through the outer catch and GetMemberTable reports a failure.
            var activeMemberName = modelStates.ActiveModelState.Name;

            var tableColumns = modelStateTable.TableColumns;
            foreach (ModelStateTableColumn column in modelStateTable.TableColumns)
            {
                try
                {
                    string? name = null;
                    try { name = column.DisplayHeading; } catch { /* ignored */ }
                    if (string.IsNullOrEmpty(name)) try { name = column.Heading; } catch { /* ignored */ }
                    result.ColumnNames.Add(name ?? $"Column{column.Index}");
                }
                catch { /* ignored */ }
            }

            foreach (ModelStateTableRow row in tableRows)
            {
                try
                {
                    // The name comparison uses ==, which is ordinal and case-sensitive, so only
                    // the exact active name is marked active.
                    var isActive = row.MemberName == activeMemberName;
                    var rowInfo = new MemberTableRowInfo
                    {
                        MemberName = row.MemberName,
                        RowIndex = row.Index,
                        IsActive = isActive,
                        IsInEditScope = IsModelStateInEditScope(modelStates, row.MemberName, isActive)
                    };

                    foreach (ModelStateTableColumn column in tableColumns)
                    {
                        try
                        {
                            var columnName = result.ColumnNames[column.Index - 1];
                            var cell = row[column.Index];
                            var value = cell?.Value?.ToString();
                            rowInfo.ColumnValues[columnName] = value;
                        }
                        catch { /* ignored */ }
                    }

                    result.Rows.Add(rowInfo);
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Failed to get Model State info for one row");
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogWarning(ex, "Failed to enumerate Model States");
            throw new Exception($"Error reading Model States: {ex.Message}", ex);
        }
    }

    // -------------------------
    // Update member table
    // -------------------------

    private static void UpdateiPartTable(
        PartComponentDefinition compDef,
        List<MemberTableCellUpdate>? cellUpdates,
        int? defaultRowIndex,
        string? defaultRowName,
        UpdateMemberTableResult result)
    {
        // Applies all cell edits first, then the default row. Each update finds its row by
        // RowIndex, which is used when both are given, or else by MemberName compared without
        // case. It finds the column by exact heading. A missing row or column is logged and
        // skipped, and CellsUpdated counts only cells that were actually assigned. A missing
        // factory or an error outside the per-cell loop is rethrown wrapped, which EditMemberTable
        // turns into kCancelled.
        try
        {
            var iPartFactory = compDef.iPartFactory;
            if (iPartFactory is null)
                throw new Exception("Could not access iPart factory.");

            // Perform cell edits.
            if (cellUpdates is not null && cellUpdates.Count > 0)
            {
                // Build column name to index mapping
                var tableColumns = iPartFactory.TableColumns;
                var tableRows = iPartFactory.TableRows;

                // The map uses the default, case-sensitive string comparer, so ColumnName must
                // match the heading exactly as get_member_table reported it. If two columns share
                // a heading, the later column's index overwrites the earlier one.
                var columnIndices = new Dictionary<string, int>();
                foreach (iPartTableColumn column in tableColumns)
                {
                    try
                    {
                        string? name = null;
                        try { name = column.DisplayHeading; } catch { /* ignored */ }
                        if (string.IsNullOrEmpty(name)) try { name = column.Heading; } catch { /* ignored */ }
                        var columnName = name ?? $"Column{column.Index}";
                        columnIndices[columnName] = column.Index;
                    }
                    catch { /* ignored */ }
                }

                // Apply cell updates.
                foreach (var cellUpdate in cellUpdates)
                {
                    try
                    {
                        // Find row by index or member name.
                        iPartTableRow? targetRow = null;
                        if (cellUpdate.RowIndex != null)
                        {
                            // RowIndex goes straight to the TableRows indexer, which the tool
                            // describes as 1-based. An out-of-range index throws, and the per-cell
                            // catch below logs it as a failed cell.
                            targetRow = tableRows[cellUpdate.RowIndex.Value];
                        }
                        else if (!string.IsNullOrEmpty(cellUpdate.MemberName))
                        {
                            foreach (iPartTableRow row in tableRows)
                            {
                                // Member names are compared with OrdinalIgnoreCase, and the first
                                // matching row is used.
                                if (string.Equals(row.MemberName, cellUpdate.MemberName, StringComparison.OrdinalIgnoreCase))
                                {
                                    targetRow = row;
                                    break;
                                }
                            }
                        }

                        if (targetRow is null)
                        {
                            _logger.LogWarning("Row not found for update: RowIndex={RowIndex}, MemberName={MemberName}", 
                                cellUpdate.RowIndex, cellUpdate.MemberName);
                            continue;
                        }

                        if (!columnIndices.TryGetValue(cellUpdate.ColumnName, out var colIdx))
                        {
                            _logger.LogWarning("Column not found: {ColumnName}", cellUpdate.ColumnName);
                            continue;
                        }

                        var cell = targetRow[colIdx];
                        if (cell is not null)
                        {
                            // The string is assigned as-is. Any conversion, such as "10" for a
                            // numeric parameter, is left to the cell's own Value setter, and a
                            // rejected value throws into the per-cell catch without being counted.
                            cell.Value = cellUpdate.Value;
                            result.CellsUpdated++;
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.LogWarning(ex, "Failed to update cell: RowIndex={RowIndex}, MemberName={MemberName}, ColumnName={ColumnName}", 
                            cellUpdate.RowIndex, cellUpdate.MemberName, cellUpdate.ColumnName);
                    }
                }
            }

            // Set default row
            if (defaultRowIndex.HasValue || !string.IsNullOrEmpty(defaultRowName))
            {
                iPartTableRow? defaultRow = null;
                // An index wins over a name when both are given. An unknown name leaves the
                // default unchanged with DefaultRowSet false and raises no error, while a bad
                // index throws and fails the whole call.
                if (defaultRowIndex.HasValue)
                {
                    defaultRow = iPartFactory.TableRows[defaultRowIndex.Value];
                }
                else if (!string.IsNullOrEmpty(defaultRowName))
                {
                    foreach (iPartTableRow row in iPartFactory.TableRows)
                    {
                        if (string.Equals(row.MemberName, defaultRowName, StringComparison.OrdinalIgnoreCase))
                        {
                            defaultRow = row;
                            break;
                        }
                    }
                }

                if (defaultRow is not null)
                {
                    // Setting DefaultRow is how an iPart member becomes the active member.
                    // DefaultRowName is taken from the row itself, so it carries the table's own
                    // spelling rather than the caller's.
                    iPartFactory.DefaultRow = defaultRow;
                    result.DefaultRowSet = true;
                    result.DefaultRowName = defaultRow.MemberName;
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to update iPart factory table");
            // Wraps the error so the caller's message names the iPart factory. Cells updated
            // earlier in this call are already counted in result, but that result is not returned
            // on this path.
            throw new Exception($"Error updating iPart factory: {ex.Message}", ex);
        }
    }

    private static void UpdateiAssemblyTable(
        AssemblyComponentDefinition compDef,
        List<MemberTableCellUpdate>? cellUpdates,
        int? defaultRowIndex,
        string? defaultRowName,
        UpdateMemberTableResult result)
    {
        // Same steps as UpdateiPartTable, applied to the assembly's iAssemblyFactory: the heading
        // map, row lookup by index or case-insensitive name, per-cell error isolation, and then
        // the default row by index or name.
        try
        {
            var iAssemblyFactory = compDef.iAssemblyFactory;
            if (iAssemblyFactory is null)
                throw new Exception("Could not access iAssembly factory.");

            // Perform cell edits.
            if (cellUpdates is not null && cellUpdates.Count > 0)
            {
                // Build column name to index mapping
                var tableColumns = iAssemblyFactory.TableColumns;
                var tableRows = iAssemblyFactory.TableRows;

                // The key rules are the same as in the iPart writer: headings match
                // case-sensitively, and a repeated heading maps to its last column.
                var columnIndices = new Dictionary<string, int>();
                foreach (iAssemblyTableColumn column in tableColumns)
                {
                    try
                    {
                        string? name = null;
                        try { name = column.DisplayHeading; } catch { /* ignored */ }
                        if (string.IsNullOrEmpty(name)) try { name = column.Heading; } catch { /* ignored */ }
                        var columnName = name ?? $"Column{column.Index}";
                        columnIndices[columnName] = column.Index;
                    }
                    catch { /* ignored */ }
                }

                // Apply cell updates.
                foreach (var cellUpdate in cellUpdates)
                {
                    try
                    {
                        // Find row by index or member name.
                        iAssemblyTableRow? targetRow = null;
                        if (cellUpdate.RowIndex != null)
                        {
                            targetRow = tableRows[cellUpdate.RowIndex.Value];
                        }
                        else if (!string.IsNullOrEmpty(cellUpdate.MemberName))
                        {
                            foreach (iAssemblyTableRow row in tableRows)
                            {
                                if (string.Equals(row.MemberName, cellUpdate.MemberName, StringComparison.OrdinalIgnoreCase))
                                {
                                    targetRow = row;
                                    break;
                                }
                            }
                        }

                        if (targetRow is null)
                        {
                            _logger.LogWarning("Row not found for update: RowIndex={RowIndex}, MemberName={MemberName}", 
                                cellUpdate.RowIndex, cellUpdate.MemberName);
                            continue;
                        }

                        if (!columnIndices.TryGetValue(cellUpdate.ColumnName, out var colIdx))
                        {
                            _logger.LogWarning("Column not found: {ColumnName}", cellUpdate.ColumnName);
                            continue;
                        }

                        var cell = targetRow[colIdx];
                        if (cell is not null)
                        {
                            cell.Value = cellUpdate.Value;
                            result.CellsUpdated++;
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.LogWarning(ex, "Failed to update cell: RowIndex={RowIndex}, MemberName={MemberName}, ColumnName={ColumnName}", 
                            cellUpdate.RowIndex, cellUpdate.MemberName, cellUpdate.ColumnName);
                    }
                }
            }

            // Set default row
            if (defaultRowIndex.HasValue || !string.IsNullOrEmpty(defaultRowName))
            {
                iAssemblyTableRow? defaultRow = null;
                if (defaultRowIndex.HasValue)
                {
                    defaultRow = iAssemblyFactory.TableRows[defaultRowIndex.Value];
                }
                else if (!string.IsNullOrEmpty(defaultRowName))
                {
                    foreach (iAssemblyTableRow row in iAssemblyFactory.TableRows)
                    {
                        if (string.Equals(row.MemberName, defaultRowName, StringComparison.OrdinalIgnoreCase))
                        {
                            defaultRow = row;
                            break;
                        }
                    }
                }

                if (defaultRow is not null)
                {
                    // Assigning DefaultRow makes that iAssembly member active. DefaultRowSet and
                    // DefaultRowName are set only after the assignment succeeds.
                    iAssemblyFactory.DefaultRow = defaultRow;
                    result.DefaultRowSet = true;
                    result.DefaultRowName = defaultRow.MemberName;
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to update iAssembly factory table");
            throw new Exception($"Error updating iAssembly factory: {ex.Message}", ex);
        }
    }

    private static void UpdateModelStateTable(
        object compDef,
        Document doc,
        List<MemberTableCellUpdate>? cellUpdates,
        int? defaultRowIndex,
        string? defaultRowName,
        UpdateMemberTableResult result)
    {
        // Handles both part and assembly model-state factories through the object-typed compDef.
        // Cell edits follow the same lookup rules as the iPart writer. The default row is applied
        // by activating the model state whose name matches the row, because model states have no
        // DefaultRow property here.
        try
        {
            ModelStates modelStates;
            if (compDef is PartComponentDefinition partCompDef)
            {
                modelStates = partCompDef.ModelStates;
            }
            else if (compDef is AssemblyComponentDefinition asmCompDef)
            {
                modelStates = asmCompDef.ModelStates;
            }
            else
            {
                throw new InvalidOperationException("Unsupported component definition type.");
            }

            var modelStateTable = modelStates.ModelStateTable;
            // A null table throws before any edit is attempted, and the call as a whole fails.
            if (modelStateTable is null)
                throw new Exception("Could not access ModelState table.");

            // Perform cell edits.
            if (cellUpdates is not null && cellUpdates.Count > 0)
            {
                // Build column name to index mapping
                var tableColumns = modelStateTable.TableColumns;
                var tableRows = modelStateTable.TableRows;

                var columnIndices = new Dictionary<string, int>();
                foreach (ModelStateTableColumn column in tableColumns)
                {
                    try
                    {
                        string? name = null;
                        try { name = column.DisplayHeading; } catch { /* ignored */ }
                        if (string.IsNullOrEmpty(name)) try { name = column.Heading; } catch { /* ignored */ }
                        var columnName = name ?? $"Column{column.Index}";
                        columnIndices[columnName] = column.Index;
                    }
                    catch { /* ignored */ }
                }

                // Apply cell updates.
                foreach (var cellUpdate in cellUpdates)
                {
                    try
                    {
                        // Find row by index or member name.
                        ModelStateTableRow? targetRow = null;
                        if (cellUpdate.RowIndex != null)
                        {
                            // The index goes to the ModelStateTable's TableRows indexer. As with
                            // the other tables, an out-of-range index throws into the per-cell
                            // catch.
                            targetRow = tableRows[cellUpdate.RowIndex.Value];
                        }
                        else if (!string.IsNullOrEmpty(cellUpdate.MemberName))
                        {
                            foreach (ModelStateTableRow row in tableRows)
                            {
                                if (string.Equals(row.MemberName, cellUpdate.MemberName, StringComparison.OrdinalIgnoreCase))
                                {
                                    targetRow = row;
                                    break;
                                }
                            }
                        }

                        if (targetRow is null)
                        {
                            _logger.LogWarning("Row not found for update: RowIndex={RowIndex}, MemberName={MemberName}", 
                                cellUpdate.RowIndex, cellUpdate.MemberName);
                            continue;
                        }

                        if (!columnIndices.TryGetValue(cellUpdate.ColumnName, out var colIdx))
                        {
                            _logger.LogWarning("Column not found: {ColumnName}", cellUpdate.ColumnName);
                            continue;
                        }

                        var cell = targetRow[colIdx];
                        if (cell is not null)
                        {
                            cell.Value = cellUpdate.Value;
                            result.CellsUpdated++;
                        }
                    }
                    catch (Exception ex)
                    {
                        _logger.LogWarning(ex, "Failed to update cell: RowIndex={RowIndex}, MemberName={MemberName}, ColumnName={ColumnName}", 
                            cellUpdate.RowIndex, cellUpdate.MemberName, cellUpdate.ColumnName);
                    }
                }
            }

            // Set default row (activate model state)
            if (defaultRowIndex.HasValue || !string.IsNullOrEmpty(defaultRowName))
            {
                ModelStateTableRow? defaultRow = null;
                if (defaultRowIndex.HasValue)
                {
                    defaultRow = modelStateTable.TableRows[defaultRowIndex.Value];
                }
                else if (!string.IsNullOrEmpty(defaultRowName))
                {
                    foreach (ModelStateTableRow row in modelStateTable.TableRows)
                    {
                        if (string.Equals(row.MemberName, defaultRowName, StringComparison.OrdinalIgnoreCase))
                        {
                            defaultRow = row;
                            break;
                        }
                    }
                }

                if (defaultRow is not null)
                {
                    // The row's MemberName is looked up in ModelStates, and Activate switches the
                    // document's active model state. If the lookup throws, the whole update fails
                    // through the outer catch.
                    var modelState = modelStates[defaultRow.MemberName];
                    if (modelState is not null)
                    {
                        modelState.Activate();
                        result.DefaultRowSet = true;
                        result.DefaultRowName = defaultRow.MemberName;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Failed to update ModelState factory table");
            throw new Exception($"Error updating ModelState factory: {ex.Message}", ex);
        }
    }

    /// <summary>
    /// Activates a model state by name in a part or assembly. Example: with 'Primary' active,
    /// activating 'Small' reports "Switched Model State from 'Primary' to 'Small'", while
    /// activating the already active 'Small' reports "Activated Model State 'Small'". The name
    /// comparison is ordinal and case-sensitive. If the indexer throws for an unknown name, the
    /// catch reports "Failed to activate" instead of "not found".
    /// </summary>
    private static bool ActivateModelState(Document doc, string name, out string? message)
    {
        message = null;

        // Get component ModelStates (works for Part and Assembly documents).
        if (!TryGetComponentModelStates(doc, out var modelStates, out var errorMessage))
        {
            message = errorMessage;
            return false;
        }

        try
        {
            // Get current active model state name for comparison.
            string? oldActiveName = null;
            try
            {
                // A failure while reading the current state is ignored and only changes the
                // wording of the message, not the activation.
                var activeModelState = modelStates!.ActiveModelState;
                if (activeModelState is not null)
                    oldActiveName = activeModelState.Name;
            }
            catch { /* ignored */ }

            var targetModelState = modelStates![name];
            if (targetModelState is not null)
            {
                targetModelState.Activate();
                if (!string.IsNullOrEmpty(oldActiveName) && oldActiveName != name)
                    message = $"Switched Model State from '{oldActiveName}' to '{name}'";
                else
                    message = $"Activated Model State '{name}'";
                return true;
            }

            message = $"Model State '{name}' not found.";
            return false;
        }
        catch (Exception ex)
        {
            message = $"Failed to activate Model State '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Positional representations are activated only in assemblies. The lookup goes through the
    /// PositionalRepresentations indexer, and messages follow the same switched/activated pattern
    /// as model states, with a case-sensitive name comparison.
    /// </summary>
    private static bool ActivatePositionalRepresentation(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
        {
            message = "Positional Representations are only available in assemblies.";
            return false;
        }

        var asmDoc = (AssemblyDocument)doc;
        try
        {
            var repsMgr = asmDoc.ComponentDefinition?.RepresentationsManager;
            if (repsMgr is null)
            {
                message = "Could not access Representations Manager.";
                return false;
            }

            var posReps = repsMgr.PositionalRepresentations;

            if (posReps is null)
            {
                message = "Could not access Positional Representations.";
                return false;
            }

            // Get current active positional representation name for comparison.
            string? oldActiveName = null;
            try
            {
                var activePos = repsMgr.ActivePositionalRepresentation;
                if (activePos is not null)
                    oldActiveName = activePos.Name;
            }
            catch { /* ignored */ }

            // As with model states, an indexer that throws for an unknown name lands in the catch
            // with a "Failed to activate" message.
            var targetPosRep = posReps[name];
            if (targetPosRep is not null)
            {
                targetPosRep.Activate();
                if (!string.IsNullOrEmpty(oldActiveName) && oldActiveName != name)
                    message = $"Switched Positional Representation from '{oldActiveName}' to '{name}'";
                else
                    message = $"Activated Positional Representation '{name}'";
                return true;
            }

            message = $"Positional Representation '{name}' not found.";
            return false;
        }
        catch (Exception ex)
        {
            message = $"Failed to activate Positional Representation '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Design views exist in both parts and assemblies, so the manager is taken from whichever
    /// definition the document has. Any other document type is refused before the manager is read.
    /// </summary>
    private static bool ActivateDesignViewRepresentation(Document doc, string name, out string? message)
    {
        message = null;

        RepresentationsManager? repsMgr = null;

        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
        {
            repsMgr = ((PartDocument)doc).ComponentDefinition?.RepresentationsManager;
        }
        else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
        {
            repsMgr = ((AssemblyDocument)doc).ComponentDefinition?.RepresentationsManager;
        }
        else
        {
            message = "Design View Representations are only available in parts and assemblies.";
            return false;
        }

        if (repsMgr is null)
        {
            message = "Could not access Representations Manager.";
            return false;
        }

        try
        {
            var dscReps = repsMgr.DesignViewRepresentations;

            if (dscReps is null)
            {
                message = "Could not access Design View Representations.";
                return false;
            }

            // Get current active design view representation name for comparison.
            string? oldActiveName = null;
            try
            {
                var activeDsc = repsMgr.ActiveDesignViewRepresentation;
                if (activeDsc is not null)
                    oldActiveName = activeDsc.Name;
            }
            catch { /* ignored */ }

            // The lookup and the switched/activated message follow the same pattern as the
            // positional version.
            var targetDscRep = dscReps[name];
            if (targetDscRep is not null)
            {
                targetDscRep.Activate();
                if (!string.IsNullOrEmpty(oldActiveName) && oldActiveName != name)
                    message = $"Switched Design View Representation from '{oldActiveName}' to '{name}'";
                else
                    message = $"Activated Design View Representation '{name}'";
                return true;
            }

            message = $"Design View Representation '{name}' not found.";
            return false;
        }
        catch (Exception ex)
        {
            message = $"Failed to activate Design View Representation '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Names are matched without case: "FlatPattern" or "Flat" shows the flat pattern, and "Folded"
    /// or "Model" returns to the folded model. Any other name fails and lists the two accepted
    /// values. The previous state is worked out the same way as in GetRepresentations, to word the
    /// message.
    /// </summary>
    private static bool ActivateSheetMetalState(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kPartDocumentObject)
        {
            message = "Sheet metal states are only available in part documents.";
            return false;
        }

        var partDoc = (PartDocument)doc;
        var compDef = partDoc.ComponentDefinition;
        if (compDef is not SheetMetalComponentDefinition sheetMetalDef)
        {
            message = "Document is not a sheet metal part.";
            return false;
        }

        try
        {
            // Get current sheet metal state for comparison.
            string oldState = "Folded";
            try
            {
                var activated = partDoc.ActivatedObject;
                if (sheetMetalDef.FlatPattern is not null && activated == sheetMetalDef.FlatPattern)
                    oldState = "FlatPattern";
            }
            catch { /* ignored */ }

            if (string.Equals(name, "FlatPattern", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(name, "Flat", StringComparison.OrdinalIgnoreCase))
            {
                // Showing the flat pattern requires one to exist. Creating a flat pattern is
                // outside this tool, so the call fails with a hint instead.
                if (!sheetMetalDef.HasFlatPattern)
                {
                    message = "Flat pattern does not exist. Create a flat pattern first.";
                    return false;
                }

                // Edit on the FlatPattern activates it. Example: from Folded, asking for "flat"
                // reports "Switched sheet metal view from Folded to FlatPattern".
                sheetMetalDef.FlatPattern.Edit();
                if (oldState != "FlatPattern")
                    message = $"Switched sheet metal view from {oldState} to FlatPattern";
                else
                    message = "Activated Flat Pattern view";
                return true;
            }
            else if (string.Equals(name, "Folded", StringComparison.OrdinalIgnoreCase) ||
                     string.Equals(name, "Model", StringComparison.OrdinalIgnoreCase))
            {
                // The null-conditional call lets a part without a flat pattern still report
                // success for Folded, because it is already folded.
                sheetMetalDef.FlatPattern?.ExitEdit();
                if (oldState != "Folded")
                    message = $"Switched sheet metal view from {oldState} to Folded";
                else
                    message = "Activated Folded (3D) view";
                return true;
            }

            message = $"Unknown sheet metal state '{name}'. Use 'Folded' or 'FlatPattern'.";
            return false;
        }
        catch (Exception ex)
        {
            message = $"Failed to activate sheet metal state '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Activates an iPart member by making its row the factory's DefaultRow. Rows are matched by
    /// MemberName with OrdinalIgnoreCase, taking the first match. The switched/activated check also
    /// ignores case, so asking for 'm4' when 'M4' is already default gives "Activated iPart member
    /// 'm4'".
    /// </summary>
    private static bool ActivateiPartMember(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kPartDocumentObject)
        {
            message = "iPart members are only available in part documents.";
            return false;
        }

        var compDef = ((PartDocument)doc).ComponentDefinition;
        if (compDef is null)
        {
            message = "Could not access component definition.";
            return false;
        }

        // A member document, or a part that isn't a factory, is refused. Activation only applies
        // inside the factory that owns the table.
        if (!compDef.IsiPartFactory)
        {
            message = "Document is not an iPart factory. Use iPartMember representation type only with iPart factory documents.";
            return false;
        }

        try
        {
            var iPartFactory = compDef.iPartFactory;
            if (iPartFactory is null)
            {
                message = "Could not access iPart factory.";
                return false;
            }

            // Get current default name for comparison
            string? oldDefaultName = null;
            try
            {
                var defaultRow = iPartFactory.DefaultRow;
                if (defaultRow is not null)
                    oldDefaultName = defaultRow.MemberName;
            }
            catch { /* ignored */ }

            // Find the member by name
            iPartTableRow? targetRow = null;
            foreach (iPartTableRow row in iPartFactory.TableRows)
            {
                if (string.Equals(row.MemberName, name, StringComparison.OrdinalIgnoreCase))
                {
                    targetRow = row;
                    break;
                }
            }

            if (targetRow is not null)
            {
                iPartFactory.DefaultRow = targetRow;
                if (!string.IsNullOrEmpty(oldDefaultName) && !string.Equals(oldDefaultName, name, StringComparison.OrdinalIgnoreCase))
                    message = $"Switched iPart member from '{oldDefaultName}' to '{name}'";
                else
                    message = $"Activated iPart member '{name}'";
                return true;
            }

            message = $"iPart member '{name}' not found. Use get_member_table to see available members.";
            return false;
        }
        catch (Exception ex)
        {
            message = $"Failed to activate iPart member '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Same as the iPart version, for the iAssembly factory of an assembly document: first
    /// case-insensitive match on MemberName, DefaultRow assignment, and a case-insensitive
    /// switched/activated message.
    /// </summary>
    private static bool ActivateiAssemblyMember(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
        {
            message = "iAssembly members are only available in assembly documents.";
            return false;
        }

        var compDef = ((AssemblyDocument)doc).ComponentDefinition;
        if (compDef is null)
        {
            message = "Could not access component definition.";
            return false;
        }

        if (!compDef.IsiAssemblyFactory)
        {
            message = "Document is not an iAssembly factory. Use iAssemblyMember representation type only with iAssembly factory documents.";
            return false;
        }

        try
        {
            var iAssemblyFactory = compDef.iAssemblyFactory;
            if (iAssemblyFactory is null)
            {
                message = "Could not access iAssembly factory.";
                return false;
            }

            // Get current default name for comparison
            string? oldDefaultName = null;
            try
            {
                var defaultRow = iAssemblyFactory.DefaultRow;
                if (defaultRow is not null)
                    oldDefaultName = defaultRow.MemberName;
            }
            catch { /* ignored */ }

            // Find the member by name
            iAssemblyTableRow? targetRow = null;
            foreach (iAssemblyTableRow row in iAssemblyFactory.TableRows)
            {
                if (string.Equals(row.MemberName, name, StringComparison.OrdinalIgnoreCase))
                {
                    targetRow = row;
                    break;
                }
            }

            if (targetRow is not null)
            {
                iAssemblyFactory.DefaultRow = targetRow;
                if (!string.IsNullOrEmpty(oldDefaultName) && !string.Equals(oldDefaultName, name, StringComparison.OrdinalIgnoreCase))
                    message = $"Switched iAssembly member from '{oldDefaultName}' to '{name}'";
                else
                    message = $"Activated iAssembly member '{name}'";
                return true;
            }

            message = $"iAssembly member '{name}' not found. Use get_member_table to see available members.";
            return false;
        }
        catch (Exception ex)
        {
            message = $"Failed to activate iAssembly member '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Sheets are matched on Sheet.Name without case. That name includes the instance suffix, such
    /// as "Sheet:1", as the rename helper in this class notes, so the caller must pass the full
    /// name.
    /// </summary>
    private static bool ActivateDrawingSheet(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kDrawingDocumentObject)
        {
            message = "Drawing sheets are only available in drawing documents.";
            return false;
        }

        var drawingDoc = (DrawingDocument)doc;
        if (drawingDoc is null)
        {
            message = "Could not access drawing document.";
            return false;
        }

        try
        {
            var sheets = drawingDoc.Sheets;
            if (sheets is null)
            {
                message = "Could not access drawing sheets.";
                return false;
            }

            // Get active sheet name, for comparison, inside the try/catch (can throw in some cases).
            string? oldActiveName = null;
            try
            {
                var activeSheet = drawingDoc.ActiveSheet;
                if (activeSheet is not null)
                    oldActiveName = activeSheet.Name;
            }
            catch { /* ignored */ }

            // Find the sheet by name
            Sheet? targetSheet = null;
            foreach (Sheet sheet in sheets)
            {
                if (string.Equals(sheet.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    targetSheet = sheet;
                    break;
                }
            }

            if (targetSheet is not null)
            {
                // Activate makes the matched sheet the drawing's active sheet. The previous name
                // was read in its own try because reading ActiveSheet can throw.
                targetSheet.Activate();
                if (!string.IsNullOrEmpty(oldActiveName) && !string.Equals(oldActiveName, name, StringComparison.OrdinalIgnoreCase))
                    message = $"Switched drawing sheet from '{oldActiveName}' to '{name}'";
                else
                    message = $"Activated drawing sheet '{name}'";
                return true;
            }

            // The not-found message lists every sheet's full name, for example "Available sheets:
            // Sheet:1, Sheet:2", so the caller can retry with an exact name.
            message = $"Drawing sheet '{name}' not found. Available sheets: {string.Join(", ", sheets.Cast<Sheet>().Select(s => s.Name))}";
            return false;
        }
        catch (Exception ex)
        {
            message = $"Failed to activate drawing sheet '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// The steps run in this order: get ModelStates, read the optional BOM parent, refuse a BOM
    /// parent on parts before anything is created, refuse a duplicate name, Add the state, then set
    /// the BOM reference if one was requested. Refusing parts first means a part never receives a
    /// new state that can't get its requested reference.
    /// </summary>
    private static bool CreateModelState(
        Document doc,
        string name,
        Dictionary<string, object>? operationParameters,
        out string? message)
    {
        message = null;

        if (!TryGetComponentModelStates(doc, out var modelStates, out var errorMessage))
        {
            message = errorMessage;
            return false;
        }

        string? setBomReference = null;
        // A value that TryGetStringFromObj rejects, such as a number, an array or a blank string,
        // is treated as if the key were absent, so a plain model state is created.
        if (operationParameters != null &&
            operationParameters.TryGetValue("setBomReferenceToModelState", out var createBomObj) &&
            TryGetStringFromObj(createBomObj, out var bomParent))
        {
            setBomReference = bomParent;
        }

        if (!string.IsNullOrWhiteSpace(setBomReference) && doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
        {
            message = "Model State BOM references are only supported in assembly documents (.iam), not in part documents (.ipt).";
            return false;
        }

        try
        {
            // check if already exists
            if (modelStates![name] is not null)
            {
                message = $"Model State '{name}' already exists.";
                return false;
            }
        }
        catch
        {
            // Could raise error when not found, ignore.
        }

        try
        {
            var result = modelStates!.Add(name);
            if (result is not null)
            {
                if (!string.IsNullOrWhiteSpace(setBomReference))
                {
                    // If the reference can't be set after Add, the item fails with a message
                    // saying the state was created but the BOM reference was not. The new state is
                    // not removed here.
                    if (!SetModelStateBomDelegation(modelStates!, result, setBomReference!, out var bomMessage))
                    {
                        message = $"Created Model State '{name}', but could not set BOM reference to '{setBomReference}': {bomMessage}";
                        return false;
                    }

                    // On success the item's message is the BOM helper's text, which names both the
                    // new state and its parent.
                    message = bomMessage;
                    return true;
                }

                message = $"Created Model State '{name}'";
                return true;
            }
            message = $"Failed to create Model State '{name}'.";
            return false;
        }
        catch (Exception ex)
        {
            // When Add throws, the active model state is checked so a substitute gets a clearer
            // message. This read is outside any inner try, so if it throws, the exception reaches
            // EditRepresentation's per-item catch.
            var activeModelState = modelStates!.ActiveModelState;
            if (activeModelState is not null && activeModelState.ModelStateType == ModelStateTypeEnum.kSubstituteModelStateType)
            {
                message = "Cannot create a new Model State while the active Model State is a substitute.";
            }
            else
            {
                message = $"Failed to create Model State '{name}': {ex.Message}";
            }
            return false;
        }
    }

    /// <summary>
    /// Positional representations can be created only in non-weldment assemblies. The weldment
    /// check uses the subtype from ObjectInfoUtil.GetInventorDocSubType. Duplicates are refused by
    /// lookup before Add.
    /// </summary>
    private static bool CreatePositionalRepresentation(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
        {
            message = "Positional Representations are only available in assemblies.";
            return false;
        }

        // Weldment assemblies cannot add or delete positional representations.
        if (ObjectInfoUtil.GetInventorDocSubType(doc) == DocumentSubTypeEnum.WeldmentAssembly)
        {
            message = "Weldment assemblies do not support create, delete, or rename for positional representations.";
            return false;
        }

        var asmDoc = (AssemblyDocument)doc;
        try
        {
            var repsMgr = asmDoc.ComponentDefinition?.RepresentationsManager;
            if (repsMgr is null)
            {
                message = "Could not access Representations Manager.";
                return false;
            }

            var posReps = repsMgr.PositionalRepresentations;
            if (posReps is null)
            {
                message = "Could not access Positional Representations.";
                return false;
            }

            // check if already exists
            try
            {
                // As in the other create helpers, a lookup that throws for a missing name is
                // treated as "does not exist".
                if (posReps[name] is not null)
                {
                    message = $"Positional Representation '{name}' already exists.";
                    return false;
                }
            }
            catch
            {
                // Could raise error when not found, ignore.
            }

            var result = posReps.Add(name);
            if (result is not null)
            {
                message = $"Created Positional Representation '{name}'";
                return true;
            }
            message = $"Failed to create Positional Representation '{name}'.";
            return false;
        }
        catch (Exception ex)
        {
            message = $"Failed to create Positional Representation '{name}': {ex.Message}";
            return false;
        }
    }

    private static bool CreateDesignViewRepresentation(Document doc, string name, out string? message)
    {
        message = null;

        // Design views can be created in parts and assemblies. The duplicate check and the error
        // wording follow the positional helper.
        RepresentationsManager? repsMgr = null;
        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
        {
            repsMgr = ((PartDocument)doc).ComponentDefinition?.RepresentationsManager;
        }
        else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
        {
            repsMgr = ((AssemblyDocument)doc).ComponentDefinition?.RepresentationsManager;
        }
        else
        {
            message = "Design View Representations are only available in parts and assemblies.";
            return false;
        }

        if (repsMgr is null)
        {
            message = "Could not access Representations Manager.";
            return false;
        }

        try
        {
            var dscReps = repsMgr.DesignViewRepresentations;
            if (dscReps is null)
            {
                message = "Could not access Design View Representations.";
                return false;
            }

            // check if already exists
            try
            {
                if (dscReps[name] is not null)
                {
                    message = $"Design View Representation '{name}' already exists.";
                    return false;
                }
            }
            catch
            {
                // Could raise error when not found, ignore.
            }

            var result = dscReps.Add(name, false);
            if (result is not null)
            {
                message = $"Created Design View Representation '{name}'";
                return true;
            }
            message = $"Failed to create Design View Representation '{name}'.";
            return false;
        }
        catch (Exception ex)
        {
            message = $"Failed to create Design View Representation '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Creates an iPart member by copying the current default row under the new name, so the new
    /// row starts with the default member's values. Example: with 'M3' as default, creating 'M5'
    /// yields a row named M5 holding M3's values. Names are checked for duplicates without case, so
    /// 'm3' is refused.
    /// </summary>
    private static bool CreateiPartMember(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kPartDocumentObject)
        {
            message = "iPart members are only available in part documents.";
            return false;
        }

        var compDef = ((PartDocument)doc).ComponentDefinition;
        if (compDef is null)
        {
            message = "Could not access component definition.";
            return false;
        }

        if (!compDef.IsiPartFactory)
        {
            message = "Document is not an iPart factory. Use iPartMember representation type only with iPart factory documents.";
            return false;
        }

        try
        {
            var iPartFactory = compDef.iPartFactory;
            if (iPartFactory is null)
            {
                message = "Could not access iPart factory.";
                return false;
            }

            foreach (iPartTableRow row in iPartFactory.TableRows)
            {
                if (string.Equals(row.MemberName, name, StringComparison.OrdinalIgnoreCase))
                {
                    message = $"iPart member '{name}' already exists.";
                    return false;
                }
            }

            // Copy the default row to create a new member.
            var newRow = iPartFactory.DefaultRow.Copy(name);
            if (newRow is not null)
            {
                message = $"Created iPart member '{name}'";
                return true;
            }
            message = $"Failed to create iPart member '{name}'.";
            return false;
        }
        catch (Exception ex)
        {
            message = $"Failed to create iPart member '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Same as the iPart version for iAssembly factories: a case-insensitive duplicate check, then
    /// a copy of the default row named as requested.
    /// </summary>
    private static bool CreateiAssemblyMember(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
        {
            message = "iAssembly members are only available in assembly documents.";
            return false;
        }

        var compDef = ((AssemblyDocument)doc).ComponentDefinition;
        if (compDef is null)
        {
            message = "Could not access component definition.";
            return false;
        }

        if (!compDef.IsiAssemblyFactory)
        {
            message = "Document is not an iAssembly factory. Use iAssemblyMember representation type only with iAssembly factory documents.";
            return false;
        }

        try
        {
            var iAssemblyFactory = compDef.iAssemblyFactory;
            if (iAssemblyFactory is null)
            {
                message = "Could not access iAssembly factory.";
                return false;
            }

            foreach (iAssemblyTableRow row in iAssemblyFactory.TableRows)
            {
                if (string.Equals(row.MemberName, name, StringComparison.OrdinalIgnoreCase))
                {
                    message = $"iAssembly member '{name}' already exists.";
                    return false;
                }
            }

            // Copy the default row to create a new member.
            var newRow = iAssemblyFactory.DefaultRow.Copy(name);
            if (newRow is not null)
            {
                message = $"Created iAssembly member '{name}'";
                return true;
            }
            message = $"Failed to create iAssembly member '{name}'.";
            return false;
        }
        catch (Exception ex)
        {
            message = $"Failed to create iAssembly member '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Refuses a name that already matches an existing sheet's full name, ignoring case. It then
    /// adds a sheet and assigns the requested name. The duplicate check compares against full names
    /// such as "Sheet:2".
    /// </summary>
    private static bool CreateDrawingSheet(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kDrawingDocumentObject)
        {
            message = "Drawing sheets are only available in drawing documents.";
            return false;
        }

        var drawingDoc = (DrawingDocument)doc;
        if (drawingDoc is null)
        {
            message = "Could not access drawing document.";
            return false;
        }

        try
        {
            var sheets = drawingDoc.Sheets;
            if (sheets is null)
            {
                message = "Could not access drawing sheets.";
                return false;
            }

            // Check if sheet with that name already exists
            foreach (Sheet existingSheet in sheets)
            {
                if (string.Equals(existingSheet.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    message = $"Drawing sheet '{name}' already exists.";
                    return false;
                }
            }

            // Adds a sheet of the default size in landscape orientation. Type.Missing fills the
            // trailing optional COM arguments.
            var newSheet = sheets.Add(DrawingSheetSizeEnum.kDefaultDrawingSheetSize, PageOrientationTypeEnum.kLandscapePageOrientation, "", Type.Missing, Type.Missing);
            if (newSheet is null)
            {
                message = "Failed to create new drawing sheet.";
                return false;
            }
            // If assigning the name throws, the sheet added on the line above has already been
            // created. The catch then reports the create as failed.
            newSheet.Name = name;
            message = $"Created drawing sheet '{name}'";
            return true;
        }
        catch (Exception ex)
        {
            message = $"Failed to create drawing sheet '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// The checks run in order: the name must exist, the state must not be the active one (compared
    /// ordinally, case-sensitive), and it must not be the primary state. Only then is it deleted. A
    /// check whose own read throws is skipped, so Delete itself decides in that case.
    /// </summary>
    private static bool DeleteModelState(Document doc, string name, out string? message)
    {
        message = null;

        try
        {
            // Get component ModelStates
            if (!TryGetComponentModelStates(doc, out var modelStates, out var errorMessage))
            {
                message = errorMessage;
                return false;
            }

            ModelState? modelState = null;
            try
            {
                modelState = modelStates![name];
            }
            catch
            {
                message = $"Model State '{name}' not found.";
                return false;
            }

            if (modelState is null)
            {
                message = $"Model State '{name}' not found.";
                return false;
            }

            // Check if this is the active model state
            try
            {
                // The active check comes before the primary check. Deleting the active primary
                // state therefore reports the active-state message.
                var activeModelState = modelStates!.ActiveModelState;
                if (activeModelState is not null && activeModelState.Name == name)
                {
                    message = $"Cannot delete the active Model State '{name}'. Activate a different Model State first.";
                    return false;
                }
            }
            catch { /* ignored */ }

            // Check if this is the primary model state
            try
            {
                if (modelState.ModelStateType == ModelStateTypeEnum.kPrimaryModelStateType)
                {
                    message = $"Cannot delete the primary Model State '{name}'.";
                    return false;
                }
            }
            catch { /* ignored */ }

            modelState.Delete();
            message = $"Deleted Model State '{name}'";
            return true;
        }
        catch (Exception ex)
        {
            message = $"Failed to delete Model State '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Deletes an iPart member row found by case-insensitive name, refusing the factory's current
    /// DefaultRow. The caller must activate another member first.
    /// </summary>
    private static bool DeleteiPartMember(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kPartDocumentObject)
        {
            message = "iPart members are only available in part documents.";
            return false;
        }

        var compDef = ((PartDocument)doc).ComponentDefinition;
        if (compDef is null)
        {
            message = "Could not access component definition.";
            return false;
        }

        if (!compDef.IsiPartFactory)
        {
            message = "Document is not an iPart factory. Use iPartMember representation type only with iPart factory documents.";
            return false;
        }

        try
        {
            var iPartFactory = compDef.iPartFactory;
            if (iPartFactory is null)
            {
                message = "Could not access iPart factory.";
                return false;
            }

            iPartTableRow? memberRow = null;
            foreach (iPartTableRow row in iPartFactory.TableRows)
            {
                if (string.Equals(row.MemberName, name, StringComparison.OrdinalIgnoreCase))
                {
                    memberRow = row;
                    break;
                }
            }

            if (memberRow is null)
            {
                message = $"iPart member '{name}' not found.";
                return false;
            }

            // Don't delete the default row
            if (memberRow == iPartFactory.DefaultRow)
            {
                message = $"Cannot delete the active iPart member '{name}'. Activate a different member first.";
                return false;
            }

            memberRow.Delete();
            message = $"Deleted iPart member '{name}'";
            return true;
        }
        catch (Exception ex)
        {
            message = $"Failed to delete iPart member '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Same as the iPart delete for iAssembly factories: the name must exist ignoring case, the
    /// default row is refused, and then the row is deleted.
    /// </summary>
    private static bool DeleteiAssemblyMember(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
        {
            message = "iAssembly members are only available in assembly documents.";
            return false;
        }

        var compDef = ((AssemblyDocument)doc).ComponentDefinition;
        if (compDef is null)
        {
            message = "Could not access component definition.";
            return false;
        }

        if (!compDef.IsiAssemblyFactory)
        {
            message = "Document is not an iAssembly factory. Use iAssemblyMember representation type only with iAssembly factory documents.";
            return false;
        }

        try
        {
            var iAssemblyFactory = compDef.iAssemblyFactory;
            if (iAssemblyFactory is null)
            {
                message = "Could not access iAssembly factory.";
                return false;
            }

            iAssemblyTableRow? memberRow = null;
            foreach (iAssemblyTableRow row in iAssemblyFactory.TableRows)
            {
                if (string.Equals(row.MemberName, name, StringComparison.OrdinalIgnoreCase))
                {
                    memberRow = row;
                    break;
                }
            }

            if (memberRow is null)
            {
                message = $"iAssembly member '{name}' not found.";
                return false;
            }

            // Don't delete the default row
            if (memberRow == iAssemblyFactory.DefaultRow)
            {
                message = $"Cannot delete the active iAssembly member '{name}'. Activate a different member first.";
                return false;
            }

            memberRow.Delete();
            message = $"Deleted iAssembly member '{name}'";
            return true;
        }
        catch (Exception ex)
        {
            message = $"Failed to delete iAssembly member '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Deletes a positional representation in an assembly. It refuses the active one by an ordinal
    /// name compare and reports unknown names as not found whether the indexer throws or returns
    /// null.
    /// </summary>
    private static bool DeletePositionalRepresentation(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
        {
            message = "Positional Representations are only available in assemblies.";
            return false;
        }

        var asmDoc = (AssemblyDocument)doc;
        try
        {
            var repsMgr = asmDoc.ComponentDefinition?.RepresentationsManager;
            if (repsMgr is null)
            {
                message = "Could not access Representations Manager.";
                return false;
            }

            var posReps = repsMgr.PositionalRepresentations;
            if (posReps is null)
            {
                message = "Could not access Positional Representations.";
                return false;
            }

            PositionalRepresentation? posRep = null;
            try
            {
                posRep = posReps[name];
            }
            catch
            {
                message = $"Positional Representation '{name}' not found.";
                return false;
            }

            if (posRep is null)
            {
                message = $"Positional Representation '{name}' not found.";
                return false;
            }

            // Check if this is the active positional representation
            try
            {
                var activePosRep = repsMgr.ActivePositionalRepresentation;
                if (activePosRep is not null && activePosRep.Name == name)
                {
                    message = $"Cannot delete the active Positional Representation '{name}'. Activate a different representation first.";
                    return false;
                }
            }
            catch { /* ignored */ }

            posRep.Delete();
            message = $"Deleted Positional Representation '{name}'";
            return true;
        }
        catch (Exception ex)
        {
            message = $"Failed to delete Positional Representation '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Deletes a design view in a part or assembly with the same checks as the positional version.
    /// A null manager is reported inside the try rather than before it.
    /// </summary>
    private static bool DeleteDesignViewRepresentation(Document doc, string name, out string? message)
    {
        message = null;

        RepresentationsManager? repsMgr = null;
        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
        {
            repsMgr = ((PartDocument)doc).ComponentDefinition?.RepresentationsManager;
        }
        else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
        {
            repsMgr = ((AssemblyDocument)doc).ComponentDefinition?.RepresentationsManager;
        }
        else
        {
            message = "Design View Representations are only available in part or assembly documents.";
            return false;
        }

        try
        {
            if (repsMgr is null)
            {
                message = "Could not access Representations Manager.";
                return false;
            }

            var dscReps = repsMgr.DesignViewRepresentations;
            if (dscReps is null)
            {
                message = "Could not access Design View Representations.";
                return false;
            }

            DesignViewRepresentation? dscRep = null;
            try
            {
                dscRep = dscReps[name];
            }
            catch
            {
                message = $"Design View Representation '{name}' not found.";
                return false;
            }

            if (dscRep is null)
            {
                message = $"Design View Representation '{name}' not found.";
                return false;
            }

            // Check if this is the active design view representation
            try
            {
                var activeDsc = repsMgr.ActiveDesignViewRepresentation;
                if (activeDsc is not null && activeDsc.Name == name)
                {
                    message = $"Cannot delete the active Design View Representation '{name}'. Activate a different representation first.";
                    return false;
                }
            }
            catch { /* ignored */ }

            dscRep.Delete();
            message = $"Deleted Design View Representation '{name}'";
            return true;
        }
        catch (Exception ex)
        {
            message = $"Failed to delete Design View Representation '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Deletes a sheet found by full name ignoring case, but only when the drawing has more than
    /// one sheet.
    /// </summary>
    private static bool DeleteDrawingSheet(Document doc, string name, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kDrawingDocumentObject)
        {
            message = "Drawing sheets are only available in drawing documents.";
            return false;
        }

        var drawingDoc = (DrawingDocument)doc;
        if (drawingDoc is null)
        {
            message = "Could not access drawing document.";
            return false;
        }

        try
        {
            var sheets = drawingDoc.Sheets;
            if (sheets is null)
            {
                message = "Could not access drawing sheets.";
                return false;
            }

            Sheet? sheet = null;
            foreach (Sheet s in sheets)
            {
                if (string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    sheet = s;
                    break;
                }
            }

            if (sheet is null)
            {
                message = $"Drawing sheet '{name}' not found.";
                return false;
            }

            // Ensure we are not deleting the last sheet
            if (sheets.Count <= 1)
            {
                message = "Cannot delete the last remaining sheet in a drawing document.";
                return false;
            }

            sheet.Delete(false);
            message = $"Deleted drawing sheet '{name}'";
            return true;
        }
        catch (Exception ex)
        {
            message = $"Failed to delete drawing sheet '{name}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Renames a model state after checking that the current name exists and that the new name is
    /// free. Example: renaming 'Compact' to 'CompactV2' fails if 'CompactV2' is already a state. A
    /// lookup that throws for a free name is ignored and the rename goes ahead.
    /// </summary>
    private static bool RenameModelState(Document doc, string currentName, string newName, out string? message)
    {
        message = null;

        if (!TryGetComponentModelStates(doc, out var modelStates, out var errorMessage))
        {
            message = errorMessage;
            return false;
        }

        try
        {
            ModelState? modelState = null;
            try
            {
                modelState = modelStates![currentName];
            }
            catch
            {
                message = $"Model State '{currentName}' not found.";
                return false;
            }

            if (modelState is null)
            {
                message = $"Model State '{currentName}' not found.";
                return false;
            }

            // Check if new name already exists
            try
            {
                if (modelStates![newName] is not null)
                {
                    message = $"Model State '{newName}' already exists.";
                    return false;
                }
            }
            catch { /* ignored */ }

            // The Name setter may itself refuse the new name, for example for the primary state.
            // That exception lands in the catch as "Failed to rename".
            modelState.Name = newName;
            message = $"Renamed Model State from '{currentName}' to '{newName}'";
            return true;
        }
        catch (Exception ex)
        {
            message = $"Failed to rename Model State '{currentName}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// An empty or whitespace name sets GenerateOnSaveStatus on the whole ModelStates collection.
    /// Any other name sets it on that one state. true maps to the always-generate status and false
    /// to the selective status.
    /// </summary>
    private static bool UpdateModelStateGenerateOnSave(Document doc, string representationName, bool generateOnSave, out string? message)
    {
        message = null;

        if (!TryGetComponentModelStates(doc, out var modelStates, out var errorMessage))
        {
            message = errorMessage;
            return false;
        }

        try
        {
            var count = 0;
            var updated = new List<string>();

            if (string.IsNullOrWhiteSpace(representationName))
            {
                // Apply to all ModelStates.
                try
                {
                    // For the all-states form, the status is set once on the collection, and the
                    // loop below only counts and names the states for the message. Example: states
                    // Primary and Small with true give "Updated 2 Model State(s) (Primary, Small)
                    // to always generate on save".
                    modelStates!.GenerateOnSaveStatus = generateOnSave ?
                        ModelStateMemberGenerationStatusEnum.kAlwaysGenerateOnSaveModelStateMemberGenerationStatus :
                        ModelStateMemberGenerationStatusEnum.kSelectivelyGenerateModelStateMemberGenerationStatus;

                    foreach (ModelState ms in modelStates!)
                    {
                        count++;
                        updated.Add(ms.Name);
                    }
                }
                catch (Exception ex)
                {
                    _logger.LogWarning(ex, "Failed to update GenerateOnSave for all Model States");
                }

                if (count > 0)
                {
                    var genStatus = generateOnSave ? "always" : "selectively";
                    message = $"Updated {count} Model State(s) ({string.Join(", ", updated)}) to {genStatus} generate on save";
                }
                else
                {
                    message = "No Model States found to update.";
                }

                // The all-states form reports success whatever count it reached. A lookup failure
                // can only occur in the named form below.
                return true;
            }
            else
            {
                // Apply to specific ModelState by name.
                ModelState? modelState = null;
                try
                {
                    modelState = modelStates![representationName];
                }
                catch
                {
                    message = $"Model State '{representationName}' not found.";
                    return false;
                }

                if (modelState is null)
                {
                    message = $"Model State '{representationName}' not found.";
                    return false;
                }

                var genStatus = generateOnSave ? "always" : "selectively";
                // Only the named state's own status changes. The collection-level status is left
                // as it was.
                modelState.GenerateOnSaveStatus = generateOnSave ?
                    ModelStateMemberGenerationStatusEnum.kAlwaysGenerateOnSaveModelStateMemberGenerationStatus :
                    ModelStateMemberGenerationStatusEnum.kSelectivelyGenerateModelStateMemberGenerationStatus;
                
                message = $"Updated Model State '{representationName}' to {genStatus} generate on save";
                return true;
            }
        }
        catch (Exception ex)
        {
            message = $"Failed to update generation status: {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Renames a positional representation in an assembly with the same steps as RenameModelState:
    /// the current name must exist and the new name must be free. Weldment assemblies are not
    /// checked here.
    /// </summary>
    private static bool RenamePositionalRepresentation(Document doc, string currentName, string newName, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
        {
            message = "Positional Representations are only available in assemblies.";
            return false;
        }

        var asmDoc = (AssemblyDocument)doc;
        try
        {
            var repsMgr = asmDoc.ComponentDefinition?.RepresentationsManager;
            if (repsMgr is null)
            {
                message = "Could not access Representations Manager.";
                return false;
            }

            var posReps = repsMgr.PositionalRepresentations;
            if (posReps is null)
            {
                message = "Could not access Positional Representations.";
                return false;
            }

            PositionalRepresentation? posRep = null;
            try
            {
                posRep = posReps[currentName];
            }
            catch
            {
                message = $"Positional Representation '{currentName}' not found.";
                return false;
            }

            if (posRep is null)
            {
                message = $"Positional Representation '{currentName}' not found.";
                return false;
            }

            // Check if new name already exists
            try
            {
                if (posReps[newName] is not null)
                {
                    message = $"Positional Representation '{newName}' already exists.";
                    return false;
                }
            }
            catch { /* ignored */ }

            posRep.Name = newName;
            message = $"Renamed Positional Representation from '{currentName}' to '{newName}'";
            return true;
        }
        catch (Exception ex)
        {
            message = $"Failed to rename Positional Representation '{currentName}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Renames a design view in a part or assembly with the same existence and free-name checks.
    /// The manager is picked by document type as in the other design view helpers.
    /// </summary>
    private static bool RenameDesignViewRepresentation(Document doc, string currentName, string newName, out string? message)
    {
        message = null;

        RepresentationsManager? repsMgr = null;
        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
        {
            repsMgr = ((PartDocument)doc).ComponentDefinition?.RepresentationsManager;
        }
        else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
        {
            repsMgr = ((AssemblyDocument)doc).ComponentDefinition?.RepresentationsManager;
        }
        else
        {
            message = "Design View Representations are only available in part or assembly documents.";
            return false;
        }

        try
        {
            if (repsMgr is null)
            {
                message = "Could not access Representations Manager.";
                return false;
            }

            var dscReps = repsMgr.DesignViewRepresentations;
            if (dscReps is null)
            {
                message = "Could not access Design View Representations.";
                return false;
            }

            DesignViewRepresentation? dscRep = null;
            try
            {
                dscRep = dscReps[currentName];
            }
            catch
            {
                message = $"Design View Representation '{currentName}' not found.";
                return false;
            }

            if (dscRep is null)
            {
                message = $"Design View Representation '{currentName}' not found.";
                return false;
            }

            // Check if new name already exists
            try
            {
                if (dscReps[newName] is not null)
                {
                    message = $"Design View Representation '{newName}' already exists.";
                    return false;
                }
            }
            catch { /* ignored */ }

            dscRep.Name = newName;
            message = $"Renamed Design View Representation from '{currentName}' to '{newName}'";
            return true;
        }
        catch (Exception ex)
        {
            message = $"Failed to rename Design View Representation '{currentName}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Works from the full current name such as "Sheet:1". It splits off the instance suffix,
    /// strips that same suffix from the new name, checks for restricted characters, and assigns the
    /// base name, leaving the instance index to Inventor.
    /// </summary>
    private static bool RenameDrawingSheet(Document doc, string currentName, string newName, out string? message)
    {
        message = null;

        if (doc.DocumentType != DocumentTypeEnum.kDrawingDocumentObject)
        {
            message = "Drawing sheets are only available in drawing documents.";
            return false;
        }

        var drawingDoc = (DrawingDocument)doc;
        if (drawingDoc is null)
        {
            message = "Could not access drawing document.";
            return false;
        }

        try
        {
            var sheets = drawingDoc.Sheets;
            if (sheets is null)
            {
                message = "Could not access drawing sheets.";
                return false;
            }

            // Parse current name to extract the instance index (e.g., "Sheet:1" -> "Sheet", 1).
            // Inventor's Sheet.Name getter returns "Sheet:1" while the setter expects just "Sheet".
            int lastColon = currentName.LastIndexOf(':');
            // The last colon must be neither the first nor the last character. "Sheet:1" passes,
            // while ":1", "Sheet:" and "Sheet" are rejected with the instance-index message.
            if (lastColon <= 0 || lastColon >= currentName.Length - 1)
            {
                message = $"currentName must include the instance index (e.g., 'Sheet:1'). Provided: '{currentName}'";
                return false;
            }

            // The suffix keeps its colon, for example ":1", and its digits must parse to a number
            // of at least 1, so "Sheet:0" and "Sheet:x" are rejected.
            var suffix = currentName.Substring(lastColon);
            if (!int.TryParse(suffix.Substring(1), out int instanceIndex) || instanceIndex <= 0)
            {
                message = $"currentName instance index must be a positive number (e.g., 'Sheet:1'). Provided: '{currentName}'";
                return false;
            }

            // Strip the instance suffix from newName if provided - Inventor will preserve it automatically.
            string finalNewName = newName;
            // Only the same suffix is stripped. "TitleSheet:1" with suffix ":1" becomes
            // "TitleSheet", while "TitleSheet:2" is left whole and then rejected by the character
            // check because ':' is restricted.
            if (newName.EndsWith(suffix))
            {
                finalNewName = newName.Substring(0, newName.LastIndexOf(suffix));
            }

            // Validate finalNewName doesn't contain restricted characters.
            if (Regex.IsMatch(finalNewName, "[<>\"\\\\:;?*|,=`]"))
            {
                message = "finalNewName cannot include any restricted characters: <>\"\\:;?*|,=`";
                return false;
            }

            Sheet? sheet = null;
            foreach (Sheet s in sheets)
            {
                // The match uses the full current name without case, so "sheet:1" finds "Sheet:1".
                // The validation above runs before the lookup, so a malformed name never reaches
                // it.
                if (string.Equals(s.Name, currentName, StringComparison.OrdinalIgnoreCase))
                {
                    sheet = s;
                    break;
                }
            }

            if (sheet is null)
            {
                message = $"Drawing sheet '{currentName}' not found.";
                return false;
            }

            sheet.Name = finalNewName;
            message = $"Renamed drawing sheet from '{currentName}' to '{finalNewName}'";
            return true;
        }
        catch (Exception ex)
        {
            message = $"Failed to rename drawing sheet '{currentName}': {ex.Message}";
            return false;
        }
    }

    /// <summary>
    /// Checks run in order: the parent exists, the target is not a substitute, the parent is not a
    /// substitute, and the target is not its own parent (names compared without case). Last, the
    /// parent must not have ModelStateDelegationAssociative set, which the messages treat as the
    /// parent already referencing another state's BOM. Only then is DelegateModelState assigned.
    /// </summary>
    private static bool SetModelStateBomDelegation(ModelStates modelStates, ModelState targetModelState, string parentName, out string? message)
    {
        message = null;

        ModelState? parentModelState = null;
        try
        {
            // A parent name the indexer can't resolve, whether it throws or returns null, gives
            // the not-found message.
            parentModelState = modelStates[parentName];
        }
        catch
        {
            parentModelState = null;
        }

        if (parentModelState is null)
        {
            message = $"Parent model state '{parentName}' was not found.";
            return false;
        }

        try
        {
            if (targetModelState.ModelStateType == ModelStateTypeEnum.kSubstituteModelStateType)
            {
                message = "BOM references are not supported for substitute model states.";
                return false;
            }

            if (parentModelState.ModelStateType == ModelStateTypeEnum.kSubstituteModelStateType)
            {
                message = $"Cannot set BOM reference to substitute model state '{parentName}'.";
                return false;
            }

            if (string.Equals(targetModelState.Name, parentName, StringComparison.OrdinalIgnoreCase))
            {
                message = "A model state cannot reference its own BOM.";
                return false;
            }

            var parentAssociative = false;
            try
            {
                // If this flag can't be read, it counts as false and the assignment below is
                // attempted.
                parentAssociative = parentModelState.ModelStateDelegationAssociative;
            }
            catch { /* ignored */ }

            if (parentAssociative)
            {
                message = $"Cannot set BOM reference to '{parentName}' because it already references another model state's BOM.";
                return false;
            }

            targetModelState.DelegateModelState = parentModelState;
            message = $"Set Model State '{targetModelState.Name}' with BOM reference to '{parentName}'.";
            return true;
        }
        catch (Exception ex)
        {
            // Any exception from the type checks or the assignment returns its raw message, which
            // CreateModelState and HandleEditOperation embed in their own results.
            message = ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Clears the BOM reference of one model state by setting ModelStateDelegationAssociative to
    /// false. Unknown names and substitute states are refused first, and the substitute check has
    /// its own catch so a failed type read is reported separately from a failed break.
    /// </summary>
    private static EditRepresentationItemResult BreakModelStateBomDelegation(Document doc, string modelStateName)
    {
        if (!TryGetComponentModelStates(doc, out var modelStates, out var errorMessage))
        {
            return new EditRepresentationItemResult(modelStateName, false, errorMessage!);
        }

        ModelState? targetModelState = null;
        try
        {
            targetModelState = modelStates![modelStateName];
        }
        catch
        {
            targetModelState = null;
        }

        if (targetModelState is null)
        {
            return new EditRepresentationItemResult(modelStateName, false,
                $"Model State '{modelStateName}' was not found.");
        }

        try
        {
            if (targetModelState.ModelStateType == ModelStateTypeEnum.kSubstituteModelStateType)
            {
                return new EditRepresentationItemResult(modelStateName, false,
                    "BOM references are not supported for substitute model states.");
            }
        }
        catch (Exception ex)
        {
            return new EditRepresentationItemResult(modelStateName, false,
                $"Failed to evaluate model state type: {ex.Message}");
        }

        try
        {
            targetModelState.ModelStateDelegationAssociative = false;

            var message = $"Broke BOM reference for Model State '{modelStateName}'.";

            _logger.LogInformation(
                "Edit BOM reference break for {ModelStateName} in {DocumentPath}",
                modelStateName,
                doc.FullFileName);

            return new EditRepresentationItemResult(modelStateName, true, message);
        }
        catch (Exception ex)
        {
            return new EditRepresentationItemResult(modelStateName, false,
                $"Failed to break BOM reference: {ex.Message}");
        }
    }

    /// <summary>
    /// Returns the ModelStates collection of a part or assembly definition. It returns false with
    /// an error text for any other document type or when the definition or its ModelStates is null.
    /// Every model-state helper in this class gets its collection through here and passes the error
    /// text through unchanged.
    /// </summary>
    private static bool TryGetComponentModelStates(Document doc, out ModelStates? modelStates, out string? errorMessage)
    {
        modelStates = null;
        errorMessage = null;
        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
        {
            var partDoc = (PartDocument)doc;
            modelStates = partDoc.ComponentDefinition?.ModelStates;
        }
        else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
        {
            var asmDoc = (AssemblyDocument)doc;
            modelStates = asmDoc.ComponentDefinition?.ModelStates;
        }
        else
        {
            errorMessage = "Member edit scope is only available in part and assembly documents.";
            return false;
        }

        if (modelStates is null)
        {
            errorMessage = "Could not access Model States. Member edit scope requires a factory document with Model States (e.g. model state factory, iPart, or iAssembly).";
            return false;
        }
        return true;
    }

    /// <summary>
    /// Tries to get a string from a value that may be a string or a JsonElement containing a string.
    /// </summary>
    /// <param name="value">The value to extract a string from. Can be a string or JsonElement.</param>
    /// <param name="s">The extracted string if successful, null otherwise.</param>
    /// <returns>True if a non-empty string was successfully extracted, false otherwise.</returns>
    private static bool TryGetStringFromObj(object? value, out string? s)
    {
        // The rules traced out: " Primary " gives "Primary"; "   " gives false; a JsonElement
        // string is trimmed the same way; a JsonElement number or array gives false; a
        // List<string> gives false. A boxed 5 falls through to ToString and gives "5".
        s = null;

        if (value is null)
            return false;

        // Direct string handling.
        if (value is string str)
        {
            s = str.Trim();
            return !string.IsNullOrEmpty(s);
        }

        // Handle serialized values (JsonElement) that contain a JSON string.
        if (value is JsonElement je)
        {
            if (je.ValueKind == JsonValueKind.String)
            {
                s = je.GetString()?.Trim();
                return !string.IsNullOrEmpty(s);
            }

            // If the JSON element is not a string, do not treat it as a string.
            return false;
        }

        // Reject common collection types so a single-string API doesn't accidentally accept a list.
        if (value is IEnumerable && value is not string)
        {
            return false;
        }

        // Fallback: try a light-weight conversion using ToString().
        s = value.ToString()?.Trim();
        return !string.IsNullOrEmpty(s);
    }

    /// <summary>
    /// Tries to get a list of member names from a value that may be a JsonElement (array), IEnumerable&lt;string&gt;, or IEnumerable.
    /// </summary>
    /// <param name="value">The value to extract member names from. Can be a JsonElement (array), IEnumerable&lt;string&gt;, or IEnumerable.</param>
    /// <param name="names">The extracted list of member names. Empty list if value is null or extraction fails.</param>
    /// <returns>True if extraction was attempted (regardless of whether names were found), false if value type is unsupported.</returns>
    private static bool TryGetEditScopeAsMemberNameList(object? value, out List<string> names)
    {
        // A plain string returns false, so "active" or "all" never turns into a one-name list. A
        // JSON array keeps non-string elements through their raw text, so [5, "A"] gives ["5",
        // "A"]. Blank entries are dropped and the rest are trimmed. An empty array returns true
        // with an empty list, which the caller rejects.
        names = new List<string>();
        if (value is null)
            return false;

        if (value is string)
            return false;

        if (value is JsonElement je)
        {
            if (je.ValueKind != JsonValueKind.Array)
                return false;
            foreach (var el in je.EnumerateArray())
            {
                string? s = null;
                if (el.ValueKind == JsonValueKind.String)
                    s = el.GetString();
                else
                    s = el.ToString();
                if (!string.IsNullOrWhiteSpace(s))
                    names.Add(s.Trim());
            }
            return true;
        }

        if (value is IEnumerable<string> enumerable)
        {
            foreach (var e in enumerable)
            {
                if (!string.IsNullOrWhiteSpace(e))
                    names.Add(e.Trim());
            }
            return true;
        }

        if (value is IEnumerable en && value is not string)
        {
            foreach (var e in en)
            {
                var s = e?.ToString();
                if (!string.IsNullOrWhiteSpace(s))
                    names.Add(s.Trim());
            }
            return true;
        }

        return false;
    }

    /// <summary>
    /// Updates the edit scope (member edit scope) for a Model State. Supports "include" or "exclude" for a specific
    /// member name, or "active"/"all" or a list of member names for overall edit scope behavior.
    /// </summary>
    /// <param name="doc">The document containing the Model States.</param>
    /// <param name="memberName">The member name to which to apply the edit scope. Null or empty for overall edit scope behavior.</param>
    /// <param name="editScopeObj">The edit scope value: "include" or "exclude" for member-specific edit scope, or "active"/"all" or an array of member names for overall edit scope behavior. Can be a string or JsonElement.</param>
    /// <returns>An EditRepresentationItemResult indicating success or failure.</returns>
    private static EditRepresentationItemResult UpdateModelStateEditScope(Document doc, string memberName, object editScopeObj)
    {
        // With a name, only "include" or "exclude" is accepted, and it adds or removes that one
        // state in ModelStatesInEdit. Without a name, "active" or "all" sets MemberEditScope, and
        // anything else must be a list of state names that becomes the new multi-member scope. The
        // two forms are told apart only by whether memberName is blank.
        if (!TryGetComponentModelStates(doc, out var modelStates, out var errorMessage) || modelStates is null)
        {
            return new EditRepresentationItemResult(memberName, false, errorMessage!);
        }

        if (!string.IsNullOrWhiteSpace(memberName))
        {
            // Requirement: member-specific edit scope must be "include" or "exclude".
            if (!TryGetStringFromObj(editScopeObj, out var editScopeType))
            {
                return new EditRepresentationItemResult(memberName, false,
                    "The edit scope must be the string 'include' or 'exclude'.");
            }

            if (!editScopeType!.Equals("include", StringComparison.OrdinalIgnoreCase) &&
                !editScopeType.Equals("exclude", StringComparison.OrdinalIgnoreCase))
            {
                return new EditRepresentationItemResult(memberName, false,
                    "The value must be the string 'include' or 'exclude'.");
            }

            ModelState? targetModelState = null;
            try
            {
                // A name the indexer can't resolve gives the not-found result, and the scope is
                // left unchanged.
                targetModelState = modelStates[memberName];
            }
            catch { /* ignored */ }
            if (targetModelState is null)
            {
                return new EditRepresentationItemResult(memberName, false, $"Member / Model State '{memberName}' not found.");
            }

            if (editScopeType.Equals("include", StringComparison.OrdinalIgnoreCase))
            {
                // The new collection is seeded with the current ModelStatesInEdit contents, so
                // include adds to the existing scope. Assigning the collection back replaces the
                // property in one step.
                ObjectCollection newScopeCol = InventorContext.InventorApplication.TransientObjects.CreateObjectCollection(modelStates.ModelStatesInEdit);
                newScopeCol.Add(targetModelState);
                modelStates.ModelStatesInEdit = newScopeCol;
                return new EditRepresentationItemResult(memberName, true, $"Included member '{memberName}' in edit scope.");
            }

            // exclude
            {
                // Exclude rebuilds the scope from every current item whose name differs from
                // memberName, ignoring case. Excluding a state that was not in scope leaves the
                // scope as it was and still reports success.
                ObjectCollection newScopeCol = InventorContext.InventorApplication.TransientObjects.CreateObjectCollection();
                foreach (object item in modelStates.ModelStatesInEdit)
                {
                    if (!memberName.Equals((item as ModelState)?.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        newScopeCol.Add(item);
                    }
                }
                modelStates.ModelStatesInEdit = newScopeCol;
                return new EditRepresentationItemResult(memberName, true, $"Excluded member '{memberName}' from edit scope.");
            }
        }
        else
        {
            // Overall edit scope behavior: accept "active", "all", or a list of member names.
            MemberEditScopeEnum? editScopeEnum = null;
            // "active" and "all" map straight to the two enum values. Any other string leaves
            // editScopeEnum null and falls through to list parsing, which rejects strings, so
            // "some" ends as "Invalid member list.".
            if (TryGetStringFromObj(editScopeObj, out var editScopeStr))
            {
                if (editScopeStr!.Equals("active", StringComparison.OrdinalIgnoreCase))
                    editScopeEnum = MemberEditScopeEnum.kEditActiveMember;
                else if (editScopeStr.Equals("all", StringComparison.OrdinalIgnoreCase))
                    editScopeEnum = MemberEditScopeEnum.kEditAllMembers;
            }

            if (editScopeEnum is not null)
            {
                // Only MemberEditScope changes here, and ModelStatesInEdit keeps its contents. The
                // message echoes the caller's spelling, for example "Set Model States member edit
                // scope to All.".
                modelStates.MemberEditScope = editScopeEnum.Value;
                return new EditRepresentationItemResult(memberName, true,
                    $"Set Model States member edit scope to {editScopeStr}.");
            }

            // Only valid members accepted.
            if (!TryGetEditScopeAsMemberNameList(editScopeObj, out var memberNameList) || memberNameList.Count == 0)
            {
                return new EditRepresentationItemResult(memberName, false, "Invalid member list.");
            }

            // Filter out invalid members (members not found).
            List<string> invalidMembers = new List<string>();
            ObjectCollection newScopeCol = InventorContext.InventorApplication.TransientObjects.CreateObjectCollection();
            // The active state is always placed first, so it stays in scope even when the list
            // leaves it out.
            newScopeCol.Add(modelStates.ActiveModelState);
            foreach (var name in memberNameList)
            {
                try
                {
                    // Names the indexer can't resolve are collected as invalid. Example: ['A',
                    // 'X'] with no state X sets the scope to {active, A} and reports X as skipped.
                    var ms = modelStates[name];
                    newScopeCol.Add(ms);
                }
                catch
                {
                    invalidMembers.Add(name);
                }
            }

            // When every listed name is invalid, ModelStatesInEdit is not touched and the item
            // fails with the full list of bad names.
            if (invalidMembers.Count == memberNameList.Count)
            {
                // All reps were invalid.
                return new EditRepresentationItemResult(memberName, false,
                    $"None of the provided member names were found: {string.Join(", ", invalidMembers)}.");
            }
            else
            {
                modelStates.ModelStatesInEdit = newScopeCol;
                // The skipped-names text is empty when every name resolved, so the message then
                // ends after "multiple members scope.".
                var memberInEditList = (invalidMembers.Count > 0) ? $" Skipped following invalid model states: {string.Join(", ", invalidMembers)}." : string.Empty;
                return new EditRepresentationItemResult(memberName, true,
                    $"Set Model States member edit scope as multiple members scope. {memberInEditList}");
            }
        }
    }

    /// <summary>
    /// Sets the factory-wide MemberEditScope of an iPart or iAssembly factory to "active" or "all",
    /// ignoring case. representationName only labels the result, so a call with ['M2'] and
    /// "include" fails here with the active-or-all message instead of touching M2.
    /// </summary>
    private static EditRepresentationItemResult UpdateiComponentEditScope(
        Document doc, RepresentationType representationType, string representationName, object editScopeObj)
    {
        MemberEditScopeEnum? scope = null;
        if (TryGetStringFromObj(editScopeObj, out var editScopeStr))
        {
            if (editScopeStr!.Equals("active", StringComparison.OrdinalIgnoreCase))
                scope = MemberEditScopeEnum.kEditActiveMember;
            else if (editScopeStr.Equals("all", StringComparison.OrdinalIgnoreCase))
                scope = MemberEditScopeEnum.kEditAllMembers;
        }

        if (scope is null)
        {
            return new EditRepresentationItemResult(representationName, false,
                    "Edit scope must be 'active' or 'all'.");
        }

        try
        {
            switch (representationType)
            {
                case RepresentationType.iPartMember:
                    {
                        // The document type must match the representation type, so an iPartMember
                        // request on an assembly is refused before the component definition is
                        // read.
                        if (doc.DocumentType != DocumentTypeEnum.kPartDocumentObject)
                        {
                            return new EditRepresentationItemResult(representationName, false,
                                "iPart factory member edit scope requires a part document.");
                        }

                        var partDoc = (PartDocument)doc;
                        var compDef = partDoc.ComponentDefinition;
                        if (compDef is null || !compDef.IsiPartFactory)
                        {
                            return new EditRepresentationItemResult(representationName, false,
                                "Document is not an iPart factory.");
                        }

                        // The scope is set on the factory as a whole, and no row is changed. The
                        // message repeats the caller's text, for example "Set iPart factory member
                        // edit scope to all.".
                        compDef.iPartFactory.MemberEditScope = scope.Value;
                        return new EditRepresentationItemResult(representationName, true,
                            $"Set iPart factory member edit scope to {editScopeStr}.");
                    }
                case RepresentationType.iAssemblyMember:
                    {
                        if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            return new EditRepresentationItemResult(representationName, false,
                                "iAssembly factory member edit scope requires an assembly document.");
                        }

                        AssemblyDocument asmDoc = (AssemblyDocument)doc;
                        AssemblyComponentDefinition? compDef = asmDoc.ComponentDefinition;
                        if (compDef is null || !compDef.IsiAssemblyFactory)
                        {
                            return new EditRepresentationItemResult(representationName, false,
                                "Document is not an iAssembly factory.");
                        }

                        // As for iParts, the scope applies to the whole iAssembly factory. A
                        // failure here falls into the catch below, which names the requested
                        // scope.
                        compDef.iAssemblyFactory.MemberEditScope = scope.Value;
                        return new EditRepresentationItemResult(representationName, true,
                            $"Set iAssembly factory member edit scope to {editScopeStr}.");
                    }
                default:
                    return new EditRepresentationItemResult(representationName, false,
                        $"UpdateEditScope is not supported for representationType {representationType}. Use ModelState, iPartMember, or iAssemblyMember.");
            }
        }
        catch (Exception ex)
        {
            return new EditRepresentationItemResult(representationName, false,
                $"Failed to set member edit scope to {editScopeStr}: {ex.Message}");
        }
    }
}
