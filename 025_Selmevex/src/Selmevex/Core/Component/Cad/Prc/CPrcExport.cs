/*
 * Exports CAD assemblies and parts to PRC through native A3D structures. View definitions are
 * added to occurrences depth-first, and part geometry is built from bodies or from mesh data.
 * Per-face lookup tables, keyed by part ID and face index, let a native B-rep traversal call back
 * into this instance and map face indices back to their original data. Supplemental geometry,
 * section caps and PMI annotations are split into representation items or markup by fixed
 * predicates before export.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using Selmevex.Core.Component.Primitives;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Formats;
using Selmevex.Core.Framework.Kernel;
using Selmevex.Core.Framework.Logging;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.NativeImplementers;
using Selmevex.Core.Framework.Primitives;
using Selmevex.Core.Framework.Primitives.Mesh;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Graphics;
using Selmevex.Core.Framework.Utility.Math;
using Selmevex.Core.Framework.Views;
using Native.Selmevex.UsrDef;

namespace Selmevex.Core.Component.Cad.Prc {
    public partial class CPrcExport  {

        Dictionary<int,List<DictionaryEntry>> attributeData;
        Dictionary<CoreEntityId, Color4f> faceToColorMap;
        Dictionary<CoreEntityId, int> faceToIndexMap;

        /// <summary>
        /// Face export records, read by LookupFaceData under the key partId * 100000 + faceIndex.
        /// </summary>
        Dictionary<uint, FaceExportData> exportFacesMap;
        MapMap< int, int, uint> exportFacesIndexMap;
        /// <summary>
        /// Part whose faces the current native traversal belongs to; set just before
        /// TraverseAllBrepFaces runs.
        /// </summary>
        int currentPartId;

        ICadProduct product;
        ICadGdtAnnotation[] allGdtAnnotations;
        BBox geometryAndGdtBbox;
        BBox geometryOnlyBbox;

        /// <summary>
        /// Recurses into each referenced assembly before adding that assembly's own views, so the
        /// deepest occurrences get their views first. Deleted instances and instances with no
        /// referenced assembly are skipped.
        /// </summary>
        unsafe void CreatePrcViewDefinitions(ICadAssembly inCadAssembly, PrcExportOptions exportOptions, ProgressTracker progressTracker) {
            foreach (var inCadInstance in inCadAssembly.Instances) {
                if (inCadInstance.IsDeleted)
                    continue;

                if (inCadInstance.ReferencedAssembly != null) {
                    var pOccData = CPrcInterop.GetOccurrenceDataFromSaveData(inCadInstance.ReferencedAssembly.Id);
                    // With no occurrence data, the error is logged and the subtree is not visited,
                    // so views below it are not exported either.
                    if (pOccData == null) {
                        LoggingDocument.Instance.Log(LoggingLevel.Error, "Error",
                               "Can't add views to Instance" + inCadInstance.PublishedName + "(" + inCadInstance.Id + "), no Entity found");
                    } else {
                        CreatePrcViewDefinitions(inCadInstance.ReferencedAssembly, exportOptions, progressTracker);
                        IEnumerable<INamedView> views = inCadInstance.ReferencedAssembly.ViewsNotDeleted;
                        ICadDocument cadDocument = inCadInstance.OwnerCadDoc;
                        CPrcInterop.AddViewsToOccurrence(cadDocument, pOccData, views);
                    }
                }
            }

            // Keeps this exporter reachable until the native view calls above have returned.
            GC.KeepAlive(this);
        }

        #region -- Error Code Lookup ---
        /// <summary>
        /// Known A3D and exporter codes map to fixed text. Any other value falls through to the
        /// generic format, so -5 yields "A3DLib error: -5".
        /// </summary>
        static string FetchA3DlibErrorCore(int iRet) {
            switch (iRet) {
                case -1:        return "A3D_ERROR";
                case -10:       return "A3D_ALLOC_FATAL_ERROR";

                case -100:      return "A3D_INVALID_DATA_STRUCT_SIZE";
                case -101:      return "A3D_INVALID_DATA_STRUCT_NULL";
                case -102:      return "A3D_INVALID_ENTITY_NULL";
                case -103:      return "A3D_INVALID_ENTITY_TYPE";
                case -104:      return "A3D_INVALID_FILE_FORMAT";

                case -200:      return "A3D_INITIALIZE_ALREADY_CALLED";
                case -201:      return "A3D_INITIALIZE_NOT_CALLED";
                case -202:      return "A3D_INITIALIZE_BAD_VALUES";
                case -203:      return "A3D_INITIALIZE_CANNOT_ACCESS_ACROBAT_ENV";
                case -204:      return "A3D_INITIALIZE_CANNOT_ACCESS_ACROBAT_3D";

                case -300:      return "A3D_LOAD_INITIALIZATION_FAILURE";
                case -301:      return "A3D_LOAD_CANNOT_OPEN_FILE";
                case -302:      return "A3D_LOAD_READING_ERROR";
                case -303:      return "A3D_LOAD_BUILD_ERROR";
                case -307:      return "A3D_LOAD_EMPTY_FILE";

                case -400:      return "A3D_WRITE_ERROR";
                case -666:      return "A3D_EXCEPTION";

                case -19990:    return "Cannot locate Acrobat 9.0 InstallPath";
                case -19991:    return "No part definitions were created";
                case -19992:    return "No occurrences were created";
                case -19993:    return "Unexpected exception saving 3D data. In the export preferences, try setting Brep Compress to OFF.";
            }

            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "A3DLib error: {0}", iRet);
        }
        #endregion

        /// <summary>
        /// Bodies take precedence over raw geometry. A part with neither leaves iRet at 0, which
        /// the caller sees as success with nothing built.
        /// </summary>
        unsafe int BuildPartData(ICadPart part, PrcExportOptions exportOptions, A3DAsmProductOccurrenceData* partData) {
            int iRet = 0;

            //Geometric items
            if (part.BodiesCount > 0) {
                iRet = BuildPartMeshFromBodies(part, exportOptions, partData);
            } 
            else if (part.HasGeometry) {
                iRet = BuildPartMeshData(part, exportOptions, partData);
            }

            return iRet;
        }

        /// <summary>
        /// Records each face's shown color and PID under the original part's ID, then recolors the
        /// copy's face with a color derived from its sequential index.
        /// </summary>
        void ConstructBrepFaceLookupData(ICadPart copyCadPart, int originalPartId) {
            int newFaceIndex = 0;
            foreach (var face in copyCadPart.GetFaces()) {
                FaceExportData faceData = new FaceExportData();
                faceData.trueColor = face.ShownColor;
                faceData.facePid = face.FacePid;
                // This out-of-range index makes ShouldRemapFacesIndices reject remapping for any
                // part whose entries come from here.
                faceData.newFaceIndex = 999999999;
                InsertFaceDataIntoMap(newFaceIndex, originalPartId, faceData);

                Color4f hijackColor = CPrcUtil.GetHijackColorFromIndex(newFaceIndex);
                face.Color = hijackColor;
                face.HasColorAttribute = true;

                newFaceIndex++;
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Unlike the B-rep variant, this keeps colors untouched, stores no true color and keys
        /// entries by the copy's own ID. Each new index equals the face's position, so lookups
        /// return the identity mapping.
        /// </summary>
        void ConstructMeshFaceLookupData(ICadPart copyCadPart) {
            int newFaceIndex = 0;
            foreach (var face in copyCadPart.GetFaces()) {
                FaceExportData faceData = new FaceExportData();
                faceData.trueColor = null;
                faceData.facePid = face.FacePid;
                faceData.newFaceIndex = newFaceIndex;

                InsertFaceDataIntoMap(newFaceIndex, copyCadPart.Id, faceData);
                newFaceIndex++;
            }

            GC.KeepAlive(this);
        }

        unsafe void TraverseFaceLookupData(A3DAsmProductOccurrenceData* poData, ICadPart part) {
            //We ensure that no extraneous calls to TraverseFace will get through by
            //keeping track of the ID value of the context in which we were called.
            currentPartId = part.Id;
            // The native walk calls StaticTraverseFaceColor for every B-rep face and passes this
            // instance back as the context object.
            CPrcUtil.TraverseAllBrepFaces(poData, this, &StaticTraverseFaceColor);
        }

        FaceExportData LookupFaceData(int faceIndex, int partId) {
            // The key stays unique per part only while faceIndex is below 100000. For example,
            // part 3, face 7 gives 300007.
            uint lookupKey = (uint)((partId * 100000) + faceIndex);
            Dictionary<uint, FaceExportData> map = exportFacesMap;
            if (map != null) {
                if (map.ContainsKey(lookupKey)) {
                    FaceExportData faceData = exportFacesMap[lookupKey];
                    GC.KeepAlive(this);
                    return faceData;
                }
            }

            GC.KeepAlive(this);
            return null;
        }

        /// <summary>
        /// True only when partId is positive, every looked-up index lies in [0, FaceCount) and the
        /// mapped indices sum to 0 + 1 + ... + (n - 1). For example, three faces mapped to 2, 0, 1
        /// sum to 3, which matches 0 + 1 + 2.
        /// </summary>
        bool ShouldRemapFacesIndices(IPartMesh mesh, int partId) {
            bool shouldInvert = false;

            if (partId > 0) {
                int numOfFaces = mesh.FaceCount;
                shouldInvert = true;

                int actualSumOfIndices = 0;
                int expectedSumOfIndices = 0;
                int i = 0;

                for (i = 0; (i < numOfFaces) && (shouldInvert); i++) {
                    int newFaceIndex = i;

                    // Faces with no record keep their own index, so a part with no entries passes
                    // both checks.
                    FaceExportData faceData = LookupFaceData(i, partId);
                    if (faceData != null) {
                        newFaceIndex = faceData.newFaceIndex;
                    }

                    if (newFaceIndex < 0 || newFaceIndex >= numOfFaces)
                        shouldInvert = false;

                    actualSumOfIndices += i;
                    expectedSumOfIndices += newFaceIndex;
                }

                // A mesh with zero faces leaves both sums at 0, so a positive partId still returns
                // true.
                if (shouldInvert && (actualSumOfIndices == expectedSumOfIndices))
                    shouldInvert = true;
                else
                    shouldInvert = false;
            }

            return shouldInvert;
        }

        /// <summary>
        /// Falls back to the old index when no record exists.
        /// </summary>
        int GetNewFaceIndex(int oldFaceIndex, int partId) {
            FaceExportData faceData = LookupFaceData(oldFaceIndex, partId);

            if (faceData != null)
                return faceData.newFaceIndex;

            return oldFaceIndex;
        }

        /// <summary>
        /// Trampoline whose address is handed to native code. If the context object is not a
        /// CPrcExport, the as-cast yields null and the call throws.
        /// </summary>
        static unsafe void StaticTraverseFaceColor(object thisObject, void* face, void* topoBrepData, uint newFaceIndex) {
            (thisObject as CPrcExport).TraverseFaceColor(face, topoBrepData, newFaceIndex);
        }

        /// <summary>
        /// Runs in this fixed order: rep-item supplemental geometry, then markup annotations, then
        /// annotations as supplemental geometry. Their return values are ignored and 0 is always
        /// returned.
        /// </summary>
        unsafe int ExportGdtAndSupplementalGeometry(A3DAsmProductOccurrenceData* occurrenceData, ICadDagComponent component, PrcExportOptions exportOptions) {
            ExportSuppGeomOnComponent(occurrenceData, component, exportOptions);
            ExportPmiAnnotations(occurrenceData, component, exportOptions);
            ExportPmiAnnotationsAsSuppGeom(occurrenceData, component, exportOptions);
            return 0;
        }

        /// <summary>
        /// ShowOnTop geometry becomes markup. The companion predicate below is its exact
        /// complement, so each item lands in exactly one group.
        /// </summary>
        static bool SuppGeomShouldBeExportedAsMarkup(ICadSupplementalGeometry sg) {
            return sg.VisualRepresentation.ShowOnTop;
        }

        static bool SuppGeomShouldBeExportedAsRepItem(ICadSupplementalGeometry sg) {
            return !sg.VisualRepresentation.ShowOnTop;
        }

        /// <summary>
        /// Only Notes and Balloons become representation items, and every other GDT type goes to
        /// markup.
        /// </summary>
        static bool PmiAnnotationShouldBeExportedAsRepItem(ICadGdtAnnotation gdt) {
            return (gdt.GdtType == GdtType.Note || gdt.GdtType == GdtType.Balloon);
        }

        static bool PmiAnnotationShouldBeExportedAsMarkup(ICadGdtAnnotation gdt) {
            return (!PmiAnnotationShouldBeExportedAsRepItem(gdt));
        }

        /// <summary>
        /// Only non-deleted geometry not shown on top is exported, and it is labelled "DATUM" for
        /// readers.
        /// </summary>
        unsafe int ExportSuppGeomOnComponent(A3DAsmProductOccurrenceData* occurrenceData, ICadDagComponent component, PrcExportOptions exportOptions) {
            Predicate<ICadSupplementalGeometry> predicate = new Predicate<ICadSupplementalGeometry>(SuppGeomShouldBeExportedAsRepItem);
            ICadSupplementalGeometry[] suppGeomArray = Array.FindAll(component.SupplementalGeometryNotDeletedAsArray, predicate);

            GC.KeepAlive(this);
            return ExportSupplementalGeometry(occurrenceData, suppGeomArray, "DATUM", exportOptions);
        }

        unsafe void ExportSectionCapsOnViews(A3DAsmProductOccurrenceData* occurrenceData, ICadDocument cadDocument, PrcExportOptions exportOptions) {
            List<ICadSupplementalGeometry> geomList = new List<ICadSupplementalGeometry>();

            // Imported views are collected before user-defined views, which fixes the export order
            // of their caps.
            foreach (var importedView in cadDocument.GetProduct().ImportedViews) {
                foreach (var sg in importedView.SectionCapGeometry) {
                    geomList.Add(sg);
                }
            }

            foreach (var userView in cadDocument.GetProduct().UserDefinedViews) {
                foreach (var sg in userView.SectionCapGeometry) {
                    geomList.Add(sg);
                }
            }

            string nameForReader = "SECTION CAPS";
            ICadSupplementalGeometry[] suppGeomArray = geomList.ToArray();
            // Every cap goes out as one group, and the returned status is discarded.
            ExportSupplementalGeometry(occurrenceData, suppGeomArray, nameForReader, exportOptions);

            GC.KeepAlive(this);
        }

        unsafe int CreatePrimitiveMarkupFromSupplementalGeometry(ICadSupplementalGeometry sg, void** ppAnnotItem, PrcExportOptions exportOptions) {
            FormatId layerNameId = FormatId.InvalidId;
            // No annotation source, the NotAnnotationYet type and an invalid layer ID mark this as
            // plain supplemental geometry rather than PMI.
            int iRet = CreatePrimitiveMarkup(sg, null, GdtType.NotAnnotationYet, layerNameId, ppAnnotItem, exportOptions);

            GC.KeepAlive(this);
            return iRet;
        }
    }
}
