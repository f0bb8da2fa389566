/*
 * Static helpers for CAD documents. Most public methods take a source ICadDocument, make a shallow
 * copy of its product and restructure that copy: they collapse flagged assemblies into single mesh
 * parts, rotate the root instances, regroup parts into per-layer folders or split multicolored
 * meshes. They then copy views and other data across and return the copy. CollapsePartBodies and
 * CorrectInstancingOfAssemblies instead change the given document in place. The copy methods share
 * one order: rebuild the occurrence tree after instance references change, and only then reapply
 * the override color map or walk occurrences. The rest are plain helpers for reference paths,
 * persistent ids, window size and versioned file names.
 */
using Selmevex.Core.Component.Cad.Implementation.FormatUtility.Interface;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.DynamicObjectModel;
using Selmevex.Core.Framework.Primitives.Mesh;
using Selmevex.Core.Framework.Utility.Math;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Selmevex.Core.Framework.Publications;
using Selmevex.Core.Framework.Publications.Options;
using Selmevex.Core.Framework.Documents.States;
using Selmevex.Core.Framework.Fingerprints;
using Selmevex.Core.Framework.Utility.Wireframe;
using Selmevex.Core.Framework.Primitives;
using Selmevex.Core.Framework.Utility;
using System.Collections;

namespace Selmevex.Core.Component.Cad.Implementation.FormatUtility
{
    public static class FormatHelpers
    {
        #region Content Library UpConvert10_0 - External Interface

        /// <summary>
        /// Executable name that IsNXReadLicensed appends directly to the root path.
        /// </summary>
        public const string nxTranslatorName = "CoreNXOpenTranslator.exe";

        /// <summary>
        /// Read again from CoreFileUtility on every access; it is joined to the executable name
        /// with no separator added, so the path must already end in one for the check to match.
        /// </summary>
        public static string nxTranslatorExeLocation => CoreFileUtility.GetRootPath();


        /// <summary>
        /// Licensing is judged only by whether the translator executable exists at the root path;
        /// nothing else is queried.
        /// </summary>
        public static bool IsNXReadLicensed()
        {
            return File.Exists(nxTranslatorExeLocation + nxTranslatorName);
        }

        #endregion Content Library UpConvert10_0 - External Interface

        #region Some geometry stuff
        /// <summary>
        /// Half-width of the visible window at the target distance: distance × sin(fov / 2), with
        /// fov in radians as Math.Sin expects. Example: distance 10 and fov π/2 give 10 × sin(π/4)
        /// ≈ 7.07.
        /// </summary>
        public static float CalcWindowSize(float targetDistance, float fieldOfView)
        {
            float result = (float)(targetDistance * Math.Sin(fieldOfView * 0.5));
            return result;
        }
        #endregion Some geometry stuff

        /// <summary>
        /// Only strings containing the marker are parsed. The string is split on a separator, the
        /// last segment is taken and cut before ".part", or failing that before the first ";".
        /// Example: a last segment of "bracket.part;1" yields "bracket". When nothing is found, the
        /// fixed text below is returned instead of an empty string. A null argument throws at
        /// Contains.
        /// </summary>
        public static string GetPartNameFromJtkDesignGroupReferencePath(string jtkDesignGroupReferencePathAsString)
        {
            string result = "";
            if (jtkDesignGroupReferencePathAsString.Contains("$$NGID<chain>=\"JT_PROP_NAME\""))
            {
                // "\\0" is a backslash followed by the digit zero, not a null character;
                // RemoveEmptyEntries drops the empty pieces left between adjacent separators.
                var parts = jtkDesignGroupReferencePathAsString.Split(new[] { "\\0" }, StringSplitOptions.RemoveEmptyEntries);
                // A single segment means no separator was present, so the result stays empty and
                // the fallback text is used.
                if (parts.Length > 1)
                {
                    var lastIndex = parts.Length - 1;
                    var indexOfPartDot = parts[lastIndex].IndexOf(".part");
                    // The test is > 0 rather than >= 0, so a segment that begins with ".part" or
                    // ";" falls through and never gives an empty name.
                    if (indexOfPartDot > 0)
                    {
                        result = parts[lastIndex].Substring(0, indexOfPartDot);
                    }
                    else
                    {
                        var indexOfSemiColon = parts[lastIndex].IndexOf(";");
                        if (indexOfSemiColon > 0)
                        {
                            result = parts[lastIndex].Substring(0, indexOfSemiColon);
                        }
                    }
                }
            }
            // Covers a missing marker, a single segment, and a last segment with no usable
            // delimiter.
            if (string.IsNullOrEmpty(result))
            {
                result = "FailedToFindPartNameInReferencePath";
            }
            return result;
        }

        /// <summary>
        /// Returns 0 for null or empty and -1 when there are fewer than three comma-separated
        /// fields. Otherwise it parses the third field with invariant culture. The split is capped
        /// at three, so "a,b,42" gives 42, while "a,b,4,5" leaves "4,5" as the third field and
        /// Convert.ToInt32 throws a FormatException.
        /// </summary>
        public static int GetCadIdFromPersistentId(string pid)
        {
            if (string.IsNullOrEmpty(pid))
                return 0;

            string[] tokens = pid.Split(new[] { "," }, 3, StringSplitOptions.None);
            if (tokens.Length != 3)
                return -1;
            
            int id = Convert.ToInt32(tokens[2], System.Globalization.CultureInfo.InvariantCulture);
            return id;
        }

        /// <summary>
        /// Collapses every assembly flagged CollapseOnExport into one mesh part and merges part
        /// bodies. It then re-derives occurrences and restores override colors, views, animations
        /// and process planning from the source. Null input returns null.
        /// </summary>
        public static ICadDocument CopyAndCollapseAssemblies(ICadDocument cadDocument)
        {
            if (cadDocument == null)
                return null;

            // The source tree is rebuilt first so the captured color map matches the current
            // structure of the source occurrences.
            cadDocument.GetProduct().RebuildOccurrenceTree();
            var sourceColorMap = cadDocument.GetProduct().GetOccurrenceOverrideColorMap();

            var copyDocument = cadDocument.GetProduct().ShallowCopy(false);

            var copyProduct = copyDocument.GetProduct();
            // ToArray fixes the set before the loop, because CollapseAssembly removes assemblies
            // from this same product.
            var assembliesToCollapse = copyProduct.Assemblies.Where(a => a.CollapseOnExport).ToArray();
            foreach (var assembly in assembliesToCollapse)
            {
                CollapseAssembly(copyDocument, assembly);
                assembly.CollapseOnExport = false;
            }

            // Bodies are merged and the tree rebuilt before any occurrence-based step, so those
            // steps see the final structure.
            CollapsePartBodies(copyDocument);
            copyProduct.RebuildOccurrenceTree();

            // Must follow the rebuild, since it walks copyProduct.Occurrences.
            SupportLegacyStylePartsWithoutBodies(copyDocument, copyProduct);

            // Colors captured from the source before copying are applied to the rebuilt
            // occurrences of the copy.
            copyProduct.ApplyOccurrenceOverrideColorMap(sourceColorMap);

            // Views are copied from the source, and their occurrence fingerprints are remapped to
            // the matching occurrences of the copy.
            CopyUserDefinedViews(cadDocument, copyDocument);
            cadDocument.GetProduct().CopyAnimationSequencesForCollapse(copyDocument);
            // The planning data is replaced by a version fixed up against the collapsed copy
            // product.
            copyProduct.ProcessPlanning = copyProduct.ProcessPlanning.CopyAndFixupForCollapse(copyProduct);
            return copyDocument;
        }

        /// <summary>
        /// Gives each part occurrence whose part has no bodies an id from AllocateNewId, stored on
        /// that occurrence. The Where query runs lazily as the loop enumerates it.
        /// </summary>
        private static void SupportLegacyStylePartsWithoutBodies(ICadDocument copyDocument, ICadProduct copyProduct)
        {
            var legacyStylePartOccurrences = copyProduct.Occurrences.OfType<ICadPartOccurrence>().Where(o => o.ReferencedPart.BodiesCount == 0);
            foreach (var occurrence in legacyStylePartOccurrences)
                occurrence.BodyOccurrenceIdToSupportLegacyStylePartOccurrence = copyDocument.AllocateNewId();
        }

        /// <summary>
        /// Works in place. Each part with bodies is deep-copied, the copy's bodies are collapsed
        /// into the part itself, and every non-deleted instance that referenced the old part is
        /// pointed at the new one. Deleted instances keep their old reference.
        /// </summary>
        public static void CollapsePartBodies(ICadDocument cadDocument)
        {
            if (cadDocument == null)
                return;

            var product = cadDocument.GetProduct();
            // Snapshot so the loop works on a fixed list while new parts are created by DeepCopy.
            var partsWithBodies = product.Parts.Where(a => a.BodiesCount > 0).ToArray();
            foreach (var oldPart in partsWithBodies)
            {
                var newPart = oldPart.DeepCopy(cadDocument, false, oldPart.Name, oldPart.PublishedName, oldPart.ActionId, true, true);
                newPart.CollapseBodiesToPart();

                // Every instance is scanned once per part, so the cost grows as parts × instances.
                foreach (var instance in cadDocument.GetProduct().Instances)
                {
                    if (!instance.IsDeleted && instance.ReferencedEntity.Equals(oldPart))
                    {
                        instance.ReferencedEntity = newPart;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a copy in which each root-level instance transform is multiplied by a rotation
        /// built from the X unit vector and the Z unit vector passed as sourceY. Only root
        /// instances change; everything below them inherits the rotation through the hierarchy.
        /// Null input returns null.
        /// </summary>
        public static ICadDocument CopyAndRotate90AboutX(ICadDocument cadDocument)
        {
            if (cadDocument == null)
                return null;

            var sourceColorMap = cadDocument.GetProduct().GetOccurrenceOverrideColorMap();

            var copyDocument = cadDocument.GetProduct().ShallowCopy(false);

            var sourceX = new Vector3d(1.0, 0.0, 0.0);
            var sourceY = new Vector3d(0.0, 0.0, 1.0);

            var rot90AboutX = new Matrix4x4();
            rot90AboutX.SetRotations(sourceX, sourceY);

            foreach (var rootInstance in copyDocument.GetProduct().RootAssembly.Instances)
            {
                // The rotation is the right-hand operand of Multiply, applied on top of the
                // instance's existing transform.
                rootInstance.SetTransform(rootInstance.Transform.Multiply(rot90AboutX));
            }

            // Rebuild before reapplying colors so the color map sees the rotated occurrences.
            copyDocument.GetProduct().RebuildOccurrenceTree();

            copyDocument.GetProduct().ApplyOccurrenceOverrideColorMap(sourceColorMap);

            CopyUserDefinedViews(cadDocument, copyDocument);
            cadDocument.GetProduct().CopyAnimationSequencesForCollapse(copyDocument);
            return copyDocument;
        }

        /// <summary>
        /// Flattens the copy. Every non-deleted part occurrence becomes a direct instance of its
        /// part, carrying the occurrence's fully resolved transform, under one folder assembly per
        /// layer. Parts with a null or empty layer go to "Unassigned Layer". Folders hang under
        /// RootComponentForExport when it is an assembly, otherwise under RootAssembly. Assembly
        /// occurrences produce nothing.
        /// </summary>
        public static ICadDocument CopyAndRestructureByLayer(ICadDocument cadDocument)
        {
            if (cadDocument == null)
                return null;

            const string emptyLayerName = "Unassigned Layer";

            var copyDocument = cadDocument.GetProduct().ShallowCopy(false);
            var copyProduct = copyDocument.GetProduct();
            // The rebuild and the occurrence snapshot must come before ClearInstances, because the
            // occurrences hold the resolved transforms of the old hierarchy.
            copyProduct.RebuildOccurrenceTree();

            var occurrences = new List<ICadComponentOccurrence>(copyProduct.OccurrencesNotDeleted);

            var folderAssembly = copyProduct.RootAssembly;
            var blah = copyProduct.RootComponentForExport as ICadAssembly;
            if (blah != null)
                folderAssembly = blah;

            // Drops all existing children. CreateNamedAssemblyFolder chooses its parent by the
            // same rule, so the new folders land in this cleared assembly.
            folderAssembly.ClearInstances();

            // Layer name to folder, so each distinct layer gets exactly one folder, created at its
            // first part. Example: layers "A", "", "A" produce folders "A" and "Unassigned Layer",
            // with two instances in "A".
            var layerToAssemblies = new Dictionary<string, ICadAssembly>();
            foreach (var occurrence in occurrences)
            {
                if (occurrence is ICadPartOccurrence)
                {
                    var layer = occurrence.Instance.ReferencedPart.Layer;
                    ICadAssembly parentAssembly;
                    if (string.IsNullOrEmpty(layer))
                    {
                        if (!layerToAssemblies.ContainsKey(emptyLayerName))
                            layerToAssemblies.Add(emptyLayerName, CreateNamedAssemblyFolder(copyProduct, emptyLayerName));
                        parentAssembly = layerToAssemblies[emptyLayerName];
                    }
                    else
                    {
                        if (!layerToAssemblies.ContainsKey(layer))
                            layerToAssemblies.Add(layer, CreateNamedAssemblyFolder(copyProduct, layer));
                        parentAssembly = layerToAssemblies[layer];
                    }

                    var instance = copyProduct.CreateCadInstance();
                    instance.ReferencedEntity = occurrence.Instance.ReferencedPart;
                    // Name and published name both come from the published name of the
                    // occurrence's instance.
                    instance.Name = instance.PublishedName = occurrence.Instance.PublishedName;
                    // World-space transform of the occurrence, since the folder hierarchy above it
                    // no longer matches the original assemblies.
                    instance.SetTransform(occurrence.GetFullyResolvedTransform());

                    parentAssembly.AddInstance(instance);
                }
            }

            copyDocument.GetProduct().RebuildOccurrenceTree();
            return copyDocument;
        }

        /// <summary>
        /// Picks the parent by the same RootComponentForExport-or-RootAssembly rule used in
        /// CopyAndRestructureByLayer, then adds the folder there.
        /// </summary>
        private static ICadAssembly CreateNamedAssemblyFolder(ICadProduct product, string folderName)
        {
            var folderAssembly = product.RootAssembly;
            var blah = product.RootComponentForExport as ICadAssembly;
            if (blah != null)
                folderAssembly = blah;

            var parentAssembly = CreateNamedFolderAssembly(product, folderAssembly, folderName);
            return parentAssembly;
        }

        /// <summary>
        /// Creates an empty assembly plus an instance referencing it, both named folderName, and
        /// attaches the instance to the parent. The assembly is returned so callers can add
        /// instances to it.
        /// </summary>
        private static ICadAssembly CreateNamedFolderAssembly(ICadProduct product, ICadAssembly parentAssembly, string folderName)
        {
            var assembly = product.CreateCadAssembly();
            assembly.Name = assembly.PublishedName = folderName;

            var assemblyInstance = product.CreateCadInstance();
            assemblyInstance.ReferencedEntity = assembly;
            assemblyInstance.Name = assemblyInstance.PublishedName = folderName;

            parentAssembly.AddInstance(assemblyInstance);
            return assembly;
        }

        /// <summary>
        /// For each source view, deep-copies it into the copy document with its id kept, remaps its
        /// occurrence fingerprints, then adds it to the copy product.
        /// </summary>
        private static void CopyUserDefinedViews(ICadDocument cadDocument, ICadDocument copyDocument)
        {
            foreach (var view in cadDocument.GetProduct().UserDefinedViews)
            {
                var viewCopy = view.DeepCopyAndPreserveId(copyDocument);

                CopyCollapsedOccurrences(cadDocument, copyDocument, viewCopy);

                copyDocument.GetProduct().AddUserDefinedView(viewCopy);
            }
        }

        /// <summary>
        /// Gathers the view's shown entities plus the keys of its Placement map. For each
        /// occurrence fingerprint, it finds the source occurrence, then the copy occurrence
        /// matching it, and swaps the fingerprint. Entities with no match stay as they were; an
        /// entity in both collections is handled twice.
        /// </summary>
        private static void CopyCollapsedOccurrences(ICadDocument cadDocument, ICadDocument copyDocument, INamedView copyView)
        {
            // ToList takes a separate list, so the loop runs over a fixed set while
            // ReplaceCollapsedFingerprint changes the view.
            var viewEntities = copyView.EntitiesToShow.ToList();
            viewEntities.AddRange(copyView.Placement.Select(kv => kv.Key));
            foreach (var entity in viewEntities)
            {
                if (entity is OccurrenceFingerprint)
                {
                    var originalOccurrence = cadDocument.GetProduct().FindOccurrenceByFingerprint(entity);
                    var matchingOccurrenceFp = FindMatchingOccurrenceFpAndUpdatePlmId(copyDocument, originalOccurrence);

                    if (matchingOccurrenceFp != null)
                        copyView.ReplaceCollapsedFingerprint(entity, matchingOccurrenceFp);
                }
            }
        }

        /// <summary>
        /// Returns the fingerprint of the copy occurrence that FindMatchingOccurrence pairs with
        /// the source occurrence. It returns null when the source is null or has no match.
        /// </summary>
        private static ICoreFingerprint FindMatchingOccurrenceFpAndUpdatePlmId(ICadDocument copyDocument, ICadComponentOccurrence originalOccurrence)
        {
            if (originalOccurrence == null)
                return null;

            var copyOccurrence = copyDocument.GetProduct().FindMatchingOccurrence(originalOccurrence);
            if (copyOccurrence != null)
                return copyOccurrence.Fingerprint;

            return null;
        }

        /// <summary>
        /// Splits each multicolored part into one part per color. In every assembly, each
        /// non-deleted instance of such a part is flagged deleted and replaced by one instance per
        /// color part, with the same published name and transform. Parts whose split returns
        /// nothing keep their instances. Views are deep-copied into the copy afterwards.
        /// </summary>
        public static ICadDocument CopyAndDivideMeshPartByColors(ICadDocument cadDocument)
        {
            if (cadDocument == null)
                return null;

            // Keyed by the original part Id; the value lists the color parts that replace it.
            var occurrenceMap = new Dictionary<int, List<ICadPart>>();
            var copyDocument = cadDocument.GetProduct().ShallowCopy(false);
            // Snapshot so the loop walks a fixed list while new parts are created.
            var listOfParts = new List<ICadPart>();
            listOfParts.AddRange(copyDocument.GetProduct().Parts);
            foreach (var cadPart in listOfParts)
            {
                if (cadPart.HasMultipleColors)
                {
                    var newPointParts = DivideMeshPartByColors(copyDocument, cadPart);
                    if (newPointParts.Count > 0)
                        occurrenceMap.Add(cadPart.Id, newPointParts);
                }
            }

            foreach (var cadAssy in copyDocument.GetProduct().Assemblies)
            {
                // New instances are gathered and added only after the loop, so Instances is not
                // changed while it is being enumerated.
                var newInstances = new List<ICadInstance>();
                foreach (var cadInstance in cadAssy.Instances)
                {
                    if (!cadInstance.IsDeleted && cadInstance.ReferencedPart != null && occurrenceMap.ContainsKey(cadInstance.ReferencedPart.Id))
                    {
                        var pointParts = occurrenceMap[cadInstance.ReferencedPart.Id];
                        foreach (var pointPart in pointParts)
                        {
                            var newPointPartInstance = copyDocument.GetProduct().CreateCadInstance();
                            newPointPartInstance.PublishedName = cadInstance.PublishedName;
                            newPointPartInstance.SetTransform(cadInstance.Transform);
                            newPointPartInstance.ReferencedEntity = pointPart;
                            newInstances.Add(newPointPartInstance);
                        }
                        // The original instance stays in the assembly but is flagged deleted.
                        cadInstance.IsDeleted = true;
                    }
                }
                foreach(var newInstance in newInstances)
                {
                    cadAssy.AddInstance(newInstance);
                }
            }

            copyDocument.GetProduct().RebuildOccurrenceTree();
            foreach (var view in cadDocument.GetProduct().UserDefinedViews)
            {
                var viewCopy = view.DeepCopy(view.OwnerCadDoc);
                copyDocument.GetProduct().AddUserDefinedView(viewCopy);
            }
            return copyDocument;
        }

        /// <summary>
        /// Splits a part's mesh into one new part per distinct face color. Only parts whose mesh
        /// generation is None are handled; any other part, or a mesh with no faces, gives an empty
        /// list. Example: faces colored red, blue, red produce two meshes and two parts.
        /// </summary>
        private static List<ICadPart> DivideMeshPartByColors(ICadDocument cadDocument, ICadPart multiColoredPart)
        {
            var parts = new List<ICadPart>();
            var meshList = new List<IPartMesh>();

            // An empty list makes the caller leave the part and its instances untouched.
            if (multiColoredPart.GetSharableMesh().GetMeshControls().MeshGeneration != EMeshGeneration.None)
                return parts;

            var spineMesh = multiColoredPart.GetMesh();
            spineMesh.BurnDefaultColorIntoMesh(multiColoredPart.DefaultColor); // Avoids internal null colors which are treated as defaultcolors during QueryFaceColor call in CopyByColor, which then produces extra colors.
            if (spineMesh.FaceCount > 0)
            {
                var colorMesh = new Dictionary<uint, IPartMesh>();
                foreach (var triStripFace in spineMesh.TriStripFaceList)
                {
                    var color = multiColoredPart.GetFaceColor(triStripFace);
                    // Colors are compared by their packed 32-bit value, so two colors count as one
                    // when they pack the same.
                    var meshColor = color.ToUint32();
                    if (!colorMesh.ContainsKey(meshColor))
                    {
                        // Only the first face of each color triggers CopyByColor on the whole
                        // mesh; later faces of that color are skipped.
                        var newMesh = spineMesh.CopyByColor(color);
                        colorMesh.Add(meshColor, newMesh);
                        meshList.Add(newMesh);
                    }
                }

                foreach (var mesh in meshList)
                {
                    var part = NewClonedPart(cadDocument, multiColoredPart);
                    // Same construction as BuildComboMeshPart: generation None and a key from
                    // MakeProcessKey(1e10). Double-sidedness is taken from the source part's
                    // sharable mesh.
                    var meshControls = new MeshControls() { MeshGeneration = EMeshGeneration.None };
                    var key = meshControls.MakeProcessKey(1e10);
                    part.SetMesh(key, mesh, meshControls, 0, multiColoredPart.GetSharableMesh().IsDoubleSided, 0);
                    parts.Add(part);
                }
            }
            return parts;
        }

        /// <summary>
        /// Only the published name is carried over; name, color, layer and attributes of the source
        /// are not copied.
        /// </summary>
        private static ICadPart NewClonedPart(ICadDocument cadDocument, ICadPart sourcePart)
        {
            var cadPart = cadDocument.GetProduct().CreateCadPart();
            cadPart.PublishedName = sourcePart.PublishedName;
            return cadPart;
        }

        /// <summary>
        /// Replaces an assembly with one part built from its merged mesh. A non-root assembly is
        /// removed first and the part reuses its Id, then every non-deleted instance referencing it
        /// is repointed. The root assembly is kept, and its children are replaced by one instance
        /// of the part that carries the root's names. Imported attributes are then copied and
        /// deleted attributes deleted again.
        /// </summary>
        private static void CollapseAssembly(ICadDocument cadDocument, ICadAssembly replaceAssembly)
        {
            bool isLoneAssembly = replaceAssembly.Equals(cadDocument.GetProduct().RootAssembly);
            if (!isLoneAssembly)
                cadDocument.GetProduct().RemoveAssembly(replaceAssembly);

            // keepSameId is true only for a non-root assembly, which by this point has already
            // been removed.
            var substitutePartForAssembly = BuildComboMeshPart(replaceAssembly, cadDocument, !isLoneAssembly);
            if (substitutePartForAssembly != null)
            {
                substitutePartForAssembly.ActionId = replaceAssembly.ActionId; // so that in case the part doesn't get an edge and layer from old paintbrush (i.e. the mesh's data) that it takes from the assembly
                // Bounding box computed from the assembly rather than from the merged mesh.
                substitutePartForAssembly.BBox = replaceAssembly.CalculateBoundingBox(true);
            }

            CopySuppGeomAndGdtFromAssyToPart(replaceAssembly, substitutePartForAssembly);

            // Covers instances in every assembly of the product, not only the parent of this
            // assembly.
            foreach (var instance in cadDocument.GetProduct().Instances)
            {
                if (!instance.IsDeleted && instance.ReferencedEntity.Equals(replaceAssembly))
                {
                    instance.ReferencedEntity = substitutePartForAssembly;
                }
            }

            if (isLoneAssembly)
            {
                var loneAssemblyInstance = cadDocument.GetProduct().CreateCadInstance();
                loneAssemblyInstance.ReferencedEntity = substitutePartForAssembly;
                loneAssemblyInstance.SetTransform(new Matrix4x4());
                loneAssemblyInstance.Name = cadDocument.GetProduct().RootAssembly.Name;
                loneAssemblyInstance.PublishedName = cadDocument.GetProduct().RootAssembly.PublishedName;

                // Clearing before the add leaves the root holding exactly one instance, the new
                // part.
                cadDocument.GetProduct().RootAssembly.ClearInstances();
                cadDocument.GetProduct().RootAssembly.AddInstance(loneAssemblyInstance);
            }

            if (substitutePartForAssembly == null)
                return;

            substitutePartForAssembly.CopyImportedAttributesFromComponent(replaceAssembly);
            foreach (var attributeId in replaceAssembly.DeletedAttributeIds)
                substitutePartForAssembly.DeleteAttribute(attributeId);
        }

        /// <summary>
        /// Deep-copies the assembly's supplemental geometry, GD&amp;T annotations and views onto
        /// the part, with each copy owned by the part.
        /// </summary>
        private static void CopySuppGeomAndGdtFromAssyToPart(ICadAssembly replaceAssembly, ICadPart substitutePart)
        {
            foreach (var cadSuppGeom in replaceAssembly.SupplementalGeometry)
                substitutePart.AddGeometry(cadSuppGeom.DeepCopy(substitutePart, true));
            foreach (var cadGdt in replaceAssembly.GdtAnnotations)
                substitutePart.AddGdt(cadGdt.DeepCopy(substitutePart));
            foreach (var cadView in replaceAssembly.Views)
                substitutePart.AddView(cadView.DeepCopy(substitutePart));
        }

        /// <summary>
        /// Creates the part with the assembly's name, published name and non-null layer. It stores
        /// the merged mesh under generation None. Its default color is the one BuildSuperMesh
        /// returns: the last part visited, or grey when there is none.
        /// </summary>
        private static ICadPart BuildComboMeshPart(ICadAssembly replaceAssembly, ICadDocument cadDocument, bool keepSameId)
        {
            IPartMesh superMesh = new PartMesh();
            var transform = new Matrix4x4();
            var defaultColor = BuildSuperMesh(replaceAssembly, transform, ref superMesh);

            var product = cadDocument.GetProduct();
            var replacePart = product.CreateCadPart(keepSameId ? replaceAssembly.Id : (int?)null);
            replacePart.Name = replaceAssembly.Name;
            replacePart.PublishedName = String.Copy(replaceAssembly.PublishedName);

            var meshControls = new MeshControls() { MeshGeneration = EMeshGeneration.None };
            replacePart.SetMesh(meshControls.MakeProcessKey(1e10), superMesh, meshControls, 0, false, 0);
            replacePart.DefaultColor = defaultColor;

            if (replaceAssembly.Layer != null)
                replacePart.Layer = String.Copy(replaceAssembly.Layer);

            return replacePart;
        }


        // Returns the color of the last part encountered.
        private static Color4f BuildSuperMesh(ICadAssembly assembly, Matrix4x4 resultantTransform, ref IPartMesh outMesh)
        {
            // Recursive walk. Each non-deleted instance either recurses into its assembly or
            // appends its part's geometry, transformed into the top assembly's frame, to outMesh.
            var defaultColor = new Color4f(0.6f, 0.6f, 0.6f); // Default color of a PLM part
            foreach (var instance in assembly.Instances)
            {
                if (instance.IsDeleted)
                    continue;

                var instanceTransform = new Matrix4x4();
                instanceTransform.Set(instance.Transform);
                // Transforms accumulate child first: instance × parent. Example: assembly B at T1
                // holding a part at T2 places the part's mesh with T2 × T1.
                var transform = instanceTransform.Multiply(resultantTransform);

                if (instance.ReferencedAssembly != null)
                {
                    // A nested assembly's returned color replaces the current one, so the color of
                    // the last part reached anywhere in the tree wins.
                    defaultColor = BuildSuperMesh(instance.ReferencedAssembly, transform, ref outMesh);
                }
                else
                {
                    defaultColor = instance.ReferencedPart.DefaultColor;
                    // A part with a null mesh still sets the color but adds no geometry.
                    var partMesh = instance.ReferencedPart.GetMesh();
                    if (partMesh != null)
                    {
                        var mesh = partMesh.Copy();
                        // The part's own mesh and each of its bodies' meshes are merged into one
                        // copy.
                        foreach (var body in instance.ReferencedPart.Bodies)
                        {
                            mesh.Append(body.GetMesh());
                        }
                        mesh.BurnDefaultColorIntoMesh(defaultColor); // Avoids internal null colors which are treated as defaultcolors during QueryFaceColor call in CopyByColor, which then produces extra colors.
                        // Color is burned in before the transform is applied, in the part's own
                        // frame.
                        mesh.ApplyTransform(transform);
                        outMesh.Append(mesh);
                    }
                }
            }
            // Renumbers every face in outMesh above the current largest id, not only the faces
            // just added, and each recursion level does this again. Example: largest id 5 and
            // three faces give ids 6, 7, 8.
            int largestFaceId = (int)outMesh.GetLargestFaceId();
            foreach (var face in outMesh.TriStripFaceList)
            {
                face.FacePid = ++largestFaceId;
            }
            return defaultColor;
        }

        /// <summary>
        /// Pairs an assembly with its altitude: the height of its subtree counted in assembly
        /// levels, 1 for an assembly with no child assemblies.
        /// </summary>
        public class AssemblyAltitude
        {
            public ICadAssembly assembly;
            public int altitude;

            public AssemblyAltitude(ICadAssembly ass, int alt)
            {
                assembly = ass;
                altitude = alt;
            }
        }

        /// <summary>
        /// Only direct child assemblies of the root whose ActionId equals importActionId are
        /// traversed.
        /// </summary>
        private static List<AssemblyAltitude> ConstructAssemblyAltitudes(ICadDocument cadDocument, int importActionId)
        {
            var assemblyAltitudes = new List<AssemblyAltitude>();
            foreach (var instance in cadDocument.GetProduct().RootAssembly.Instances)
            {
                if (instance.ReferencedAssembly != null)
                {
                    var assembly = instance.ReferencedAssembly;
                    if (assembly.ActionId == importActionId)
                        TraverseAssemblyAltitudes(assembly, ref assemblyAltitudes);
                }
            }
            return assemblyAltitudes;
        }

        /// <summary>
        /// Records each direct child assembly with its altitude, then the assembly itself one above
        /// its tallest child. Deeper descendants get no entry. Example: A holding B holding C
        /// records (B, 2) and (A, 3), but nothing for C.
        /// </summary>
        private static void TraverseAssemblyAltitudes(ICadAssembly assembly, ref List<AssemblyAltitude> assemblyAltitudes)
        {
            var runningHighestAltitude = 0;
            foreach (var instance in assembly.Instances)
            {
                if (instance.ReferencedAssembly != null)
                {
                    var altitude = GetAssemblyAltitude(instance.ReferencedAssembly);
                    assemblyAltitudes.Add(new AssemblyAltitude(instance.ReferencedAssembly, altitude));
                    if (runningHighestAltitude < altitude)
                        runningHighestAltitude = altitude;
                }
            }
            assemblyAltitudes.Add(new AssemblyAltitude(assembly, runningHighestAltitude + 1));
        }

        /// <summary>
        /// Recursive height: 1 plus the largest child altitude. Example: C with no sub-assemblies
        /// gives 1, so B holding C gives 2.
        /// </summary>
        private static int GetAssemblyAltitude(ICadAssembly assembly)
        {
            var runningHighestAltitude = 0;
            foreach (var instance in assembly.Instances)
            {
                if (instance.ReferencedAssembly != null)
                {
                    var altitude = GetAssemblyAltitude(instance.ReferencedAssembly);
                    if (runningHighestAltitude < altitude)
                        runningHighestAltitude = altitude;
                }
            }
            return runningHighestAltitude + 1;
        }

        /// <summary>
        /// Merges duplicate assemblies level by level from altitude 1 upward. For each unvisited
        /// assembly at a level, every equivalent assembly in the product has its parent instance
        /// repointed to the kept one, in both ReferencedEntity and OriginalReferencedEntity.
        /// Duplicates and their instances are removed at the end, then the tree is rebuilt.
        /// </summary>
        public static void CorrectInstancingOfAssemblies(ICadDocument cadDocument, int importActionId)
        {
            if (cadDocument == null)
                return;

            var assemblyAltitudes = ConstructAssemblyAltitudes(cadDocument, importActionId);
            int maxAltitude = 0;
            foreach (var assemblyAltitude in assemblyAltitudes)
            {
                if (maxAltitude < assemblyAltitude.altitude)
                    maxAltitude = assemblyAltitude.altitude;
            }

            // Collects duplicates to delete. Equivalence is symmetric and never matches the same
            // Id, so a kept assembly is not added to this list.
            var visitedAssemblies = new List<ICadAssembly>();
            for (int altitude = 1; altitude <= maxAltitude; altitude++)
            {
                var assembliesAtAltitde = FindAssembliesAtAltitude(assemblyAltitudes, altitude);
                foreach (var assemblyAtAltitude in assembliesAtAltitde)
                {
                    if (!visitedAssemblies.Contains(assemblyAtAltitude))
                    {
                        var equivalentAssemblies = FindDuplicateAssemblies(assemblyAtAltitude, cadDocument, assembliesAtAltitde);
                        if (equivalentAssemblies.Count > 0)
                        {
                            foreach (var equivalentAssembly in equivalentAssemblies)
                            {
                                visitedAssemblies.Add(equivalentAssembly);
                                // Only the first instance referencing the duplicate is repointed;
                                // FindParentInstance throws when none exists.
                                var parentInstance = FindParentInstance(cadDocument, equivalentAssembly);
                                parentInstance.ReferencedEntity = assemblyAtAltitude;
                                parentInstance.OriginalReferencedEntity = assemblyAtAltitude;
                            }
                        }
                    }
                }
            }
            // Deletion waits until all merging is done, so lookups during the loop still see every
            // assembly.
            foreach (var deadAssembly in visitedAssemblies)
            {
                foreach (var inst in deadAssembly.Instances)
                {
                    cadDocument.GetProduct().RemoveInstance(inst);
                }
                cadDocument.GetProduct().RemoveAssembly(deadAssembly);
            }
            cadDocument.GetProduct().RebuildOccurrenceTree();
        }

        /// <summary>
        /// Returns the first instance in any assembly whose referenced assembly has the target Id.
        /// When none is found, it throws Exception with the published name.
        /// </summary>
        private static ICadInstance FindParentInstance(ICadDocument cadDocument, ICadAssembly targetAssy)
        {
            foreach (var assembly in cadDocument.GetProduct().Assemblies)
            {
                foreach (var instance in assembly.Instances)
                {
                    if ((instance.ReferencedAssembly != null) && (instance.ReferencedAssembly.Id == targetAssy.Id))
                        return instance;
                }
            }
            throw new Exception("Unreferenced assembly " + targetAssy.PublishedName);
        }

        /// <summary>
        /// Checks every assembly in the product, not only those at the current altitude.
        /// </summary>
        private static List<ICadAssembly> FindDuplicateAssemblies(ICadAssembly assembly, ICadDocument cadDocument, List<ICadAssembly> assemblies)
        {
            var equivalentAssemblies = new List<ICadAssembly>();
            foreach (var otherAssembly in cadDocument.GetProduct().Assemblies)
            {
                if (EquivalentAssemblies(assembly, otherAssembly))
                    equivalentAssemblies.Add(otherAssembly);
            }
            return equivalentAssemblies;
        }

        /// <summary>
        /// Equivalent means a different Id, the same Name, the same instance count and matching
        /// referenced-entity names position by position. Example: two "Frame" assemblies with
        /// children [Bolt, Nut] and [Nut, Bolt] are not equivalent, because order counts.
        /// </summary>
        private static bool EquivalentAssemblies(ICadAssembly assy1, ICadAssembly assy2)
        {
            if (assy1.Id == assy2.Id)
                return false;

            if (assy1.Name != assy2.Name)
                return false;

            if (assy1.InstanceCount != assy2.InstanceCount)
                return false;

            for (int index = 0; index < assy1.InstanceCount; index++)
            {
                // Both instance sequences are converted to lists on each pass, and the comparison
                // depends on their enumeration order.
                if (assy1.Instances.ToList()[index].ReferencedEntity.Name != assy2.Instances.ToList()[index].ReferencedEntity.Name)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Distinct assemblies at the given altitude, in first-seen order.
        /// </summary>
        private static List<ICadAssembly> FindAssembliesAtAltitude(List<AssemblyAltitude> assemblyAltitudes, int altitude)
        {
            var assemblies = new List<ICadAssembly>();
            foreach (var assemblyAltitude in assemblyAltitudes)
            {
                if (altitude == assemblyAltitude.altitude)
                    if (!assemblies.Contains(assemblyAltitude.assembly))
                        assemblies.Add(assemblyAltitude.assembly);
            }
            return assemblies;
        }

        /// <summary>
        /// Finds the highest numbered version of a file whose last extension is a version number.
        /// Example: "dir/box.prt.3" with pattern ".prt*" and files box.prt.2 and box.prt.5 returns
        /// box.prt.5. Null patterns return ""; a missing directory returns the input unchanged.
        /// </summary>
        public static string GetLatestProEVersion(string fileName, IEnumerable<string> extensionsStar)
        {
            if (extensionsStar == null)
                return "";

            var directory = Path.GetDirectoryName(fileName);
            if (!Directory.Exists(directory))
                return fileName;

            var filename = Path.GetFileName(fileName);
            int version;
            var extension = Path.GetExtension(fileName).TrimStart('.');
            // A non-numeric last extension counts as version 0.
            if (!int.TryParse(extension, out version))
            {
                version = 0;
            }
            var revfileName = fileName;

            foreach (var baseFileType in extensionsStar)
            {
                var typeDot = baseFileType.TrimEnd('*');
                if (!string.IsNullOrEmpty(typeDot))
                    typeDot = typeDot.ToUpperInvariant();
                var fileNameToSearchIn = filename.ToUpperInvariant();
                if (string.IsNullOrEmpty(fileNameToSearchIn))
                    continue;
                // Both sides are uppercased, so the pattern is found regardless of case; the last
                // occurrence marks where the base name ends.
                var typeIndex = fileNameToSearchIn.LastIndexOf(typeDot, StringComparison.InvariantCulture);
                if (typeIndex < 0)
                    continue;
                var filenameWithoutExtension = filename.Substring(0, typeIndex);
                string[] fileEntries = Directory.GetFiles(directory, filenameWithoutExtension + typeDot + "*", SearchOption.TopDirectoryOnly);
                // The input's own version counts only if it exists on disk. The maximum resets for
                // each pattern but the chosen file does not, so a later pattern replaces it only
                // with a higher version than it starts from.
                var maxVersion = -1;
                if (File.Exists(fileName))
                    maxVersion = version;
                foreach (var candidateFile in fileEntries)
                {
                    int i;
                    // Only candidates whose text after the last dot parses as an integer compete;
                    // others are ignored.
                    if (int.TryParse(Path.GetExtension(candidateFile).TrimStart('.'), out i))
                    {
                        if (i > maxVersion)
                        {
                            maxVersion = i;
                            revfileName = candidateFile;
                        }
                    }

                }
            }

            return revfileName;
        }

    }
}
