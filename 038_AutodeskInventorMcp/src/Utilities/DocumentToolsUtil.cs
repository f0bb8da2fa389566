/*
 * Extension and helper methods for reading and exporting Inventor documents. The model-state and
 * iPart/iAssembly member queries handle only part and assembly documents, and never throw:
 * failures are logged and yield null or the names gathered so far. PDF export takes one of two
 * paths. A drawing with a Print_Excluded_Sheets option goes through the drawing print manager, and
 * everything else goes through a translator add-in found by class id. Both paths, and the
 * view-to-image export, report success by checking whether the output file exists afterwards.
 * Browser helpers expand the model tree to each object's node and then select the objects.
 */
using System.Globalization;
using Autodesk.Inventor.McpFramework;
using Autodesk.Inventor.Mcp.Utilities;
using Inventor;
using Microsoft.Extensions.Logging;
using iLogic = Autodesk.iLogic.Interfaces;

namespace Autodesk.Inventor.Mcp.Utilities
{
    /// <summary>
    /// Stateless helpers; each method logs through the "DocumentToolsUtil" logger rather than
    /// letting exceptions escape, except the two browser methods.
    /// </summary>
    public static class DocumentToolsUtil
    {
        /// <summary>
        /// Returns the name of the active model state for part and assembly documents; any other
        /// document type, a null document or a missing active state gives null.
        /// </summary>
        public static string? GetActiveModelStateName(this global::Inventor.Document? doc)
        {
            try
            {
                if (doc is null)
                {
                    return null;
                }

                // The inner catch returns null without logging, so failures while reading the
                // component definition are silent; only failures outside it reach the logged outer
                // catch.
                try
                {
                    if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                    {
                        return (doc as PartDocument)?.ComponentDefinition.ModelStates.ActiveModelState?.Name;
                    }
                    else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                    {
                        return (doc as AssemblyDocument)?.ComponentDefinition.ModelStates.ActiveModelState?.Name;
                    }
                }
                catch
                {
                    return null;
                }

                return null;
            }
            catch (Exception ex)
            {
                LoggerService.Get("DocumentToolsUtil").LogError(ex, "Exception while getting active model state name");
                return null;
            }
        }

        /// <summary>
        /// Collects every model state name of a part or assembly; other document types and a null
        /// document give an empty list, never null.
        /// </summary>
        public static List<string> GetAllModelStateNames(this global::Inventor.Document? doc)
        {
            var modelStateNames = new List<string>();
            try
            {
                if (doc is null)
                {
                    return modelStateNames;
                }

                global::Inventor.ModelStates? modelStates = null;
                if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                {
                    modelStates = (doc as PartDocument)?.ComponentDefinition.ModelStates;
                }
                else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    modelStates = (doc as AssemblyDocument)?.ComponentDefinition.ModelStates;
                }

                // Stays null for drawings and other types, so the loop is skipped and the list
                // comes back empty.
                if (modelStates is not null)
                {
                    foreach (global::Inventor.ModelState modelState in modelStates)
                    {
                        if (modelState is not null)
                        {
                            modelStateNames.Add(modelState.Name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The list is returned even after an exception, so a failure midway through the
                // loop yields the names added before it.
                LoggerService.Get("DocumentToolsUtil").LogError(ex, "Exception while getting all model state names");
            }
            return modelStateNames;
        }

        /// <summary>
        /// Returns a list of member names within an iComponent factory. If the document has no factory or it is not in a readable state a empty list is returned.
        /// </summary>
        /// <param name="doc">Target doc.</param>
        /// <returns>A list of names.</returns>
        public static List<string> GetAlliComponentMembers(this global::Inventor.Document? doc)
        {
            // Filled in table row order; as with the model state names, an exception midway
            // returns the members read so far.
            var phs = new List<string>();
            try
            {
                if (doc is null)
                {
                    return phs;
                }

                // Only factory documents have member tables; a part or assembly that is not a
                // factory adds nothing.
                if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                {
                    var partCompDef = (doc as PartDocument)?.ComponentDefinition;
                    if (partCompDef is not null && partCompDef.IsiPartFactory)
                    {
                        // Part and assembly factories expose different row types, so each branch
                        // iterates its own table.
                        foreach (global::Inventor.iPartTableRow tableRow in partCompDef.iPartFactory.TableRows)
                        {
                            phs.Add(tableRow.MemberName);
                        }
                    }
                }
                else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                {
                    var asmCompDef = (doc as AssemblyDocument)?.ComponentDefinition;
                    if (asmCompDef is not null && asmCompDef.IsiAssemblyFactory)
                    {
                        foreach (global::Inventor.iAssemblyTableRow tableRow in asmCompDef.iAssemblyFactory.TableRows)
                        {
                            phs.Add(tableRow.MemberName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged errors do not change the return type; callers cannot tell a failure from
                // a factory with no rows.
                LoggerService.Get("DocumentToolsUtil").LogError(ex, "Exception while getting all iComponent member names");
            }
            return phs;
        }

        // 2. Drawing exporting

        private static bool PrintToPDF(DrawingDocument drawingDoc, string outputPdfPath, Dictionary<string, string> optionsDict)
        {
            // Applies recognised options to the drawing's print manager one key at a time; keys
            // not listed in the switch are ignored.
            var printManager = (DrawingPrintManager)drawingDoc.PrintManager;
            // Held back until after the loop because whether it is applied depends on the final
            // print range.
            bool printExcludedSheets = false;
            foreach (var kvp in optionsDict)
            {
                switch (kvp.Key)
                {
                    case "All_Color_AS_Black":
                        if (bool.TryParse(kvp.Value, out var allColorsAsBlackValue))
                        {
                            printManager.AllColorsAsBlack = allColorsAsBlackValue;
                        }
                        break;

                    case "Remove_Line_Weights":
                        if (bool.TryParse(kvp.Value, out var removeLineWeightsValue))
                        {
                            printManager.RemoveLineWeights = removeLineWeightsValue;
                        }
                        break;

                    // Values are compared case-insensitively; any value other than All, Current or
                    // Select leaves the print range unchanged.
                    case "Sheet_Range":
                        if (string.Equals(kvp.Value, "All", StringComparison.OrdinalIgnoreCase))
                        {
                            printManager.PrintRange = global::Inventor.PrintRangeEnum.kPrintAllSheets;
                        }
                        else if (string.Equals(kvp.Value, "Current", StringComparison.OrdinalIgnoreCase))
                        {
                            printManager.PrintRange = global::Inventor.PrintRangeEnum.kPrintCurrentSheet;
                        }
                        else if (string.Equals(kvp.Value, "Select", StringComparison.OrdinalIgnoreCase))
                        {
                            printManager.PrintRange = global::Inventor.PrintRangeEnum.kPrintSheetRange;

                            // Defaults span the whole drawing, e.g. a 5-sheet drawing prints 1 to
                            // 5 unless overridden.
                            int begin = 1;
                            int end = drawingDoc.Sheets.Count;

                            // The custom bounds are looked up directly rather than via the loop,
                            // so they take effect whatever order the keys come in; e.g. only
                            // Custom_End_Sheet "3" on 5 sheets gives range 1 to 3. Unparsable
                            // values keep the defaults.
                            if (optionsDict.TryGetValue("Custom_Begin_Sheet", out var beginStr) && int.TryParse(beginStr, out var beginVal))
                            {
                                begin = beginVal;
                            }
                            if (optionsDict.TryGetValue("Custom_End_Sheet", out var endStr) && int.TryParse(endStr, out var endVal))
                            {
                                end = endVal;
                            }

                            printManager.SetSheetRange(begin, end);
                        }
                        break;
                    // The print manager path has no vector resolution setting, so the value is
                    // only reported and dropped.
                    case "Vector_Resolution":
                        LoggerService.Get("DocumentToolsUtil").LogWarning("Vector_Resolution is not supported when Print_Excluded_Sheets is set and will be ignored.");
                        break;
                    case "Print_Excluded_Sheets":
                        if (bool.TryParse(kvp.Value, out var printExcludedSheetsValue))
                        {
                            printExcludedSheets = printExcludedSheetsValue;
                        }
                        break;
                }
            }
            // Reads the range as it stands after the loop, which may be the manager's existing
            // value if Sheet_Range was not supplied; excluded-sheet printing is applied only when
            // not printing the current sheet alone.
            if (printManager.PrintRange != global::Inventor.PrintRangeEnum.kPrintCurrentSheet)
            {
                printManager.PrintExcludedSheets = printExcludedSheets;
            }
            // Success is judged only by a file being present at the target path after printing.
            printManager.PrintToFile(outputPdfPath);
            return System.IO.File.Exists(outputPdfPath);
        }

        /// <summary>
        /// Entry point for PDF output. The print manager path is used only when the options contain
        /// Print_Excluded_Sheets and the document is a drawing. Otherwise, including for
        /// non-drawings that carry that key, it falls through to the translator path. Any exception
        /// is logged and gives false.
        /// </summary>
        public static bool ExportAsPDF(global::Inventor.Application InvApp, global::Inventor.Document doc, string outputPdfPath, Dictionary<string, string>? optionsDict)
        {
            try
            {
                // 1️⃣ If context dictionary is present, check for another way of exporting PDF
                if (optionsDict is not null && optionsDict.ContainsKey("Print_Excluded_Sheets"))
                {
                    // A non-drawing with this key skips the print path silently and continues
                    // below.
                    if (doc is DrawingDocument drawingDoc)
                    {
                        return PrintToPDF(drawingDoc, outputPdfPath, optionsDict);
                    }

                }

                // 1️⃣ Find PDF Translator add-in
                var addIns = InvApp.ApplicationAddIns;
                TranslatorAddIn? pdfTranslator = null;

                // Takes the first add-in whose class id matches the fixed string; if it is not a
                // TranslatorAddIn the cast leaves null.
                foreach (ApplicationAddIn addIn in addIns)
                {
                    if (addIn.ClassIdString == "{0AC6FD96-2F4D-42CE-8BE0-8AEA580399E4}")
                    {
                        pdfTranslator = addIn as TranslatorAddIn;
                        break;
                    }
                }

                // No matching translator means no export attempt and a false result without
                // logging.
                if (pdfTranslator is null)
                {
                    return false;
                }

                // 2️⃣ Create translation context
                TranslationContext oContext = InvApp.TransientObjects.CreateTranslationContext();
                // File-browse context with the output path carried by the data medium below.
                oContext.Type = IOMechanismEnum.kFileBrowseIOMechanism;

                // 3️⃣ Create options
                NameValueMap options = InvApp.TransientObjects.CreateNameValueMap();

                // Create data medium
                DataMedium oDataMedium = InvApp.TransientObjects.CreateDataMedium();
                oDataMedium.FileName = outputPdfPath;
                // 4️⃣ Set PDF-specific options
                // Check if Drawing, then set options
                if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                {
                    // Options are filled only for drawings; parts and assemblies reach SaveCopyAs
                    // with an empty option map.
                    if (optionsDict is not null)
                    {
                        foreach (var kvp in optionsDict)
                        {
                            switch (kvp.Key)
                            {
                                case "All_Color_AS_Black":
                                    if (bool.TryParse(kvp.Value, out var allColorsAsBlackValue))
                                    {
                                        options.set_Value(kvp.Key, allColorsAsBlackValue);
                                    }
                                    break;

                                case "Remove_Line_Weights":
                                    if (bool.TryParse(kvp.Value, out var removeLineWeightsValue))
                                    {
                                        options.set_Value(kvp.Key, removeLineWeightsValue);
                                    }
                                    break;

                                case "Vector_Resolution":
                                    if (int.TryParse(kvp.Value, out var vectorResolutionValue))
                                    {
                                        options.set_Value(kvp.Key, vectorResolutionValue);
                                    }
                                    break;

                                case "Sheet_Range":
                                    if (string.Equals(kvp.Value, "All", StringComparison.OrdinalIgnoreCase))
                                    {
                                        options.set_Value(kvp.Key, global::Inventor.PrintRangeEnum.kPrintAllSheets);
                                    }
                                    else if (string.Equals(kvp.Value, "Current", StringComparison.OrdinalIgnoreCase))
                                    {
                                        options.set_Value(kvp.Key, global::Inventor.PrintRangeEnum.kPrintCurrentSheet);
                                    }
                                    else if (string.Equals(kvp.Value, "Select", StringComparison.OrdinalIgnoreCase))
                                    {
                                        options.set_Value(kvp.Key, global::Inventor.PrintRangeEnum.kPrintSheetRange);
                                        // Custom sheet bounds are passed only when parsed as
                                        // integers and only within the Select case. Unlike the
                                        // print path, no defaults of 1 and the sheet count are
                                        // supplied here.
                                        if (optionsDict.TryGetValue("Custom_Begin_Sheet", out var beginStr) && int.TryParse(beginStr, out var beginVal))
                                        {
                                            options.set_Value("Custom_Begin_Sheet", beginVal);
                                        }
                                        if (optionsDict.TryGetValue("Custom_End_Sheet", out var endStr) && int.TryParse(endStr, out var endVal))
                                        {
                                            options.set_Value("Custom_End_Sheet", endVal);
                                        }
                                    }

                                    break;

                                // Any key without its own case is passed through as its raw
                                // string, including Custom_Begin_Sheet, Custom_End_Sheet and
                                // Print_Excluded_Sheets if present.
                                default:
                                    options.set_Value(kvp.Key, kvp.Value); // fallback or generic set
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Defaults used when no options were given: colour kept, line weights
                        // kept, resolution 400, all sheets.
                        options.set_Value("All_Color_AS_Black", false);
                        options.set_Value("Remove_Line_Weights", false);
                        options.set_Value("Vector_Resolution", 400);
                        options.set_Value("Sheet_Range", global::Inventor.PrintRangeEnum.kPrintAllSheets);
                    }
                }
                // 5️⃣ Save copy as PDF
                pdfTranslator.SaveCopyAs(doc, oContext, options, oDataMedium);

                // 6️⃣ Confirm success
                return System.IO.File.Exists(outputPdfPath);
            }
            catch (Exception ex)
            {
                LoggerService.Get("DocumentToolsUtil").LogError(ex, "Exception while exporting document as PDF");
                return false;
            }
        }

        /// <summary>
        /// Saves a view camera as a image.
        /// </summary>
        /// <param name="InvApp">Inventor app instance.</param>
        /// <param name="targetView">The target view.</param>
        /// <param name="outputImagePath">Path to save image to. Include extension jpg.</param>
        /// <param name="width">Image width in pixels.</param>
        /// <param name="height">Image height in pixels.</param>
        /// <param name="transparentBackground">If true background is transparent, default is false.</param>
        /// <param name="topBackgroundColorRgb">String "RGB(r,g,b)" for top color, only applied when transparentBackground is false.</param>
        /// <param name="bottomBackgroundColorRgb">String "RGB(r,g,b)" for bottom color, only applied when transparentBackground is false and top is supplied.</param>
        /// <returns>True if image created, false otherwise.</returns>
        public static bool ExportViewAsImage(global::Inventor.Application InvApp, global::Inventor.View targetView, string outputImagePath, int width, int height, bool transparentBackground, string topBackgroundColorRgb = "", string bottomBackgroundColorRgb = "")
        {
            try
            {
                // A null view returns false before any options are built.
                if (targetView is null)
                {
                    return false;
                }

                // Get camera and create options
                var camera = targetView.Camera;
                var options = InvApp.TransientObjects.CreateNameValueMap();

                // Always set, so the exporter receives an explicit transparency choice even when
                // false.
                options.Add("TransparentBackground", transparentBackground);

                // Only attempt to set colours when transparency is disabled.
                if (!transparentBackground && !string.IsNullOrWhiteSpace(topBackgroundColorRgb))
                {
                    var topColor = StringToColor(InvApp, topBackgroundColorRgb);
                    if (topColor is null)
                    {
                        LoggerService.Get("DocumentToolsUtil").LogError($"Unable to parse topBackgroundColor '{topBackgroundColorRgb}'. Use the RGB string as RGB(255,255,255).");
                        return false;
                    }
                    options.Add("TopBackgroundColor", topColor);

                    // The bottom colour is only considered once a top colour was supplied and
                    // parsed; given alone, it is ignored.
                    if (!string.IsNullOrWhiteSpace(bottomBackgroundColorRgb))
                    {
                        var bottomColor = StringToColor(InvApp, bottomBackgroundColorRgb);
                        if (bottomColor is null)
                        {
                            LoggerService.Get("DocumentToolsUtil").LogError($"Unable to parse bottomBackgroundColor '{bottomBackgroundColorRgb}'. Use the RGB string as RGB(255,255,255).");
                            return false;
                        }
                        options.Add("BottomBackgroundColor", bottomColor);
                    }
                }


                // Export image
                camera.SaveAsBitmapWithOptions(outputImagePath, width, height, options);

                // As with PDF export, success is decided by the file's existence at the given
                // path.
                return System.IO.File.Exists(outputImagePath);
            }
            catch (Exception ex)
            {
                LoggerService.Get("DocumentToolsUtil").LogError(ex, "Exception while exporting view as image");
                return false;
            }
        }

        /// <summary>
        /// Activates the "Model" browser pane and expands the tree down to each object's node. It
        /// then selects the whole collection. Selection happens even when the pane is null or no
        /// nodes are found.
        /// </summary>
        public static void ExpandBrowserAndSelectItems(Document? doc, ObjectCollection objectsToSelect)
        {
            if (doc is null)
            {
                return;
            }

            // Indexed by pane name, so documents whose model pane is named differently are not
            // handled here.
            var browserPane = doc.BrowserPanes["Model"];

            if (browserPane is not null)
            {
                browserPane.Activate();
                foreach (var obj in objectsToSelect)
                {
                    BrowserNode? node = null;
                    // Objects with no browser node make the lookup throw; the exception is
                    // swallowed so the remaining objects are still processed.
                    try
                    {
                        node = browserPane.GetBrowserNodeFromObject(obj);
                    }
                    catch { }
                    if (node is not null)
                    {
                        ExpandToBrowserNode(node);
                    }
                }
            }
            // Selects every object passed in, not only those whose nodes were expanded.
            doc.SelectSet.SelectMultiple(objectsToSelect);
        }

        /// <summary>
        /// Walks up from the node and expands each collapsed ancestor so the node becomes visible;
        /// the node itself is left as it is.
        /// </summary>
        public static void ExpandToBrowserNode(BrowserNode node)
        {
            object? parent = node.Parent;
            // Stops at the first parent that is not a BrowserNode, which ends the walk at the top
            // of the tree.
            while (parent is BrowserNode parentNode)
            {
                if (!parentNode.Expanded)
                {
                    parentNode.Expanded = true;
                }
                parent = parentNode.Parent;
            }
        }

        /// <summary>
        /// Parses "RGB(r,g,b)" into an Inventor colour with opacity 1; returns null for a null app,
        /// blank text, a missing prefix or parentheses, a count other than three, or non-integer
        /// parts.
        /// </summary>
        private static global::Inventor.Color? StringToColor(global::Inventor.Application? invApp, string value)
        {
            if (invApp is null || string.IsNullOrWhiteSpace(value))
            {
                return null;
            }

            try
            {
                var trimmed = value.Trim();
                // The prefix check ignores case, so "rgb(0,0,0)" is accepted as well.
                if (trimmed.StartsWith("RGB", StringComparison.OrdinalIgnoreCase))
                {
                    var openIndex = trimmed.IndexOf('(');
                    var closeIndex = trimmed.IndexOf(')');
                    if (openIndex >= 0 && closeIndex > openIndex)
                    {
                        // Takes the text between the first '(' and first ')'; e.g.
                        // "RGB(255,128,0)" has '(' at 3 and ')' at 13, giving "255,128,0".
                        // Anything after ')' is ignored.
                        var componentSpan = trimmed.Substring(openIndex + 1, closeIndex - openIndex - 1);
                        var components = componentSpan.Split(',');
                        // NumberStyles.Integer allows surrounding spaces and a sign, so "RGB( 10,
                        // 20 , 30 )" parses; invariant culture keeps the result independent of
                        // locale.
                        if (components.Length == 3
                            && int.TryParse(components[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out var r)
                            && int.TryParse(components[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out var g)
                            && int.TryParse(components[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out var b))
                        {
                            // Components are narrowed to byte before creating the colour; the
                            // final argument is the opacity.
                            return invApp.TransientObjects.CreateColor((byte)r, (byte)g, (byte)b, 1);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerService.Get("DocumentToolsUtil").LogError(ex, "Failed to parse color '{value}'", value);
            }

            return null;
        }
    }
}
