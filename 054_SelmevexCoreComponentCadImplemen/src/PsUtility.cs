using System;
using System.Globalization;
using System.Linq;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Kernel;
using Selmevex.Core.Framework.Logging;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.Primitives.Mesh;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Math;

namespace Selmevex.Core.Component.Cad.Implementation.FormatUtility
{
    /// <summary>
    /// Static helpers that copy names, placements, colors and geometry between kernel objects and
    /// document objects in both directions.
    /// </summary>
    public static class PsUtility
    {
        #region Set States

        /// <summary>
        ///
        /// </summary>
        /// <param name="inFromKernelAssembly"></param>
        /// <param name="inToCadAssembly"></param>
        public static void TransferAssemblyAttributes(IKernelAssembly inFromKernelAssembly, ICadAssembly inToCadAssembly)
        {
            // A null argument makes this a no-op instead of throwing.
            if (inFromKernelAssembly != null && inToCadAssembly != null)
            {
                // An empty or null kernel name becomes "" on both Name and PublishedName, so
                // neither is ever left null.
                if (!string.IsNullOrEmpty(inFromKernelAssembly.GetName()))
                {
                    inToCadAssembly.Name = inFromKernelAssembly.GetName();
                    // The published name starts equal to Name and is set through
                    // ResetPublishedName.
                    inToCadAssembly.ResetPublishedName(String.Copy(inToCadAssembly.Name));
                }
                else
                {
                    inToCadAssembly.Name = "";
                    inToCadAssembly.ResetPublishedName("");
                }
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="inFromCadAssembly"></param>
        /// <param name="inToKernelAssembly"></param>
        /// <param name="inExportOptions"></param>
        public static void TransferAssemblyAttributes(ICadAssembly inFromCadAssembly, IKernelAssembly inToKernelAssembly, ExportOptions inExportOptions)
        {
            if (inFromCadAssembly != null && inToKernelAssembly != null && inExportOptions != null)
            {
                // With ConcealNames, the exported name is blank. The published name, not Name, is
                // what gets exported.
                inToKernelAssembly.SetName(inExportOptions.ConcealNames ? "" : inFromCadAssembly.PublishedName);
            }
        }

        /// <summary>
        /// Transfer the Parasolid Instance (pattern) attributes to the Cad Component (Instance)
        ///
        /// Use for both Instance and Assembly (sub) level type.
        /// </summary>
        /// <param name="inFromKernelInstance"></param>
        /// <param name="inToCadInstance"></param>
        public static void TransferInstanceAttributes(IKernelInstance inFromKernelInstance, ICadInstance inToCadInstance)
        {
            // A null argument makes this a no-op instead of throwing.
            if (inFromKernelInstance != null && inToCadInstance != null)
            {
                // An empty or null kernel name becomes "" on both names.
                if (!string.IsNullOrEmpty(inFromKernelInstance.GetName()))
                {
                    inToCadInstance.Name = inFromKernelInstance.GetName();
                    inToCadInstance.ResetPublishedName(String.Copy(inToCadInstance.Name));
                }
                else
                {
                    inToCadInstance.Name = "";
                    inToCadInstance.ResetPublishedName("");
                }

                // The placement is copied even when the name is empty.
                inToCadInstance.SetTransform(inFromKernelInstance.GetPlacement());
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="inFromCadInstance"></param>
        /// <param name="inToKernelInstance"></param>
        /// <param name="inExportOptions"></param>
        public static void TransferInstanceAttributes(ICadInstance inFromCadInstance, IKernelInstance inToKernelInstance, ExportOptions inExportOptions)
        {
            // Export direction: a null argument, including the options, skips the transfer
            // entirely.
            if (inFromCadInstance != null && inToKernelInstance != null && inExportOptions != null)
            {
                // Blank when names are concealed; the placement is exported either way.
                inToKernelInstance.SetName(inExportOptions.ConcealNames ? "" : inFromCadInstance.PublishedName);

                // Transforms are always exported, even when names are concealed.
                inToKernelInstance.SetPlacement(inFromCadInstance.Transform);
            }
        }

        /// <summary>
        /// Takes the kernel part and as its brep data from kernel to cad part.
        /// Additionally, generates a surrogate mesh for visualizing the parasolid body using "default" tessellation settings.
        /// </summary>
        /// <param name="sourceKernelPart"></param>
        /// <param name="destinationCadPart"></param>
        /// <param name="importOptions"></param>
        public static void TransferPartGeometry(IKernelPart sourceKernelPart, ICadPart destinationCadPart, ImportOptions importOptions)
        {
            // The import path never keeps the brep, so the part gets a mesh and a signature but no
            // brep faces.
            TransferPartGeometry(sourceKernelPart, destinationCadPart, importOptions, false);
        }

        /// <summary>
        /// With saveBrep, the brep faces are built from the mesh. Without it, BuildPartSignature
        /// falls back to the kernel bounding box.
        /// </summary>
        public static void TransferPartGeometry(IKernelPart sourceKernelPart, ICadPart destinationCadPart, ImportOptions importOptions, bool saveBrep)
        {
            // Does nothing if either is null.
            if (sourceKernelPart != null && destinationCadPart != null)
            {
                // An empty or null name becomes "" on both names.
                if (!string.IsNullOrEmpty(sourceKernelPart.GetName()))
                {
                    destinationCadPart.Name = sourceKernelPart.GetName();
                    destinationCadPart.ResetPublishedName(String.Copy(destinationCadPart.Name));
                }
                else
                {
                    destinationCadPart.Name = "";
                    destinationCadPart.ResetPublishedName("");
                }

                // Set default mesh controls
                var meshSettings = new MeshControls();

                // Additionally, import the color or set a reasonable default (to prevent white)
                if (importOptions != null)
                {
                    // Uses the option color, or gun-metal gray when the option color is null.
                    destinationCadPart.DefaultColor = GetDefaultPartColor(importOptions);
                    meshSettings.ChordHeight = importOptions.MeshChordHeightInMm;
                    meshSettings.FacetAngle = importOptions.MeshAngleControl;
                    // Zero is passed here as the facet-size control; chord height and angle drive
                    // the tessellation.
                    meshSettings.MaxFacetSize = 0;
                }
                // use these mesh settings to tessellate the parasolid faces
                // Only keep the brep when the brep is the deliverable.
                IPartMesh surrogate;
                // The brep data is set before tessellating so the faces built afterwards attach to
                // it.
                if (saveBrep)
                {
                    var length = default(int);
                    var brepData = sourceKernelPart.GetBrepData(ref length);

                    // associate the brep data with the part mesh being built
                    destinationCadPart.SetBrepData(brepData, length, "");

                    // Faces are built from the tessellation's face list, so the mesh must exist
                    // first.
                    surrogate       = BuildTessellation(sourceKernelPart, destinationCadPart, meshSettings);
                    BuildBrepFaces(sourceKernelPart, destinationCadPart, surrogate);
                }
                else
                {
                    surrogate = BuildTessellation(sourceKernelPart, destinationCadPart, meshSettings); // No brep.
                }

                // Runs for both branches and relies on the brep's face count to pick the signature
                // method.
                BuildPartSignature(surrogate, sourceKernelPart, destinationCadPart);
            }
        }

        // This will add a named body to the part, and will not use brep at all. Uses the same tessellation settings as import though.
        public static void TransferPartGeometryToNewBody(IKernelPart sourceKernelPart, ICadPart destinationCadPart, string bodyName, ImportOptions importOptions)
        {
            // Null arguments make this a no-op.
            if (destinationCadPart != null && sourceKernelPart != null)
            {
                // Same settings as TransferPartGeometry, so bodies match the import tessellation.
                var meshSettings = new MeshControls();

                if (importOptions != null)
                {
                    destinationCadPart.DefaultColor = GetDefaultPartColor(importOptions);
                    meshSettings.ChordHeight = importOptions.MeshChordHeightInMm;
                    meshSettings.FacetAngle = importOptions.MeshAngleControl;
                    meshSettings.MaxFacetSize = 0;
                }

                // Mesh controls are set before tessellating, the same order as BuildTessellation.
                destinationCadPart.SetMeshControls(meshSettings);
                IPartMesh partMesh = new PartMesh();

                uint numFaces = 0;
                var wasKernelInstancesMade = false;
                sourceKernelPart.Tessellate(meshSettings, ref partMesh, ref numFaces, ref wasKernelInstancesMade);

                // The body is added under the given name; the signature is then rebuilt from all
                // bodies.
                destinationCadPart.AddNamedBody(partMesh, bodyName);
                destinationCadPart.BuildPartSignatureFromBodies();
            }
        }

        // Maintain the Native B-Rep
        static void BuildBrepFaces(IKernelPart sourceKernelPart, ICadPart destinationCadPart, IPartMesh mesh)
        {
            // BUILD the Brep Faces from the tessellation
            var brep = destinationCadPart.GetBrep();
            // Clearing first makes a rebuild replace the faces instead of adding duplicates.
            brep.ClearFaces();

            // The list is complete so we can traverse the PartMesh's TriStripFaceList.
            foreach (var face in mesh.TriStripFaceList)
            {
                BuildBrepFace(brep, mesh, face, sourceKernelPart, destinationCadPart);
            }
        }

        /// <summary>
        /// Tessellates the kernel part and stores the mesh on the active variant under a process
        /// key derived from the mesh settings.
        /// </summary>
        static IPartMesh BuildTessellation(IKernelPart sourceKernelPart, ICadPart destinationCadPart, MeshControls meshSettings)
        {
            // Read before SetMeshControls, in case setting the controls changes the active
            // variant.
            var variantActiveKey  = destinationCadPart.ActiveVariantKey;
            destinationCadPart.SetMeshControls(meshSettings);

            // Tessellate the Active Parasolid Body
            IPartMesh partMesh = new PartMesh();
            uint numFaces = 0;
            var wasKernelInstancesMade = false;

            sourceKernelPart.Tessellate(meshSettings, ref partMesh, ref numFaces, ref wasKernelInstancesMade);
            // The key comes from the settings, so each distinct setting set gets its own stored
            // mesh.
            var activeVariantProcessKey = meshSettings.MakeProcessKey();

            // Attach the mesh and the mesh control to the variant
            destinationCadPart.SetMesh(activeVariantProcessKey, partMesh, meshSettings, numFaces, wasKernelInstancesMade, variantActiveKey);
            return partMesh;
        }

        /// <summary>
        /// Orders points by X, then Y, then Z, with a 1e-6 tolerance. For example, (1, 5, 0) beats
        /// (1.0000005, 2, 0) because the X values tie and Y decides.
        /// </summary>
        static Vector3d GetMostExtreme(Vector3d p1, Vector3d p2)
        {
            // The tolerance keeps float noise from flipping the choice between points that are
            // almost equal.
            if (p1.X > p2.X + 0.000001)
                return p1;
            if (p1.X < p2.X - 0.000001)
                return p2;

            if (p1.Y > p2.Y + 0.000001)
                return p1;
            if (p1.Y < p2.Y - 0.000001)
                return p2;

            if (p1.Z > p2.Z + 0.000001)
                return p1;
            // On a full tie p2 is returned, so the running extreme is kept.
            return p2;
        }

        // Takes the Signatures of the faces and combines them into a part signature
        // The Part signature should be used to verify if a move/combine function has changed characteristics of the part
        //PROD-1437 - If there is no brep, we'll use the information from the tessellation of the surrogate mesh
        static void BuildPartSignature(IPartMesh mesh, IKernelPart inFromKernelPart, ICadPart inToCadPart)
        {
            // Uses the brep face signatures when faces exist; otherwise it falls back to kernel
            // bounding-box values.
            var brep = inToCadPart.GetBrep();
            if (brep != null && brep.FaceCount > 0)
            {
                var totArea     = 0.0;
                var totVecArea  = new Vector3d(0, 0, 0);
                var totVecFree  = new Vector3d(0, 0, 0);
                // Seeded with the first face, because the extreme-point comparison needs a
                // starting point.
                var mostExtreme = inToCadPart.GetBrep().GetFaces().First().GeometricSignature.PointOn;

                foreach (var curFace in inToCadPart.GetBrep().GetFaces())
                {
                    mostExtreme     = GetMostExtreme(curFace.GeometricSignature.PointOn, mostExtreme);
                    var brepFaceSig = curFace.GeometricSignature;

                    // The unweighted centroid sum is kept as a fallback for faces whose area is
                    // zero.
                    totVecFree.AddInPlace(brepFaceSig.Centroid);

                    // Faces with no area add nothing to the weighted centroid.
                    if (brepFaceSig.Amount > 0)
                    {
                        totArea += brepFaceSig.Amount;
                        totVecArea.AddInPlace(brepFaceSig.Centroid.Scale(brepFaceSig.Amount));
                    }
                }

                // calculate the area-weighted centroid
                if (totArea > 1e-8)
                {
                    // Area-weighted mean. For example, centroids x=0 (area 1) and x=3 (area 2)
                    // give x = 6/3 = 2.
                    totVecArea.X /= totArea;
                    totVecArea.Y /= totArea;
                    totVecArea.Z /= totArea;
                }
                else
                {
                    // Below 1e-8 total area, the unweighted sum of the centroids is used, not
                    // their mean.
                    totVecArea = totVecFree;
                }

                var geometricSignature = new CadGeometricSignature(totArea, totVecArea, mostExtreme);
                inToCadPart.GeometricSignature = geometricSignature;
                inToCadPart.BBox.Set(mesh.GetBBox());
            }
            else
            {
                //Building Signatures using the surrogate mesh.
                var bbox = inFromKernelPart.GetBoundIngBox();
                // we have to construct the signature manually, because we don't support brep face construction anymore.
                var totArea = bbox.Size();
                // In this branch the bounding box stands in for the area and centroid, so the
                // values are not comparable with brep-based signatures.
                var totVecArea = bbox.Center(); // may be a better definition of the centroid for this part?
                var mostExtreme = new Vector3d();
                // mostExtreme is passed in to receive the point.
                inFromKernelPart.GetPointOn(mostExtreme);
                var geometricSignature = new CadGeometricSignature(totArea, totVecArea, mostExtreme);
                inToCadPart.GeometricSignature = geometricSignature;
                // The bounding box always comes from the mesh, in both branches.
                inToCadPart.BBox.Set(mesh.GetBBox());
                // In the past, I noticed the single part signature was not working properly.  This SHOULD be the proper way to do it
                // however, this behavior will change the colors of the mesh tessellation using the face mapping, so only do this when necessary.
                inToCadPart.BuildVizSignaturesLeaveFacePids();
            }
        }

        /// <summary>
        /// Called after a failed geometry transfer. Null arguments make it do nothing.
        /// </summary>
        public static void TidySessionAndQuarantinePart(ICadPart inCadPart, Exception inException, ICadKernel inKernel)
        {
            if (inCadPart != null && inException != null && inKernel != null)
            {
                // log it
                Console.WriteLine(inException.ToString());
                // Invariant culture keeps the log text the same whatever the machine's locale.
                LoggingDocument.Instance.Log(LoggingLevel.ERROR, "kernel", String.Format(CultureInfo.InvariantCulture, "Problem importing part {0} {1}", inCadPart.Name, inException));

                // tell the kernel to cleanup the problem
                inKernel.SessionTidy();

                // if the meshset cannot be salvaged, we need to quarantine the part
                if (inCadPart.GetSharableMesh() == null)
                {
                    // A part is quarantined only when no shareable mesh survived the failure.
                    inCadPart.QuarantineDudPart();
                }
            }
        }

        static CadGeometricSignature GetGeometricSignature(IKernelPart kernelPart, ITriStripFace inMeshFace, IPartMesh inMesh)
        {
            // Area and centroid come from the tessellation. The extreme point comes from the
            // kernel when it can supply one.
            double face_area;
            var cent = inMesh.GetCentroidAndArea(inMeshFace, out face_area);

            // The mesh face's persistent id links the mesh face to its kernel face.
            var curKernelFace = kernelPart.FindFaceByPersistentId(inMeshFace.FacePid);
            var curVec        = curKernelFace.GetExtremePoint();

            // if the backend does not supply the exact value, we can find it from the mesh faceting optimized order
            if (curVec == null)
            {
                // Mesh fallback when the kernel gives no extreme point.
                var p = inMesh.GetExtremePoint(inMeshFace);
                curVec = new Vector3d(p.x, p.y, p.z);
            }

            var faceSignature = new CadGeometricSignature(face_area, cent, curVec);
            return faceSignature;
        }

        static void BuildBrepFace(ICadSharableBrepData inBrep, IPartMesh mesh, ITriStripFace face, IKernelPart kernelPart, ICadPart destinationCadPart)
        {
            // compute the geometric signature using areas and centroids from the kernel
            var signature = GetGeometricSignature(kernelPart, face, mesh);

            // mesh has face colors (if any), which will override later
            var hasColor             = face.HasColorAttribute;
            // Faces without a color attribute get the default color, and hasColor records that the
            // color was not explicit.
            var curColor             = hasColor ? face.Color : Color4f.DefaultColor;

            var curFaceData   = new BrepFaceData(face.FacePid, signature, hasColor, curColor);
            // Stored per part through the brep, keyed by the face persistent id.
            inBrep.SetFaceData(curFaceData, destinationCadPart);
        }

        /// <summary>
        /// Transfer the Cad Part attributes to the Parasolid Part (part).
        /// </summary>
        /// <param name="inFromCadPart"></param>
        /// <param name="inToKernelPart"></param>
        /// <param name="inExportOptions"></param>
        public static void TransferPartAttributes(ICadPart inFromCadPart, IKernelPart inToKernelPart, ExportOptions inExportOptions)
        {
            // Does nothing if any argument is null.
            if (inFromCadPart != null && inToKernelPart != null && inExportOptions != null)
            {

                // Blank when names are concealed.
                inToKernelPart.SetName(inExportOptions.ConcealNames ? "" : inFromCadPart.PublishedName);

                if (inExportOptions.ConcealColors)
                {
                    // With ConcealColors, a fixed gray-blue replaces the part color; otherwise the
                    // color is left as it is.
                    inToKernelPart.SetColor(0.6f, 0.6f, 0.7f);
                }
            }
        }

        private static Color4f GetDefaultPartColor(ImportOptions importOptions)
        {
            // A null option color falls back to gun metal gray instead of leaving the part white.
            return importOptions.DefaultPartColor ?? Color4f.GunMetalGray;
        }

        /// <summary>
        /// Merges every non-deleted leaf part into comboPart with its accumulated transform.
        /// Returns the color of the last instance processed, or the gray default for an empty
        /// assembly.
        /// </summary>
        private static Color4f BuildSuperBrepRecursive(ICadKernel psKernel, ICadAssembly inAssembly, Matrix4x4 inResultantTransform, ref IKernelPart comboPart)
        {
            var instanceColor   = new Color4f(0.6f, 0.6f, 0.6f);  // we change the color from the instance color when we iterate to the highest level part

            foreach (var curInstance in inAssembly.Instances)
            {
                if (curInstance.IsDeleted)
                    continue;

                var instanceTransform       = new Matrix4x4();
                instanceTransform.Set(curInstance.Transform);
                // The instance transform is composed with the parent's transform, so nested parts
                // land in world placement.
                var resultantInstanceTransform = instanceTransform.Multiply(inResultantTransform);

                // if this instance encapsulates a sub-assembly, recurse that
                if (curInstance.ReferencedAssembly != null)
                {
                    instanceColor = BuildSuperBrepRecursive(psKernel, curInstance.ReferencedAssembly, resultantInstanceTransform, ref comboPart);
                }
                else
                {
                    // Assumes a non-assembly instance references a part; a null part throws here.
                    instanceColor = curInstance.ReferencedPart.DefaultColor;
                    
                    var brepData = new byte[] {};
                    var brepLength = default(int);
                    curInstance.ReferencedPart.GetBrepData(ref brepData, ref brepLength);

                    // The byte array's own length is used, not brepLength. The data is read as
                    // text-format brep.
                    var curInstancePart = psKernel.GetFactory().CreateKernelPart(psKernel, brepData, brepData.Length, EParasolidFormatType.TEXT);

                    // set the colors on the faces that have not been given custom colors
                    var facesWithoutColor = new System.Collections.Generic.List<int>();
                    var kernelFacesInInstance = curInstancePart.GetKernelFaces();
                    foreach (var curFace in kernelFacesInInstance)
                    {
                        if (!curFace.HasColorAttribute())
                            facesWithoutColor.Add(curFace.FacePersistentId);
                    }
                    // Only faces without their own color get the part's default color, so face
                    // colors from the file survive the merge.
                    curInstancePart.ColorFaces(facesWithoutColor, curInstance.ReferencedPart.DefaultColor);

                    Toolkits.KernelSingleton.Instance.CombineDisjointBodiesInComboPart(comboPart, resultantInstanceTransform, curInstancePart);
                }
            }

            return instanceColor;
        }

        /// <summary>
        /// This is a helper function for the LODHelper
        /// </summary>
        /// <param name="outPsKernel">returned as a reference vs. singleton</param>
        public static IOutputArgs InitializeParasolidSession(out ICadKernel outPsKernel)
        {
            // Always reports success; getting or creating the kernel is not checked here.
            var outArgs = new CoreOutputArgs { Success = true };

            // Returns the shared singleton kernel, creating it if needed. Callers share it.
            outPsKernel = Toolkits.Kernel.GetSingletonCadKernelCreateIfNeeded();

            return outArgs;
        }

        /// <summary>
        /// This is a helper function for the LODHelper.
        /// </summary>
        public static void TerminateParasolidSession(ICadKernel inPsKernel)
        {
            if (inPsKernel != null)
            {
                // Shuts down the kernel passed in, which may be the shared singleton; a null
                // kernel is ignored.
                inPsKernel.KernelShutdown(true);
            }
        }

        #endregion State Modifiers
    }
}
