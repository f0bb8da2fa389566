/*
 * Finds objects in an Inventor document by object kind and by name patterns. Callers first turn
 * pattern strings into case-insensitive regexes with CompileNamePatterns, then pass them with a
 * document and a DocumentObjectType to FindObjects. FindObjects checks the document type and hands
 * one shared result list to a private collector, which walks the matching collection and appends
 * each object whose name, label or text matches. All collectors judge names through _MatchesName,
 * where a null or empty pattern list matches everything. Occurrence and browser collectors recurse
 * through nested trees, and most failures are caught and logged, so a search can return a partial
 * list instead of throwing.
 */
namespace Autodesk.Inventor.Mcp.Utilities
{
    using global::Inventor;
    using Autodesk.Inventor.McpFramework;
    using Microsoft.Extensions.Logging;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Centralized utility for finding Inventor objects with consistent search behavior.
    /// Provides enhanced regex matching, nested search capabilities, and consistent error handling.
    /// </summary>
    public static class ObjectFinderUtil
    {
        /// <summary>
        /// Compiles a list of regex patterns for optimal performance with case-insensitive matching.
        /// </summary>
        /// <param name="objectNames">List of object name patterns as strings</param>
        /// <returns>Compiled regex patterns</returns>
        public static List<Regex> CompileNamePatterns(this List<string> objectNames)
        {
            // Null or empty input gives null, not an empty list; _MatchesName treats null like an
            // empty list, so passing this result to FindObjects then returns every object of the
            // requested kind.
            if (objectNames == null || objectNames.Count == 0)
                return null;

            // ConvertAll keeps the input order and count, so there is one Regex per string,
            // including duplicates.
            return objectNames.ConvertAll(pattern =>
            {
                // Each pattern is compiled in its own try, so one bad pattern falls back alone and
                // the rest of the list is still built normally.
                try
                {
                    // Patterns are unanchored and IsMatch searches for a substring, so "extr"
                    // matches "Extrusion1"; with IgnoreCase, "EXTRUSION1" also matches. Anchor
                    // with ^ and $ to require a whole-name match.
                    return new Regex(
                        pattern,
                        RegexOptions.IgnoreCase | RegexOptions.Compiled);
                }
                catch (ArgumentException ex)
                {
                    // Log warning for invalid regex patterns and treat as literal string
                    LoggerService.Get("DocumentTools").LogWarning(ex, "Invalid regex pattern: {Pattern}. Treating as literal name.", pattern);
                    // Regex.Escape turns the text into a literal. For example, "Hole(" fails to
                    // parse because of the unbalanced parenthesis, becomes "Hole\(", and then
                    // matches any name containing "Hole(" in any letter case.
                    return new Regex(
                        Regex.Escape(pattern),
                        RegexOptions.IgnoreCase | RegexOptions.Compiled);
                }
            });
        }

        /// <summary>
        /// Extracts occurrence path and object name from a combined name string.
        /// Parses patterns like "/RootAssembly/SubAssembly:1/Part1:1/OriginalName" into path and original name components.
        /// </summary>
        /// <param name="name">Combined name string containing occurrence path</param>
        /// <returns>Tuple containing (occurrence_path, original_name)</returns>
        public static (string occurrencePath, string objectName) ExtractOccurrencePathFromName(string name)
        {
            // With no slash there is no path. Null input returns ("", null), and an empty string
            // returns ("", "").
            if (string.IsNullOrEmpty(name) || !name.Contains("/"))
            {
                // The path part is an empty string, never null, so callers can test it with
                // string.IsNullOrEmpty or a length check.
                return ("", name);
            }

            // Find the last "/" to separate path from original name
            int lastSlash = name.LastIndexOf('/');
            // The upper bound rejects a trailing slash. "/A:1/B:1/" has its last slash as the
            // final character, so control falls through and the whole string is returned as the
            // name.
            if (lastSlash >= 0 && lastSlash < name.Length - 1)
            {
                // For "/Root/Sub:1/Part1:1/Face3" the path is "/Root/Sub:1/Part1:1", which keeps
                // its leading slash and drops the separating one. For "/Face3", lastSlash is 0, so
                // the path is "".
                string occurrencePath = name.Substring(0, lastSlash);
                // Only the text after the last slash becomes the name, so a name that itself
                // contains "/" is split at its own slash.
                string originalName = name.Substring(lastSlash + 1);
                return (occurrencePath, originalName);
            }

            // Reached only when the string contains a slash and that slash is the last character.
            return ("", name);
        }

        /// <summary>
        /// Shared loop for most collectors: the delegate pulls a string from each element, and
        /// matching elements are appended in enumeration order. Exceptions from the delegate are
        /// not caught here, so they end the loop and reach the caller's handler.
        /// </summary>
        private static void _FindIn(IEnumerable features, Func<object, string> funcGetFeatureName, List<Regex> namePatterns, List<object> foundObjects)
        {
            foreach (var feature in features)
            {
                // The delegate may return null, for example for a sheet with no border;
                // _MatchesName then tests it as "".
                string featureName = funcGetFeatureName(feature);

                if (!_MatchesName(featureName, namePatterns))
                    continue;

                // Nothing is deduplicated here; an object enumerated twice is added twice.
                foundObjects.Add(feature);
            }
        }

        /// <summary>
        /// Helper method to check if a name matches any of the provided compiled regex patterns.
        /// </summary>
        /// <param name="name">Object name to test</param>
        /// <param name="namePatterns">Compiled regex patterns to match against</param>
        /// <returns>True if name matches any pattern (or no patterns provided)</returns>
        private static bool _MatchesName(string name, List<Regex> namePatterns)
        {
            // No patterns means match everything, including null names. This is how an unfiltered
            // search returns every object.
            if (namePatterns == null || namePatterns.Count == 0)
                return true;
            // Null becomes "" because Regex.IsMatch throws on null. As a result, patterns such as
            // "^$" or ".*" match unnamed objects.
            if (name == null) name = "";
            // The patterns are combined with OR, and the first hit ends the loop. A name matching
            // both "Hole" and "Fillet" counts once.
            foreach (var rx in namePatterns)
            {
                if (rx.IsMatch(name))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Helper method to check if any of the names match against any of the provided compiled regex patterns.
        /// </summary>
        /// <param name="names">Object names to test</param>
        /// <param name="namePatterns">Compiled regex patterns to match against</param>
        /// <returns>True if any name matches any pattern (or no patterns provided)</returns>
        private static bool _MatchesNames(List<string> names, List<Regex> namePatterns)
        {
            // The empty-pattern check runs before the loop, so an object whose field reads all
            // failed still matches when no filter is given. With patterns and an empty names list,
            // the result is false.
            if (namePatterns == null || namePatterns.Count == 0)
                return true;

            // Entries may be null, since symbol fields can return null; _MatchesName maps each
            // null to "".
            foreach (string name in names)
            {
                if (_MatchesName(name, namePatterns))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if the input document type matches the test document type.
        /// </summary>
        private static bool _MatchesDocType(
            DocumentTypeEnum inputDocType,
            DocumentTypeEnum? testDocType)
        {
            // Null means any document type. PartOccurrence passes kPartDocumentObject, so only
            // part-defined occurrences pass; AnyOccurrence passes null, so every occurrence
            // passes.
            if (testDocType.HasValue)
                return testDocType == inputDocType;
            return true;
        }

        /// <summary>
        /// Main dispatcher method that finds objects in the input document by object type.
        /// </summary>
        /// <param name="doc">The Inventor document to search</param>
        /// <param name="objectType">The type of object to find</param>
        /// <param name="namePatterns">Compiled regex patterns for name matching (null for all objects)</param>
        /// <returns>List of found objects</returns>
        public static List<object> FindObjects(Document doc, DocumentObjectType objectType, List<Regex> namePatterns)
        {
            // This single list is created once and handed to whichever collectors run, and each
            // collector appends to it.
            var foundObjects = new List<object>();
            // The try covers the whole dispatch. If a collector throws partway, the objects it
            // already added stay in the list, and the caller gets that partial list with only a
            // log entry to show the failure.
            try
            {
                // Each case checks doc.DocumentType before the as-cast, so a document of the wrong
                // type returns an empty list rather than an error.
                switch (objectType)
                {
                    case DocumentObjectType.AnyOccurrence:
                        // Handle only assembly document types
                        if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            var asmDoc = doc as AssemblyDocument;
                            // A null document type filter accepts occurrences of any kind at every
                            // nesting depth.
                            _FindOccurrences(asmDoc.ComponentDefinition.Occurrences, namePatterns, null, foundObjects);
                        }
                        break;

                    case DocumentObjectType.AssemblyOccurrence:
                        // Handle only assembly document types
                        if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            var asmDoc = doc as AssemblyDocument;
                            // The type filter only decides what is added. Recursion still enters
                            // every sub-occurrence, so assemblies nested inside other
                            // subassemblies are found too.
                            _FindOccurrences(asmDoc.ComponentDefinition.Occurrences, namePatterns,
                                DocumentTypeEnum.kAssemblyDocumentObject, foundObjects);
                        }
                        break;

                    case DocumentObjectType.PartOccurrence:
                        // Handle only assembly document types
                        if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            var asmDoc = doc as AssemblyDocument;
                            // Part occurrences deep inside subassemblies are reached through the
                            // same unfiltered recursion.
                            _FindOccurrences(asmDoc.ComponentDefinition.Occurrences, namePatterns,
                                DocumentTypeEnum.kPartDocumentObject, foundObjects);
                        }
                        break;

                    case DocumentObjectType.ReferencedComponent:
                        // Handle only part document types
                        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                        {
                            var partDoc = doc as PartDocument;
                            // Referenced components are searched only in part documents; an
                            // assembly returns nothing for this kind.
                            _FindReferencedComponents(partDoc.ComponentDefinition, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.Feature:
                        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                        {
                            var partDocForFeatures = doc as PartDocument;
                            // Part features come first, then flat-pattern features, so they appear
                            // in that order in the result.
                            _FindFeatures(partDocForFeatures.ComponentDefinition.Features, namePatterns, foundObjects);
                            // If sheet metal part with a flat pattern, also search flat pattern features
                            var smDef = partDocForFeatures.ComponentDefinition as SheetMetalComponentDefinition;
                            // The as-cast gives null for an ordinary part, which skips the
                            // flat-pattern search.
                            if (smDef != null)
                            {
                                // This runs after the regular feature search, so anything thrown
                                // while reading the flat pattern reaches the outer catch with the
                                // part features already in the list.
                                _FindFeatures(smDef.FlatPattern.Features, namePatterns, foundObjects);
                            }
                        }
                        else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            var asmDoc = doc as AssemblyDocument;
                            // Assembly-level features go through the Features overload; features
                            // inside occurrences are not visited.
                            _FindFeatures(asmDoc.ComponentDefinition.Features, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.WorkPlane:
                        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                        {
                            var partDoc = doc as PartDocument;
                            // Work geometry is read only from the document's own component
                            // definition, not from its occurrences.
                            _FindWorkPlanes(partDoc.ComponentDefinition.WorkPlanes, namePatterns, foundObjects);
                        }
                        else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            var asmDoc = doc as AssemblyDocument;
                            _FindWorkPlanes(asmDoc.ComponentDefinition.WorkPlanes, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.WorkAxis:
                        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                        {
                            var partDoc = doc as PartDocument;
                            _FindWorkAxes(partDoc.ComponentDefinition.WorkAxes, namePatterns, foundObjects);
                        }
                        else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            var asmDoc = doc as AssemblyDocument;
                            _FindWorkAxes(asmDoc.ComponentDefinition.WorkAxes, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.WorkPoint:
                        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                        {
                            var partDoc = doc as PartDocument;
                            _FindWorkPoints(partDoc.ComponentDefinition.WorkPoints, namePatterns, foundObjects);
                        }
                        else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            var asmDoc = doc as AssemblyDocument;
                            _FindWorkPoints(asmDoc.ComponentDefinition.WorkPoints, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.UserCoordinateSystem:
                        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                        {
                            var partDoc = doc as PartDocument;
                            _FindUserCoordinateSystems(partDoc.ComponentDefinition.UserCoordinateSystems, namePatterns, foundObjects);
                        }
                        else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            var asmDoc = doc as AssemblyDocument;
                            _FindUserCoordinateSystems(asmDoc.ComponentDefinition.UserCoordinateSystems, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.AssemblyConstraint:
                        if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            var asmDoc = doc as AssemblyDocument;
                            // Only constraints owned by this assembly's definition are listed;
                            // constraints inside subassembly documents are not walked.
                            _FindAssemblyConstraints(asmDoc.ComponentDefinition.Constraints, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.AssemblyJoint:
                        if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            var asmDoc = doc as AssemblyDocument;
                            // As with constraints, only the top-level assembly's joints are
                            // searched.
                            _FindAssemblyJoints(asmDoc.ComponentDefinition.Joints, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.DrawingView:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            // Drawing views are read from the active sheet only, while sheets,
                            // formats and definitions below are read document-wide.
                            _FindDrawingViews(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.DrawingSheet:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindDrawingSheets(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.SheetFormat:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindSheetFormats(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.BorderDefinition:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindBorderDefinitions(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.TitleBlockDefinition:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindTitleBlockDefinitions(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.SketchedSymbolDefinition:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindSketchedSymbolDefinitions(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.Border:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            // This kind returns Sheet objects whose border name matches, not the
                            // border objects themselves.
                            _FindBorders(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.TitleBlock:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            // As with borders, matching sheets are returned, judged by their title
                            // block's name.
                            _FindTitleBlocks(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.ClientBrowserNodeDefinition:
                        // This is the only case without a document type check; any document's
                        // browser panes are searched.
                        _FindClientBrowserNodeDefinitions(doc, namePatterns, foundObjects);
                        break;

                    case DocumentObjectType.DrawingSketch:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindDrawingSketches(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.SurfaceBody:
                        // Handle only Part document types
                        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                        {
                            var partDoc = doc as PartDocument;
                            _FindSolidBodies(partDoc.ComponentDefinition.SurfaceBodies, namePatterns, foundObjects);
                            // Bodies from SurfaceBodies are added first, then bodies taken from
                            // work surfaces, so a SurfaceBody search covers both.
                            _FindSurfaceBodies(partDoc.ComponentDefinition.WorkSurfaces, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.Face:
                        // Handle both Part and Assembly document types
                        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                        {
                            var partDoc = doc as PartDocument;
                            // In a part, faces are matched by their InternalName, not by a display
                            // name.
                            _FindFaces(partDoc.ComponentDefinition, namePatterns, foundObjects);
                        }
                        else if (doc.DocumentType == DocumentTypeEnum.kAssemblyDocumentObject)
                        {
                            var asmDoc = doc as AssemblyDocument;
                            // In an assembly, faces are reached only through part occurrences, at
                            // any nesting depth.
                            _FindFacesInOccurrences(asmDoc.ComponentDefinition.Occurrences, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.PlanarSketch:
                        // Handle only Part document types (planar sketches only exist in parts)
                        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                        {
                            var partDoc = doc as PartDocument;
                            // The Sketches collection is searched as planar sketches, and each
                            // entry's Name is matched.
                            _FindPlanarSketches(partDoc.ComponentDefinition.Sketches, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.Sketch3D:
                        // Handle only Part document types (3D sketches only exist in parts)
                        if (doc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
                        {
                            var partDoc = doc as PartDocument;
                            // 3D sketches live in a separate collection from planar sketches, so
                            // each kind needs its own search.
                            _FindSketch3D(partDoc.ComponentDefinition.Sketches3D, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.DrawingSymbol:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            // All symbol kinds are collected from the active sheet only.
                            _FindDrawingSymbols(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.DrawingBalloon:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindDrawingBalloons(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.DrawingNote:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindDrawingNotes(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.DrawingRevisionTable:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindDrawingRevisionTables(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.DrawingRevisionCloud:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindRevisionClouds(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.DrawingDimension:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindDrawingDimensions(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.PartsList:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindPartsLists(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.HoleTable:
                        if (doc.DocumentType == DocumentTypeEnum.kDrawingDocumentObject)
                        {
                            var drawingDoc = doc as DrawingDocument;
                            _FindHoleTables(drawingDoc, namePatterns, foundObjects);
                        }
                        break;

                    case DocumentObjectType.BrowserNode:
                    default:
                        // BrowserNode and any enum value without its own case both fall back to
                        // the browser tree search, which returns each matching node's native
                        // object.
                        _FindObjectsInBrowser(doc, namePatterns, foundObjects);
                        break;
                }
            }
            catch (Exception ex)
            {
                // The log entry names the requested type, but the partial list is still returned
                // below.
                LoggerService.Get("ObjectFinderUtility").LogError(ex, "Exception while finding objects by type: {ObjectType}", objectType);
            }

            // The list is never null; an empty list means either no match, a document of the wrong
            // type, or an early failure.
            return foundObjects;
        }

        /// <summary>
        /// Recursively finds component occurrences, including sub-occurrences.
        /// </summary>
        private static void _FindOccurrences(
            IEnumerable occurrences,
            List<Regex> namePatterns,
            DocumentTypeEnum? occDocType,
            List<object> foundObjects)
        {
            // Each element is cast to ComponentOccurrence. The same loop walks both the top-level
            // Occurrences and the SubOccurrences enumerators.
            foreach (ComponentOccurrence occurrence in occurrences)
            {
                // Match name and DocType
                if (_MatchesName(occurrence.Name, namePatterns)
                    && _MatchesDocType(occurrence.DefinitionDocumentType, occDocType))
                {
                    // An occurrence is added only when both the name check and the definition type
                    // check pass.
                    foundObjects.Add(occurrence);
                }

                // Recursively search sub-occurrences. Guard against COM exceptions
                // that can occur for suppressed or unloaded occurrences.
                ComponentOccurrencesEnumerator subOccurrences = null;
                // Only COMException is caught. Any other exception leaves this method and ends the
                // whole search in FindObjects.
                try
                {
                    // A COMException here leaves subOccurrences null, so the occurrence itself may
                    // already be in the list while its children are skipped.
                    subOccurrences = occurrence.SubOccurrences;
                }
                catch (System.Runtime.InteropServices.COMException comEx)
                {
                    // Some occurrences (suppressed/unloaded) will throw when accessing SubOccurrences.
                    // Log at warning level and continue the search with other occurrences.
                    LoggerService.Get("ObjectFinderUtility").LogWarning(comEx, "Skipping sub-occurrences during search (likely suppressed or unresolved): {OccurrenceName}", occurrence.Name);
                }

                // The Count check avoids a recursive call for leaf occurrences.
                if (subOccurrences != null && subOccurrences.Count > 0)
                {
                    // The enumerator is walked by the same recursive helper so any depth is
                    // reached. Matches are added parent first, then the parent's whole
                    // subtree (depth-first, pre-order).
                    _FindOccurrences(subOccurrences, namePatterns, occDocType, foundObjects);
                }
            }
        }

        /// <summary>
        /// Finds referenced components in a part component definition.
        /// </summary>
        private static void _FindReferencedComponents(
            PartComponentDefinition partDef,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // The delegate captures namePatterns and foundObjects, so each of the five calls below
            // appends to the same list.
            Action<object> funcLookup = delegate (object collection)
            {
                // The type pattern is false for null or non-enumerable values, so such a
                // collection is skipped quietly.
                if (collection is IEnumerable refCollection)
                {
                    // Names come from ObjectInfoUtil.GetObjectTypeAndName; only its name element
                    // is matched.
                    _FindIn(
                        features: refCollection,
                        funcGetFeatureName: delegate (object item) { return ObjectInfoUtil.GetObjectTypeAndName(item).name; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);
                }
            };

            // Results appear grouped in this order: derived parts, derived assemblies, imported
            // components, iFeatures, shrinkwrap. If reading any group throws, the later groups are
            // not searched.
            funcLookup(partDef.ReferenceComponents.DerivedPartComponents);
            funcLookup(partDef.ReferenceComponents.DerivedAssemblyComponents);
            funcLookup(partDef.ReferenceComponents.ImportedComponents);
            funcLookup(partDef.ReferenceComponents.iFeatureComponents);
            funcLookup(partDef.ReferenceComponents.ShrinkwrapComponents);
        }

        /// <summary>
        /// Finds features in a feature collection.
        /// </summary>
        private static void _FindFeatures(
            FlatPatternFeatures features,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            foreach (PartFeature feature in features)
            {
                // The try covers only the name reads. An element that throws while reading its
                // names is skipped silently, and the loop continues.
                try
                {
                    // An object matches on either its Name or its ExtendedName. With no patterns,
                    // the first test already returns true.
                    if (_MatchesName(feature.Name, namePatterns) || _MatchesName(feature.ExtendedName, namePatterns))
                        foundObjects.Add(feature);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Finds features in PartFeatures collection (for parts).
        /// </summary>
        private static void _FindFeatures(
            PartFeatures features,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            foreach (PartFeature feature in features)
            {
                try
                {
                    // Same matching as the flat-pattern overload; only the collection type
                    // differs.
                    if (_MatchesName(feature.Name, namePatterns) || _MatchesName(feature.ExtendedName, namePatterns))
                        foundObjects.Add(feature);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Finds features in Features collection (for assemblies).
        /// </summary>
        private static void _FindFeatures(
            Features features,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            foreach (PartFeature feature in features)
            {
                try
                {
                    // Assembly features are enumerated as PartFeature and matched by Name or
                    // ExtendedName, as in the other overloads.
                    if (_MatchesName(feature.Name, namePatterns) || _MatchesName(feature.ExtendedName, namePatterns))
                        foundObjects.Add(feature);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Finds work planes in a work plane collection.
        /// </summary>
        private static void _FindWorkPlanes(
            WorkPlanes workPlanes,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Each element is read through a WorkPlane cast; matching uses Name only.
            _FindIn(
                features: workPlanes,
                funcGetFeatureName: delegate (object wp) { return (wp as WorkPlane).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds work axes in a work axes collection.
        /// </summary>
        private static void _FindWorkAxes(
            WorkAxes workAxes,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Same pattern as work planes, using WorkAxis names.
            _FindIn(
                features: workAxes,
                funcGetFeatureName: delegate (object wa) { return (wa as WorkAxis).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds work points in a work points collection.
        /// </summary>
        private static void _FindWorkPoints(
            WorkPoints workPoints,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Same pattern as work planes, using WorkPoint names.
            _FindIn(
                features: workPoints,
                funcGetFeatureName: delegate (object wp) { return (wp as WorkPoint).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds user coordinate systems in a UCS collection.
        /// </summary>
        private static void _FindUserCoordinateSystems(
            UserCoordinateSystems userCoordinateSystems,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Same pattern as work planes, using UserCoordinateSystem names.
            _FindIn(
                features: userCoordinateSystems,
                funcGetFeatureName: delegate (object ucs) { return (ucs as UserCoordinateSystem).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds assembly constraints in an assembly constraint collection.
        /// </summary>
        private static void _FindAssemblyConstraints(
            AssemblyConstraints constraints,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Constraints are matched by their Name only.
            _FindIn(
                features: constraints,
                funcGetFeatureName: delegate (object ac) { return (ac as AssemblyConstraint).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds assembly joints in an assembly joint collection.
        /// </summary>
        private static void _FindAssemblyJoints(
            AssemblyJoints joints,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Joints are matched by their Name only.
            _FindIn(
                features: joints,
                funcGetFeatureName: delegate (object ac) { return (ac as AssemblyJoint).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds drawing views in a drawing document.
        /// </summary>
        private static void _FindDrawingViews(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            Sheet activeSheet = drawingDoc.ActiveSheet;
            // A null active sheet or view collection yields no results rather than an error.
            if (activeSheet != null && activeSheet.DrawingViews != null)
            {
                _FindIn(
                    features: activeSheet.DrawingViews,
                    funcGetFeatureName: delegate (object view) { return (view as DrawingView).Name; },
                    namePatterns: namePatterns,
                    foundObjects: foundObjects);
            }
        }

        /// <summary>
        /// Finds sheet formats in a drawing document.
        /// </summary>
        private static void _FindSheetFormats(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Sheet formats are stored on the document, not on a sheet, so every format is
            // searched.
            _FindIn(
                features: drawingDoc.SheetFormats,
                funcGetFeatureName: delegate (object sf) { return (sf as SheetFormat).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds border definitions in a drawing document.
        /// </summary>
        private static void _FindBorderDefinitions(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Border definitions are document-wide resources, matched by Name.
            _FindIn(
                features: drawingDoc.BorderDefinitions,
                funcGetFeatureName: delegate (object bd) { return (bd as BorderDefinition).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds title block definitions in a drawing document.
        /// </summary>
        private static void _FindTitleBlockDefinitions(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Title block definitions are document-wide resources, matched by Name.
            _FindIn(
                features: drawingDoc.TitleBlockDefinitions,
                funcGetFeatureName: delegate (object tbd) { return (tbd as TitleBlockDefinition).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds sketched symbol definitions in a drawing document.
        /// </summary>
        private static void _FindSketchedSymbolDefinitions(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Sketched symbol definitions are document-wide; placed sketched symbols are handled
            // in _FindDrawingSymbols instead.
            _FindIn(
                features: drawingDoc.SketchedSymbolDefinitions,
                funcGetFeatureName: delegate (object ssd) { return (ssd as SketchedSymbolDefinition).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds drawing sheets in a drawing document.
        /// </summary>
        private static void _FindDrawingSheets(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Sheets are searched document-wide, not limited to the active sheet.
            _FindIn(
                features: drawingDoc.Sheets,
                funcGetFeatureName: delegate (object sheet) { return (sheet as Sheet).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds borders on drawing sheets.
        /// </summary>
        private static void _FindBorders(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // The Sheet itself is added when its border's name matches. A sheet without a border
            // yields null, which is tested as "", so "^$" selects sheets with no border and an
            // empty pattern list selects every sheet.
            _FindIn(
                features: drawingDoc.Sheets,
                funcGetFeatureName: delegate (object sheet) { return (sheet as Sheet).Border?.Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds title blocks on drawing sheets.
        /// </summary>
        private static void _FindTitleBlocks(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // As with borders, the Sheet is added when its title block's name matches. A sheet
            // without a title block is tested as "".
            _FindIn(
                features: drawingDoc.Sheets,
                funcGetFeatureName: delegate (object sheet) { return (sheet as Sheet).TitleBlock?.Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds client browser node definitions in document browser panes.
        /// </summary>
        private static void _FindClientBrowserNodeDefinitions(
            Document doc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            try
            {
                // Unlike _FindObjectsInBrowser, this walks every browser pane, not just the active
                // one.
                if (doc.BrowserPanes != null && doc.BrowserPanes.Count > 0)
                {
                    // One set is shared across all panes, so a definition reachable from several
                    // panes or nodes is added only once.
                    System.Collections.Generic.HashSet<long> seenDefinitionIds = new System.Collections.Generic.HashSet<long>();
                    foreach (BrowserPane browserPane in doc.BrowserPanes)
                    {
                        BrowserNode topNode = null;
                        try
                        {
                            // A pane whose TopNode cannot be read is skipped, and the next pane is
                            // still searched.
                            topNode = browserPane.TopNode;
                        }
                        catch
                        {
                            continue;
                        }

                        if (topNode != null)
                        {
                            _SearchBrowserNodeDefinitions(topNode, namePatterns, foundObjects, seenDefinitionIds);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached only for failures outside the per-pane and per-node handlers, such as
                // reading BrowserPanes itself.
                LoggerService.Get("ObjectFinderUtility")
                    .LogWarning(ex, "Exception while searching for client browser node definitions");
            }
        }

        /// <summary>
        /// Recursively searches browser node definitions for client browser nodes matching pattern.
        /// </summary>
        private static void _SearchBrowserNodeDefinitions(
            BrowserNode browserNode,
            List<Regex> namePatterns,
            List<object> foundObjects,
            System.Collections.Generic.HashSet<long> seenDefinitionIds)
        {
            // Guards the recursive calls, since a folder's BrowserNode may be null.
            if (browserNode == null)
                return;

            try
            {
                // Check if this browser node definition is a client browser node
                if (browserNode.BrowserNodeDefinition is ClientBrowserNodeDefinition clientNodeDef)
                {
                    // Client definitions are matched by their Label. Nodes of any other definition
                    // type are not added, but their children are still searched.
                    if (_MatchesName(clientNodeDef.Label, namePatterns))
                    {
                        long? definitionId = null;
                        try
                        {
                            // If reading or converting Id fails, definitionId stays null, and the
                            // definition is then added without any dedup check.
                            definitionId = (long)clientNodeDef.Id;
                        }
                        catch
                        {
                        }

                        // HashSet.Add returns false for an Id already seen, so a second node
                        // sharing a definition is skipped. Definitions with no readable Id are
                        // added every time they are met.
                        if (!definitionId.HasValue || seenDefinitionIds.Add(definitionId.Value))
                        {
                            foundObjects.Add(clientNodeDef);
                        }
                    }
                }

                // Search sub-folders
                if (browserNode.BrowserFolders != null && browserNode.BrowserFolders.Count > 0)
                {
                    // Sub-folders are searched before direct child nodes, and that order carries
                    // into the results.
                    foreach (BrowserFolder subFolder in browserNode.BrowserFolders)
                    {
                        _SearchBrowserNodeDefinitions(subFolder.BrowserNode, namePatterns, foundObjects, seenDefinitionIds);
                    }
                }

                // Search child nodes
                if (browserNode.BrowserNodes != null && browserNode.BrowserNodes.Count > 0)
                {
                    foreach (BrowserNode childNode in browserNode.BrowserNodes)
                    {
                        // Each recursive call has its own try, so a failure in one child's subtree
                        // is logged and the sibling nodes are still visited.
                        _SearchBrowserNodeDefinitions(childNode, namePatterns, foundObjects, seenDefinitionIds);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here stops the rest of this node's subtree only; the caller's loop
                // continues with the next sibling.
                LoggerService.Get("ObjectFinderUtility")
                    .LogWarning(ex, "Exception while searching browser node definitions");
            }
        }

        /// <summary>
        /// Finds drawing sketches in all drawing sheets.
        /// </summary>
        private static void _FindDrawingSketches(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Drawing sketches are collected from every sheet, in sheet order.
            foreach (Sheet sheet in drawingDoc.Sheets)
            {
                _FindIn(
                    features: sheet.Sketches,
                    funcGetFeatureName: delegate (object sketch) { return (sketch as DrawingSketch).Name; },
                    namePatterns: namePatterns,
                    foundObjects: foundObjects);
            }
        }

        /// <summary>
        /// Finds drawing symbols in the active drawing sheet.
        /// </summary>
        private static void _FindDrawingSymbols(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // One try covers all symbol kinds. An exception while enumerating one kind skips that
            // kind and every kind after it.
            try
            {
                Sheet activeSheet = drawingDoc.ActiveSheet;
                // The SketchedSymbols check gates the whole block. Edge, surface texture,
                // transition, welding and feature control frame symbols are searched first, and a
                // final pass matches placed sketched symbols by Name, with null turned into "".
                if (activeSheet != null && activeSheet.SketchedSymbols != null)
                {
                    // Edge Symbols
                    foreach (EdgeSymbol edgeSymbol in activeSheet.EdgeSymbols)
                    {
                        // Symbols have no single name, so several text fields are gathered and the
                        // symbol matches when any one of them matches.
                        List<string> names = new List<string>();
                        // Each field read has its own empty catch, so a failing field is left out
                        // and the others are still tested.
                        try { names.Add(edgeSymbol.Definition.Edges); } catch { }
                        try { names.Add(edgeSymbol.Definition.HorizontalValue); } catch { }
                        try { names.Add(edgeSymbol.Definition.UndefinedValue); } catch { }
                        try { names.Add(edgeSymbol.Definition.VerticalValue); } catch { }
                        if (_MatchesNames(names, namePatterns))
                            foundObjects.Add(edgeSymbol);
                    }

                    // Surface Texture Symbols
                    foreach (SurfaceTextureSymbol surfaceTextureSymbol in activeSheet.SurfaceTextureSymbols)
                    {
                        // Nine text properties of the symbol are gathered. A pattern such as "Ra"
                        // matches a symbol whose roughness field contains it.
                        List<string> names = new List<string>();
                        try { names.Add(surfaceTextureSymbol.MachiningAllowance); } catch { }
                        try { names.Add(surfaceTextureSymbol.MaximumRoughness); } catch { }
                        try { names.Add(surfaceTextureSymbol.MinimumRoughness); } catch { }
                        try { names.Add(surfaceTextureSymbol.ProductionMethod); } catch { }
                        try { names.Add(surfaceTextureSymbol.SamplingLength); } catch { }
                        try { names.Add(surfaceTextureSymbol.SurfaceWaviness); } catch { }
                        try { names.Add(surfaceTextureSymbol.AdditionalProductionMethod); } catch { }
                        try { names.Add(surfaceTextureSymbol.AdditionalRoughness); } catch { }
                        try { names.Add(surfaceTextureSymbol.AdditionalSamplingLength); } catch { }
                        if (_MatchesNames(names, namePatterns))
                            foundObjects.Add(surfaceTextureSymbol);
                    }

                    // Transition Symbols
                    foreach (TransitionSymbol transitionSymbol in activeSheet.TransitionSymbols)
                    {
                        // Six indication-area texts from the definition serve as the candidate
                        // names.
                        List<string> names = new List<string>();
                        try { names.Add(transitionSymbol.Definition.CenterMainIndicationArea); } catch { }
                        try { names.Add(transitionSymbol.Definition.CenterMainIndicationArea2); } catch { }
                        try { names.Add(transitionSymbol.Definition.LowerMainIndicationArea); } catch { }
                        try { names.Add(transitionSymbol.Definition.LowerMainIndicationArea2); } catch { }
                        try { names.Add(transitionSymbol.Definition.UpperMainIndicationArea); } catch { }
                        try { names.Add(transitionSymbol.Definition.UpperMainIndicationArea2); } catch { }
                        if (_MatchesNames(names, namePatterns))
                            foundObjects.Add(transitionSymbol);
                    }

                    // Welding Symbols (obtain names from definitions' TailNote)
                    foreach (DrawingWeldingSymbol weldingSymbol in activeSheet.WeldingSymbols)
                    {
                        // A welding symbol can have several definitions; every tail note is
                        // gathered, and any match selects the whole symbol.
                        List<string> names = new List<string>();
                        foreach (DrawingWeldingSymbolDefinition weldingSymbolDefinition in weldingSymbol.Definitions)
                        {
                            try { names.Add(weldingSymbolDefinition.TailNote); } catch { }
                        }
                        if (_MatchesNames(names, namePatterns))
                            foundObjects.Add(weldingSymbol);
                    }

                    // Feature Control Frames
                    foreach (FeatureControlFrame featureControlFrame in activeSheet.FeatureControlFrames)
                    {
                        // Feature control frames match on their datum identifier or their notes
                        // text.
                        List<string> names = new List<string>();
                        try { names.Add(featureControlFrame.DatumIdentifier); } catch { }
                        try { names.Add(featureControlFrame.Notes); } catch { }
                        if (_MatchesNames(names, namePatterns))
                            foundObjects.Add(featureControlFrame);
                    }

                    // Fallback: raw sketched symbols collection
                    _FindIn(
                        features: activeSheet.SketchedSymbols,
                        funcGetFeatureName: delegate (object symbol) { return (symbol as SketchedSymbol)?.Name ?? string.Empty; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);
                }
            }
            catch (Exception ex)
            {
                // Kinds searched before the failure stay in the result list.
                LoggerService.Get("ObjectFinderUtility")
                    .LogWarning(ex, "Exception while finding drawing symbols in active sheet");
            }
        }

        /// <summary>
        /// Finds drawing balloons in the active drawing sheet.
        /// </summary>
        private static void _FindDrawingBalloons(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            try
            {
                Sheet activeSheet = drawingDoc.ActiveSheet;
                if (activeSheet != null && activeSheet.Balloons != null)
                {
                    // Balloons are matched by the text of their first value set, not by a name.
                    _FindIn(
                        features: activeSheet.Balloons,
                        funcGetFeatureName: delegate (object obj)
                        {
                            // get balloon text from BalloonValueSets (index 1-based). If unavailable, use empty string
                            if (obj is Balloon balloon && balloon.BalloonValueSets.Count > 0)
                            {
                                // BalloonValueSets uses 1-based indexing, so [1] is the first set.
                                return balloon.BalloonValueSets[1].Value;
                            }

                            // A balloon with no value sets is tested as "", so it only matches
                            // patterns that accept an empty string, or when there are no patterns.
                            return string.Empty;
                        },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);
                }
            }
            catch (Exception ex)
            {
                LoggerService.Get("ObjectFinderUtility")
                    .LogWarning(ex, "Exception while finding drawing balloons in active sheet");
            }
        }

        /// <summary>
        /// Finds drawing notes in the active drawing sheet.
        /// </summary>
        private static void _FindDrawingNotes(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            try
            {
                Sheet activeSheet = drawingDoc.ActiveSheet;
                if (activeSheet != null && activeSheet.DrawingNotes != null)
                {
                    // Six note kinds are searched in this order: punch, hole/thread, bend,
                    // chamfer, leader, general. An exception in one kind skips the kinds after it.
                    _FindIn(
                        features: activeSheet.DrawingNotes.PunchNotes,
                        funcGetFeatureName: delegate (object note) { return (note as PunchNote).Text ?? string.Empty; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);

                    // For hole/thread notes, Text holds a further object whose Text is matched; a
                    // null at either level becomes "".
                    _FindIn(
                        features: activeSheet.DrawingNotes.HoleThreadNotes,
                        funcGetFeatureName: delegate (object note) { return (note as HoleThreadNote).Text?.Text ?? string.Empty; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);

                    _FindIn(
                        features: activeSheet.DrawingNotes.BendNotes,
                        funcGetFeatureName: delegate (object note) { return (note as BendNote).Text ?? string.Empty; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);

                    _FindIn(
                        features: activeSheet.DrawingNotes.ChamferNotes,
                        funcGetFeatureName: delegate (object note) { return (note as ChamferNote).Text ?? string.Empty; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);

                    _FindIn(
                        features: activeSheet.DrawingNotes.LeaderNotes,
                        funcGetFeatureName: delegate (object note) { return (note as LeaderNote).Text ?? string.Empty; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);

                    _FindIn(
                        features: activeSheet.DrawingNotes.GeneralNotes,
                        funcGetFeatureName: delegate (object note) { return (note as GeneralNote).Text ?? string.Empty; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);
                }
            }
            catch (Exception ex)
            {
                LoggerService.Get("ObjectFinderUtility")
                    .LogWarning(ex, "Exception while finding drawing notes in active sheet");
            }
        }

        /// <summary>
        /// Finds drawing revision tables in the active drawing sheet.
        /// </summary>
        private static void _FindDrawingRevisionTables(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            try
            {
                Sheet activeSheet = drawingDoc.ActiveSheet;
                if (activeSheet != null && activeSheet.RevisionTables != null)
                {
                    // Revision tables have no Name here, so their Title is matched.
                    _FindIn(
                        features: activeSheet.RevisionTables,
                        funcGetFeatureName: delegate (object table) { return (table as RevisionTable).Title ?? string.Empty; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);
                }
            }
            catch (Exception ex)
            {
                LoggerService.Get("ObjectFinderUtility")
                    .LogWarning(ex, "Exception while finding revision tables in active sheet");
            }
        }

        /// <summary>
        /// Finds drawing revision clouds in the active drawing sheet.
        /// </summary>
        private static void _FindRevisionClouds(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            try
            {
                Sheet activeSheet = drawingDoc.ActiveSheet;
                if (activeSheet != null && activeSheet.RevisionClouds != null)
                {
                    // Revision clouds are matched by Name, and only on the active sheet.
                    _FindIn(
                        features: activeSheet.RevisionClouds,
                        funcGetFeatureName: delegate (object cloud) { return (cloud as RevisionCloud).Name; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);
                }
            }
            catch (Exception ex)
            {
                LoggerService.Get("ObjectFinderUtility")
                    .LogWarning(ex, "Exception while finding revision clouds in active sheet");
            }
        }

        /// <summary>
        /// Finds drawing dimensions in the active drawing sheet.
        /// </summary>
        private static void _FindDrawingDimensions(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            try
            {
                Sheet activeSheet = drawingDoc.ActiveSheet;
                if (activeSheet != null && activeSheet.DrawingDimensions != null)
                {
                    // Dimensions are matched by their displayed text; a null Text object gives
                    // null, which _MatchesName tests as "".
                    _FindIn(
                        features: activeSheet.DrawingDimensions,
                        funcGetFeatureName: delegate (object dim) { return (dim as DrawingDimension).Text?.Text; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);
                }
            }
            catch (Exception ex)
            {
                LoggerService.Get("ObjectFinderUtility")
                    .LogWarning(ex, "Exception while finding drawing dimensions in active sheet");
            }
        }

        /// <summary>
        /// Finds parts lists in the active drawing sheet.
        /// </summary>
        private static void _FindPartsLists(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            try
            {
                Sheet activeSheet = drawingDoc.ActiveSheet;
                if (activeSheet != null && activeSheet.PartsLists != null)
                {
                    // Parts lists are matched by Title, with null turned into "".
                    _FindIn(
                        features: activeSheet.PartsLists,
                        funcGetFeatureName: delegate (object list) { return (list as PartsList).Title ?? string.Empty; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);
                }
            }
            catch (Exception ex)
            {
                LoggerService.Get("ObjectFinderUtility")
                    .LogWarning(ex, "Exception while finding part lists in active sheet");
            }
        }

        /// <summary>
        /// Finds hole tables in the active drawing sheet.
        /// </summary>
        private static void _FindHoleTables(
            DrawingDocument drawingDoc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            try
            {
                Sheet activeSheet = drawingDoc.ActiveSheet;
                if (activeSheet != null && activeSheet.HoleTables != null)
                {
                    // Hole tables are matched by Title, with null turned into "".
                    _FindIn(
                        features: activeSheet.HoleTables,
                        funcGetFeatureName: delegate (object table) { return (table as HoleTable).Title ?? string.Empty; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);
                }
            }
            catch (Exception ex)
            {
                LoggerService.Get("ObjectFinderUtility")
                    .LogWarning(ex, "Exception while finding hole tables in active sheet");
            }
        }

        /// <summary>
        /// Finds surface bodies from work surfaces in a work surface collection.
        /// </summary>
        private static void _FindSurfaceBodies(
            WorkSurfaces workSurfaces,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Work surfaces are not matched directly; the body held in _SurfaceBody is matched and
            // added.
            foreach (WorkSurface workSurface in workSurfaces)
            {
                SurfaceBody surfaceBody = workSurface._SurfaceBody;
                // Work surfaces with no body are skipped.
                if (surfaceBody != null)
                {
                    if (_MatchesName(surfaceBody.Name, namePatterns))
                        foundObjects.Add(surfaceBody);
                }
            }
        }

        /// <summary>
        /// Finds solid bodies in a surface body collection.
        /// </summary>
        private static void _FindSolidBodies(
            SurfaceBodies surfaceBodies,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Every body in the given SurfaceBodies collection is matched by Name.
            _FindIn(
                features: surfaceBodies,
                funcGetFeatureName: delegate (object sb) { return (sb as SurfaceBody).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds faces in part components.
        /// </summary>
        private static void _FindFaces(
            PartComponentDefinition partDef,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Faces from the definition's bodies are searched first, then faces from work-surface
            // bodies.
            foreach (SurfaceBody surfaceBody in partDef.SurfaceBodies)
            {
                // Face.InternalName is the matched string, so patterns must target internal names
                // rather than labels.
                _FindIn(
                    features: surfaceBody.Faces,
                    funcGetFeatureName: delegate (object face) { return (face as Face).InternalName; },
                    namePatterns: namePatterns,
                    foundObjects: foundObjects);
            }

            // Also search faces in work surfaces
            foreach (WorkSurface workSurface in partDef.WorkSurfaces)
            {
                SurfaceBody surfaceBody = workSurface._SurfaceBody;
                if (surfaceBody != null)
                {
                    // Work-surface faces use the same InternalName matching as body faces.
                    _FindIn(
                        features: surfaceBody.Faces,
                        funcGetFeatureName: delegate (object face) { return (face as Face).InternalName; },
                        namePatterns: namePatterns,
                        foundObjects: foundObjects);
                }
            }
        }

        /// <summary>
        /// Finds faces in assembly occurrences.
        /// </summary>
        private static void _FindFacesInOccurrences(
            IEnumerable occurrences,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Guards the recursive call, in case SubOccurrences is null.
            if (occurrences == null)
                return;

            foreach (ComponentOccurrence occurrence in occurrences)
            {
                // Failures are handled per occurrence. Faces already added by a failing occurrence
                // stay in the list, its sub-occurrences are not searched, and its siblings still
                // are.
                try
                {
                    // Only part occurrences hold faces directly
                    if (occurrence.DefinitionDocumentType == DocumentTypeEnum.kPartDocumentObject)
                    {
                        // The part's own definition is searched, so two occurrences of the same
                        // part each trigger a search of that definition.
                        if (occurrence.Definition is PartComponentDefinition partDef)
                        {
                            _FindFaces(partDef, namePatterns, foundObjects);
                        }
                    }

                    // Recursively search sub-occurrences
                    if (occurrence.SubOccurrences != null && occurrence.SubOccurrences.Count > 0)
                    {
                        // Assembly occurrences add no faces themselves but are walked here to
                        // reach the parts nested below them.
                        _FindFacesInOccurrences(occurrence.SubOccurrences, namePatterns, foundObjects);
                    }
                }
                catch (Exception ex)
                {
                    // Log at warning level so it's clearer when occurrences are skipped or cause errors
                    LoggerService.Get("ObjectFinderUtility")
                        .LogWarning(ex, "Exception while searching for faces in occurrence: {OccurrenceName}", occurrence?.Name ?? "Unknown");
                }
            }
        }

        /// <summary>
        /// Finds planar sketches in a planar sketch collection.
        /// </summary>
        private static void _FindPlanarSketches(
            PlanarSketches sketches,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Sketches are read as PlanarSketch and matched by Name.
            _FindIn(
                features: sketches,
                funcGetFeatureName: delegate (object sketch) { return (sketch as PlanarSketch).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds 3D sketches in a 3D sketch collection.
        /// </summary>
        private static void _FindSketch3D(
            Sketches3D sketches,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // 3D sketches are read as Sketch3D and matched by Name.
            _FindIn(
                features: sketches,
                funcGetFeatureName: delegate (object sketch) { return (sketch as Sketch3D).Name; },
                namePatterns: namePatterns,
                foundObjects: foundObjects);
        }

        /// <summary>
        /// Finds objects in the document browser tree recursively.
        /// </summary>
        private static void _FindObjectsInBrowser(
            Document doc,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            try
            {
                // Guard against null BrowserPanes to avoid NullReferenceException in callers
                if (doc.BrowserPanes == null || doc.BrowserPanes.Count == 0)
                    return;

                // Only the active pane is searched, while _FindClientBrowserNodeDefinitions walks
                // every pane.
                BrowserPane activePane = doc.BrowserPanes.ActivePane;
                if (activePane == null)
                    return;

                BrowserNode topNode = activePane.TopNode;
                if (topNode == null)
                    return;

                // _SearchBrowserNode has no handler of its own, so any exception in the tree ends
                // the whole search here and keeps the objects found so far.
                _SearchBrowserNode(topNode, namePatterns, foundObjects);
            }
            catch (Exception ex)
            {
                // The failure is only logged; FindObjects then returns whatever was collected.
                LoggerService.Get("ObjectFinderUtility").LogWarning(ex, "Browser search failed");
            }
        }

        /// <summary>
        /// Recursively searches browser nodes for objects matching pattern.
        /// </summary>
        private static void _SearchBrowserNode(
            BrowserNode browserNode,
            List<Regex> namePatterns,
            List<object> foundObjects)
        {
            // Guards the recursive calls for folders whose BrowserNode is null.
            if (browserNode == null)
                return;

            // Check if this node's object matches
            if (_MatchesName(browserNode.BrowserNodeDefinition.Label, namePatterns))
            {
                // A node matches on its definition's Label, but the native object behind it is
                // what gets added.
                object obj = null;
                // A node whose NativeObject can't be read, or is null, is left out, but its
                // children are still searched below.
                try { obj = browserNode.NativeObject; } catch { }
                if (obj != null)
                {
                    // Nothing is deduplicated, so an object shown under several nodes can appear
                    // several times.
                    foundObjects.Add(obj);
                }
            }

            // Search sub-folders
            if (browserNode.BrowserFolders != null && browserNode.BrowserFolders.Count > 0)
            {
                // Sub-folders are searched before child nodes, which fixes the order of the
                // results.
                foreach (BrowserFolder subFolder in browserNode.BrowserFolders)
                {
                    _SearchBrowserNode(subFolder.BrowserNode, namePatterns, foundObjects);
                }
            }

            // Search child nodes
            if (browserNode.BrowserNodes != null && browserNode.BrowserNodes.Count > 0)
            {
                foreach (BrowserNode childNode in browserNode.BrowserNodes)
                {
                    // The recursion has no depth limit; it follows the browser tree as deep as it
                    // goes.
                    _SearchBrowserNode(childNode, namePatterns, foundObjects);
                }
            }
        }
    }
}
