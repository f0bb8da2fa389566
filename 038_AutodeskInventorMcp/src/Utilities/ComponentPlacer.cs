/*
 * Adds a component file to an assembly either at the origin, inside a managed transaction, or
 * through Inventor's interactive Place Component command. The interactive path resolves and
 * activates the target assembly and starts an event listener on AssemblyEvents. It then queues the
 * file name as a private event and runs the command synchronously. Each occurrence the listener
 * saw for that file in that assembly is collected and optionally grounded. Both paths return a
 * Result whose Success flag and Message describe the outcome, with PlacedComponentData filled only
 * on success.
 */
using System;
using System.Collections.Generic;
using Inventor;
using Autodesk.Inventor.Mcp.Tools;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.McpFramework.Utilities;
using Microsoft.Extensions.Logging;

namespace Autodesk.Inventor.Mcp.Utilities
{
    /// <summary>
    /// Places a component into an assembly document, honouring a requested position mode.
    ///
    /// Modes:
    ///  - "Origin": added at the identity transform (origin + axes) via Assembly.ComponentDefinition.Occurrences.Add inside a managed Transaction.
    ///  - "Interactive": Inventor's own "Place Component" command runs at the assembly top level; an
    ///    AssemblyEvents.OnNewOccurrence listener captures the occurrence the user places.
    /// </summary>
    internal static partial class ComponentPlacer
    {
        /// <summary>
        /// Looked up by this internal name in ControlDefinitions; if the lookup yields null,
        /// PlaceInteractive reports the command as unavailable.
        /// </summary>
        private const string PlaceComponentCommandInternalName = "AssemblyPlaceComponentCmd";

        /// <summary>
        /// Adds an occurrence of <paramref name="filePath"/> at the assembly origin inside a managed Transaction.
        /// </summary>
        public static Result<PlacedComponentData> PlaceAtOrigin(string filePath, DocumentScope document, bool grounded, string transactionName)
        {
            // Every branch of the lambda returns a status paired with the result, and exceptions
            // are caught inside, so the lambda reports Fail instead of throwing out of the
            // transaction call.
            return InventorContext.InvokeTransaction(invApp =>
            {
                try
                {
                    var doc = DocumentScope.Resolve(document, out string resolveErr, out _);
                    if (doc == null)
                    {
                        return (ETxnStatus.Fail, new Result<PlacedComponentData> { Success = false, Message = resolveErr, Data = null });
                    }
                    // Only assembly documents can take occurrences; a part or drawing is rejected
                    // with its document type in the message.
                    if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
                    {
                        return (ETxnStatus.Fail, new Result<PlacedComponentData>
                        {
                            Success = false,
                            Message = $"An active assembly model space is required to place a component. Document is not an assembly. Document type: {doc.DocumentType}",
                            Data = null
                        });
                    }

                    var assmDoc = (AssemblyDocument)doc;
                    var occurrences = assmDoc.ComponentDefinition.Occurrences;

                    // Origin placement: identity matrix ⇒ the new occurrence's components sit on the assembly origin with default axes.
                    Matrix matrix = invApp.TransientGeometry.CreateMatrix();
                    ComponentOccurrence occurrence = occurrences.Add(filePath, matrix);
                    if (grounded)
                    {
                        occurrence.Grounded = true;
                    }

                    // Grounding is read back from the occurrence rather than taken from the
                    // request, so with grounded false the reported value is whatever Inventor gave
                    // the new occurrence.
                    bool effectiveGrounded = occurrence.Grounded;
                    var placed = new PlacedComponentData
                    {
                        OccurrenceName = occurrence.Name,
                        FilePath = filePath,
                        Grounded = effectiveGrounded,
                        PositionMode = "Origin"
                    };

                    string message = $"Placed '{occurrence.Name}' from '{filePath}' into '{assmDoc.DisplayName}' ({(effectiveGrounded ? "grounded" : "ungrounded")}, {"Origin"}).";
                    LoggerService.Get(nameof(ComponentTools)).LogInformation("place_component: added occurrence {OccurrenceName} from {FilePath} (grounded={Grounded}, positionMode={PositionMode})", occurrence.Name, filePath, effectiveGrounded, "Origin");
                    return (ETxnStatus.Success, new Result<PlacedComponentData> { Success = true, Message = message, Data = placed });
                }
                catch (Exception ex)
                {
                    // The exception text is both logged and returned, so the caller sees why
                    // placement failed.
                    string error = "Exception while placing component: " + ex.Message;
                    LoggerService.Get(nameof(ComponentTools)).LogError(ex, error);
                    return (ETxnStatus.Fail, new Result<PlacedComponentData> { Success = false, Message = error, Data = null });
                }
            }, transactionName);
        }

        /// <summary>
        /// Runs Inventor's interactive "Place Component" command at the assembly top level, waits for the user to place
        /// the file, then reports the captured occurrence. Grounds the occurrence post-placement when requested.
        /// </summary>
        public static Result<PlacedComponentData> PlaceInteractive(string filePath, DocumentScope document, bool grounded)
        {
            // These locals are written inside the Invoke lambda and read after it returns, which
            // carries the outcome out of the Inventor context.
            string error = null;
            string assemblyName = null;
            var placedNames = new List<string>();
            bool effectiveGrounded = false;
            string groundError = null;

            InventorContext.Invoke(invApp =>
            {
                InteractivePlacementListener capture = null;
                try
                {
                    var doc = DocumentScope.Resolve(document, out string resolveErr, out _);
                    if (doc == null)
                    {
                        // An empty resolver message is replaced with a generic one, so the error
                        // is never null or empty and the check after Invoke treats it as a
                        // failure.
                        error = string.IsNullOrEmpty(resolveErr) ? "No document is available for the requested operation." : resolveErr;
                        return;
                    }
                    if (doc.DocumentType != DocumentTypeEnum.kAssemblyDocumentObject)
                    {
                        error = $"An active assembly model space is required to place a component. Document is not an assembly. Document type: {doc.DocumentType}";
                        return;
                    }

                    // Interactive placement targets the top-level assembly context: activate the document first.
                    DocumentUtil.ActivateDocument(doc, out _);
                    var assmDoc = (AssemblyDocument)doc;
                    assemblyName = assmDoc.DisplayName;

                    CommandManager cmdMgr = invApp.CommandManager;
                    // The command is fetched before the listener is created, so a missing command
                    // returns without any listener being started.
                    ControlDefinition placeCommand = cmdMgr.ControlDefinitions[PlaceComponentCommandInternalName];
                    if (placeCommand == null)
                    {
                        error = $"Could not start interactive placement: the '{PlaceComponentCommandInternalName}' command is unavailable.";
                        return;
                    }

                    // The listener is started before the command runs, so occurrences added during
                    // the command are seen by OnNewOccurrence.
                    capture = new InteractivePlacementListener(invApp, assmDoc, filePath);
                    capture.Start();

                    // Clearing first removes any private events still queued, so the command only
                    // picks up the file name posted next.
                    cmdMgr.ClearPrivateEvents();
                    // Posting the file name as a file-name private event gives Place Component the
                    // file to insert.
                    cmdMgr.PostPrivateEvent(PrivateEventTypeEnum.kFileNameEvent, filePath);
                    LoggerService.Get(nameof(ComponentTools)).LogInformation("place_component: launching interactive '{Command}' (synchronous) for {FilePath} in {Assembly}.", PlaceComponentCommandInternalName, filePath, assemblyName);

                    // Execute2 with true runs the command synchronously, so this call returns only
                    // after the user finishes or cancels placement.
                    placeCommand.Execute2(true);

                    // Placement (if any) is complete at this point.
                    capture.Stop();
                    placedNames.AddRange(capture.PlacedOccurrenceNames);

                    // No captured names means the user placed nothing; the method then leaves
                    // error null and reports the cancellation after Invoke.
                    if (placedNames.Count == 0)
                    {
                        return; // cancelled
                    }

                    var occurrences = assmDoc.ComponentDefinition.Occurrences;
                    if (grounded)
                    {
                        // Grounding is a post-placement property change.
                        try
                        {
                            foreach (string name in placedNames)
                            {
                                // Each captured name is looked up with the recursive path search
                                // over the assembly's occurrences; a name that finds nothing is
                                // skipped rather than failing.
                                ComponentOccurrence occurrence = ComponentUtil.FindOccurrenceByPath(occurrences, name);
                                if (occurrence != null)
                                {
                                    occurrence.Grounded = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A grounding failure is kept separate from error, so placement still
                            // reports success and the message gains a note instead.
                            groundError = ex.Message;
                            LoggerService.Get(nameof(ComponentTools)).LogError(ex, "place_component: error grounding interactive placement: {Error}", ex.Message);
                        }
                    }

                    // Grounding is read back from the first captured occurrence, so if grounding
                    // threw, the reported value shows the occurrence's real state, e.g.
                    // ungrounded.
                    ComponentOccurrence result = ComponentUtil.FindOccurrenceByPath(occurrences, placedNames[0]);
                    if (result != null)
                    {
                        effectiveGrounded = result.Grounded;
                    }
                }
                catch (Exception ex)
                {
                    error = "Exception while running interactive component placement: " + ex.Message;
                    LoggerService.Get(nameof(ComponentTools)).LogError(ex, error);
                }
                finally
                {
                    // Runs when an exception follows the listener's creation, so the listener is
                    // stopped on that path too.
                    capture?.Stop();
                }
            });

            // Errors take priority over the cancelled and success outcomes below.
            if (error != null)
            {
                return new Result<PlacedComponentData> { Success = false, Message = error, Data = null };
            }

            // Cancellation is reported with Success false, naming the file and the assembly it was
            // meant for.
            if (placedNames.Count == 0)
            {
                string cancelled = $"Interactive placement of '{filePath}' was cancelled — no component was placed in '{assemblyName}'.";
                LoggerService.Get(nameof(ComponentTools)).LogInformation("place_component: {Message}", cancelled);
                return new Result<PlacedComponentData> { Success = false, Message = cancelled, Data = null };
            }

            var data = new PlacedComponentData
            {
                OccurrenceName = placedNames[0],
                FilePath = filePath,
                Grounded = effectiveGrounded,
                PositionMode = "Interactive"
            };
            string groundedText = effectiveGrounded ? "grounded" : "ungrounded";
            // With one placement the message names it; with several, e.g. two, it lists both names
            // and states that only the first is reported in Data.
            string message = placedNames.Count == 1
                ? $"Placed '{placedNames[0]}' from '{filePath}' into '{assemblyName}' interactively ({groundedText})."
                : $"Placed {placedNames.Count} occurrences of '{filePath}' into '{assemblyName}' interactively ({string.Join(", ", placedNames)}); reporting the first ('{placedNames[0]}', {groundedText}).";
            // The grounding note is appended only when grounding was requested and failed.
            if (grounded && groundError != null)
            {
                message += " (Note: could not apply grounding: " + groundError + ")";
            }
            LoggerService.Get(nameof(ComponentTools)).LogInformation("place_component: interactive placement complete — {Count} occurrence(s) of {FilePath} in {Assembly}", placedNames.Count, filePath, assemblyName);
            return new Result<PlacedComponentData> { Success = true, Message = message, Data = data };
        }

        /// <summary>
        /// Captures occurrences added to a specific assembly that match the requested file.
        /// </summary>
        private sealed partial class InteractivePlacementListener
        {
            private readonly AssemblyDocument _assmDoc;
            private readonly string _filePath;
            private readonly AssemblyEvents _assemblyEvents;
            private readonly List<string> _placedNames = new List<string>();

            /// <summary>
            /// The AssemblyEvents object is taken once from the application; the target assembly
            /// and file path are fixed for the listener's lifetime.
            /// </summary>
            public InteractivePlacementListener(Application app, AssemblyDocument assmDoc, string filePath)
            {
                _assmDoc = assmDoc;
                _filePath = filePath;
                _assemblyEvents = app.AssemblyEvents;
            }

            public IReadOnlyList<string> PlacedOccurrenceNames => _placedNames;

            /// <summary>
            /// Called for every new occurrence in any assembly, so it filters by timing, target
            /// document and definition file before recording a name.
            /// </summary>
            private void OnNewOccurrence(_AssemblyDocument documentObject, ComponentOccurrence occurrence,
                EventTimingEnum beforeOrAfter, NameValueMap context, out HandlingCodeEnum handlingCode)
            {
                // Set before any early return so every exit leaves the event unhandled and
                // Inventor continues its normal processing.
                handlingCode = HandlingCodeEnum.kEventNotHandled;
                // Only the after-timing call is used, so each placement is recorded once and only
                // once the occurrence exists.
                if (beforeOrAfter != EventTimingEnum.kAfter || occurrence == null)
                {
                    return;
                }
                try
                {
                    // Full file names are compared case-insensitively, so paths differing only in
                    // letter case still count as the same document.
                    if (!string.Equals(((Document)documentObject)?.FullFileName, _assmDoc.FullFileName, StringComparison.OrdinalIgnoreCase))
                    {
                        return; // occurrence added to a different document
                    }
                    var definitionDoc = occurrence.Definition?.Document as Document;
                    // Placing some other file in the same assembly while the command runs is
                    // ignored, so only occurrences of the requested file are counted.
                    if (definitionDoc == null || !string.Equals(definitionDoc.FullFileName, _filePath, StringComparison.OrdinalIgnoreCase))
                    {
                        return; // a different component got placed (or the definition document is unavailable)
                    }
                    // Names are appended in event order, which is why the caller treats the first
                    // entry as the reported placement.
                    _placedNames.Add(occurrence.Name);
                }
                catch
                {
                    // Never let event-subscriber faults surface in the Inventor UI.
                }
            }
        }
    }
}
