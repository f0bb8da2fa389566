using System.Collections.Generic;

using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Primitives.Mesh;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.CustomEventArgs;
using Selmevex.Core.Framework.Utility.Math;

namespace Selmevex.Core.Component.Cad.Implementation.AttributeDataConnectors {
    /// <summary>
    /// Tool for coloring faces of CadExchangerParts
    /// </summary>
    public class CadColorFacesTool : IColorFacesTool {
        private int sourceVariantKey;
        private int targetVariantKey;
        /// <returns>The document associated with the tool</returns>
        public ICadDocument Document { get; private set; }

        /// <returns>The source brep variant key</returns>
        private int SourceVariantKey {
            get { return sourceVariantKey; }
        }

        /// <returns>The target brep variant key</returns>
        private int TargetVariantKey {
            get { return targetVariantKey; }
        }

        /// <summary>
        /// Colors faces of a part or a part occurrence
        /// </summary>
        /// <param name="part">The Part to color</param>
        /// <param name="faces">The faces to color</param>
        /// <param name="color">The color to paint the part with</param> 
        /// <returns>whether colorfaces succeeded or failed and the error message if it failed</returns>
        public IOutputArgs ColorFaces(ICadPart part, IEnumerable<ICadFace> faces,
                               Color4f color) {
            IOutputArgs outputArgs;

            // A part with bodies is colored through its modifiable bodies; a part with none is
            // treated as a plain mesh.
            if (part.BodiesCount > 0) {
                outputArgs = ColorBodyFaces(part, faces, color);
            } else {
                outputArgs = ColorMeshFaces(part, faces, color);
            }

            return outputArgs;
        }

        /// <summary>
        /// Notifies the observers of a part occurrence that its properties changed.
        /// </summary>
        /// <param name="partOccurrence">The part occurrence to color</param>
        private void ColorOccurrenceFaces(ICadPartOccurrence partOccurrence) {
            partOccurrence.NotifyObservers(null, DocUpdateType.Properties);
        }

        /// <summary>
        /// Colors faces of a Part loaded as a Body
        /// </summary>
        /// <param name="part">The Part to color</param>
        /// <param name="faces">The faces to color</param>
        /// <param name="color">The color to paint the part with</param> 
        /// <returns>whether colorfaces succeeded or failed and the error message if it failed</returns>   
        private IOutputArgs ColorBodyFaces(ICadPart part, IEnumerable<ICadFace> faces,
                                    Color4f color) {
            IOutputArgs outputArgs = new CoreOutputArgs() { Success = true };

            // The key joins the source variant's process key with a summary of the faces and
            // color, so the same request on the same source yields the same key and an earlier
            // result can be reused.
            string processKey = part.GetProcessKey(SourceVariantKey) +
                                 MakeColorToolProcessKey("ColorFaces", faces, color);

            foreach (ICadModifiableBody modBody in part.ModifiableBodies) {
                // When a body for this key already exists under the target variant it is reused
                // and no new mesh is built.
                if (!modBody.TryToReuseExistingBody(TargetVariantKey, processKey)) {
                    // Only the given faces that this body's mesh holds are painted.
                    ApplyColorToBodyFaces(modBody, faces, processKey, TargetVariantKey, color);
                }
            }            
            // Runs after all bodies are updated, and observers are notified only once at the end.
            part.ResetActiveVariantKey();
            part.NotifyObservers(null, DocUpdateType.Properties);

            return outputArgs;
        }

        /// <summary>
        /// Colors all faces of a Part
        /// </summary>
        /// <param name="part">The Part to color</param>
        /// <param name="color">The color to paint the part with</param> 
        public void ColorPartFaces(ICadPart part, Color4f color) {
            // Faces are read from the source variant so that coloring always starts from the
            // unpainted geometry.
            part.ActiveVariantKey = SourceVariantKey;
            IEnumerable<ICadFace> faces = part.GetFaces();

            // A null face list leaves the part untouched and sends no notification.
            if (faces != null) {
                ColorFaces(part, faces, color);
            }
        }

        /// <summary>
        /// Colors a part Occurrence.
        /// </summary>
        /// <param name="partOccurrence">The part occurrence to color</param>
        public void ColorPartOccurrenceFaces(ICadPartOccurrence partOccurrence) {
            // Only the active variant is switched back to the source; no mesh is changed here.
            partOccurrence.ActiveVariantKey = SourceVariantKey;
            ColorOccurrenceFaces(partOccurrence);
        }

        /// <summary>
        /// Colors faces of a Part loaded as a mesh
        /// </summary>
        /// <param name="part">The Part to color</param>
        /// <param name="faces">The faces to color</param>
        /// <param name="color">The color to paint the part with</param> 
        /// <returns>whether colorfaces succeeded or failed and the error message if it failed</returns>
        private IOutputArgs ColorMeshFaces(ICadPart part, IEnumerable<ICadFace> faces,
                                    Color4f color) {
            IOutputArgs outputArgs = new CoreOutputArgs() { Success = true };

            string processKey = part.GetProcessKey(SourceVariantKey) +
                                 MakeColorToolProcessKey("ColorFaces", faces, color);

            // Reuse skips the copy and repaint when a mesh with the same process key already
            // exists under the target variant.
            if (!part.TryToReuseExistingSharableMesh(TargetVariantKey, processKey)) {
                bool success = ApplyColorToMeshFaces(part, faces,
                                                      processKey, TargetVariantKey, color);

                // If painting failed while the target variant is active, the part is moved back to
                // the source so it does not show a missing or partial mesh.
                if (!success && part.ActiveVariantKey == TargetVariantKey) {
                    RevertToOriginalMesh(part);
                }

                if (!success) {
                    outputArgs.Success = false;
                    outputArgs.ErrorMessage = "Cannot color mesh faces";
                }
            }
            // Runs on success, failure and reuse alike, so observers always see the settled
            // variant.
            part.ResetActiveVariantKey();
            part.NotifyObservers(null, DocUpdateType.Properties);

            return outputArgs;
        }

        /// <summary>
        /// Makes a unique process key.
        /// </summary>
        /// <param name="toolName">The name of the tool in question</param>
        /// <param name="faces">The faces to color</param>
        /// <param name="color">The Color</param>
        /// <returns>A unique process key for the tool</returns>     
        private static string MakeColorToolProcessKey(string toolName,
                                                      IEnumerable<ICadFace> faces,
                                                      Color4f color) {
            double total = 0.0;

            // An empty face list gives a total of 0, so the key still varies with the color.
            foreach (ICadFace face in faces) {
                // These values no doubt will change from run to run. But we'll calculate a
                // unique key that we hope is unique for any parameters.
                total += face.GeometricSignature.Amount;
                // The key is a sum, so two different face sets with equal sums produce the same
                // key.
                total += face.GeometricSignature.PointOn.Length();
            }

            // For example, a total of 12.5 and a color of 4278190335 give " | ColorFaces 12.5
            // 4278190335".
            var results = " | " + toolName + " " + total + " " + color.ToUint32();
            return results;
        }

        /// <summary>
        /// Colors faces of a Part loaded as a mesh
        /// </summary>
        /// <param name="part">The Part to color</param>
        /// <param name="faces">The faces to color</param>
        /// <param name="targetProcessKey">The process key to modify the mesh</param>
        /// <param name="targetVariantKey">The variant key to set the modified mesh to</param>
        /// <param name="color">The color to paint the part with</param>
        /// <returns>whether colorfaces succeeded or failed</returns>        
        private static bool ApplyColorToMeshFaces(ICadPart part, IEnumerable<ICadFace> faces,
                                           string targetProcessKey,
                                           int targetVariantKey,
                                           Color4f color) {
            var success = false;
            ICadSharableMeshData oldMeshData = part.FindMesh(targetVariantKey);
            // The mesh is copied so that the shared mesh still held by other users stays
            // unpainted.
            IPartMesh mesh = oldMeshData?.GetMesh()?.Copy();

            // With no mesh under the target variant, nothing is painted and false is returned.
            if (mesh is object) {
                var meshFaceMap = mesh.GetIndexedFaceSnapshot();

                foreach (ICadFace face in faces) {
                    ITriStripFace meshFace = null;

                    // Faces missing from the mesh's index are skipped without failing the call.
                    if (meshFaceMap.TryGetValue(face.FacePid, out meshFace)) {
                        meshFace.Color = color;
                        meshFace.HasColorAttribute = true;
                    }
                }

                // The static counter rises on every call, so each new mesh gets a timestamp above
                // the old one; for example, an old stamp of 100 and a counter of 70708 give 70808.
                timestampGenerator++;
                uint timeStamp = oldMeshData.TimeStamp + timestampGenerator;
                bool isDoubleSided = oldMeshData.IsDoubleSided;
                MeshControls meshControls = new MeshControls {
                    MeshGeneration = EMeshGeneration.Fine,
                };
                string processKeyString = targetProcessKey;
                // The old shared mesh data is released before the new mesh is set under the same
                // variant key.
                ReplaceSharedMesh(oldMeshData, part, mesh, targetVariantKey, processKeyString,
                                  meshControls, timeStamp, isDoubleSided,
                                  0).PopulateVizFaceData(part);
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Colors a modifiable body 
        /// </summary>
        /// <param name="modBody">The modifiable body</param>
        /// <param name="faces">The faces to color</param>
        /// <param name="targetProcessKey">The process key to modify the mesh</param>
        /// <param name="targetToolIndex">The tool index to modify the target body</param>
        /// <param name="color">The color to paint the body with</param>
        private static void ApplyColorToBodyFaces(ICadModifiableBody modBody,
                                                  IEnumerable<ICadFace> faces,
                                                  string targetProcessKey,
                                                  int targetToolIndex,
                                                  Color4f color) {
            // A shallow copy of the body with its own copied mesh keeps the source body's mesh
            // unpainted.
            var targetBody = modBody.GetSourceBody(targetToolIndex).ShallowCopy();
            IPartMesh mesh = targetBody.GetMesh().Copy();

            var meshFaceMap = mesh.GetIndexedFaceSnapshot();

            // Only the mesh faces among the given faces are painted; the others keep their color.
            foreach (ICadFace face in faces) {
                if (meshFaceMap.TryGetValue(face.FacePid, out ITriStripFace meshFace)) {
                    meshFace.Color = color;
                    meshFace.HasColorAttribute = true;
                }
            }
            targetBody.SetMesh(mesh);
            modBody.UpdateBody(targetBody, targetToolIndex, targetProcessKey);
        }

        /// <summary>
        /// Reverts the color of the part to its unpainted state.
        /// </summary>
        /// <param name="part">The part to revert the color to</param>
        /// <returns>whether revert succeeded and the error message if any</returns>
        public IOutputArgs RevertColor(ICadPart part) {
            IOutputArgs outputArgs;

            // Revert follows the same body-or-mesh split as ColorFaces.
            if (part.BodiesCount > 0) {
                outputArgs = RevertToOriginalBodies(part);
            } else {
                outputArgs = RevertToOriginalMesh(part);
            }

            // Updating the timestamp lets observers see that the part changed even though only the
            // variant key moved.
            part.UpdateTimestamp();
            part.NotifyObservers(null, DocUpdateType.Properties);

            return outputArgs;
        }

        /// <summary>
        /// Reverts to the original body from the source key
        /// </summary>
        /// <param name="part">The part to be reverted</param>        
        private IOutputArgs RevertToOriginalBodies(ICadPart part) {
            foreach (ICadModifiableBody modBody in part.ModifiableBodies) {
                // Each body falls back to its source variant before the part's active key is set
                // to match.
                modBody.Revert(SourceVariantKey);
            }
            part.ActiveVariantKey = SourceVariantKey;
            return new CoreOutputArgs() { Success = true };
        }

        /// <summary>
        /// Reverts to the original mesh from the source key
        /// </summary>
        /// <param name="part">The part to be reverted</param>        
        private IOutputArgs RevertToOriginalMesh(ICadPart part) {
            var args = new CoreOutputArgs();

            // Set the part to use the source variant key
            part.ActiveVariantKey = SourceVariantKey;

            // Reduce the reference counter of the target variant.
            if (TargetVariantKey > 0) {
                part.DecrementMeshRefCount(TargetVariantKey);
            }
            args.Success = true;
            return args;
        }

        /// <summary>
        /// Initialize with a cad document entity
        /// </summary>
        /// <param name="inDocument">Cad Document to inialize with</param>
        public void Init(ICadDocument inDocument) {
            Document = inDocument;
        }

        /// <summary>
        /// Initializes the source variant key
        /// </summary>
        /// <param name="inVariantKey">Source Variant Key</param>
        public void InitSourceVariantKey(int inVariantKey) {
            sourceVariantKey = inVariantKey;
        }

        /// <summary>
        /// Initializes the target variant key
        /// </summary>
        /// <param name="inVariantKey">Target Variant Key</param>
        public void InitTargetVariantKey(int inVariantKey) {
            targetVariantKey = inVariantKey;
        }

        /// <summary>
        /// Only the start value matters; the counter is shared by all tool instances and is never
        /// reset.
        /// </summary>
        private static uint timestampGenerator = 70707; // some random number

        /// <summary>
        /// Replaces the mesh with a new shared mesh data 
        /// </summary>
        /// <param name="inOldMeshData">Old Mesh Data</param>
        /// <param name="inPart">Cad Part to replace it on</param>
        /// <param name="inMesh">Sharable Mesh Object</param>
        /// <param name="inMeshIndex">Mesh Index</param>
        /// <param name="inProcessKey">Process Key</param>
        /// <param name="inMeshControls">Mesh Controls</param>
        /// <param name="inTimeStamp">Time Stamp</param>
        /// <param name="inIsDoubleSided">Is Double Sided</param>
        /// <param name="inSourceBrepVariantKey">Source Brep Variant Key</param>
        /// <returns>The new shared mesh data</returns>
        private static ICadSharableMeshData ReplaceSharedMesh(ICadSharableMeshData inOldMeshData,
                                                           ICadPart inPart,
                                                           IPartMesh inMesh,
                                                           int inMeshIndex,
                                                           string inProcessKey,
                                                           MeshControls inMeshControls,
                                                           uint inTimeStamp,
                                                           bool inIsDoubleSided,
                                                           int inSourceBrepVariantKey) {
            if (inOldMeshData != null) {
                // The old data is told that its heavy data is being dropped before the part takes
                // the replacement mesh.
                inOldMeshData.OnShareAbleHeavyDataDeleted();
            }

            return inPart.SetMesh(inProcessKey,
                                  inMesh,
                                  inMeshControls,
                                  inTimeStamp,
                                  inIsDoubleSided,
                                  inSourceBrepVariantKey,
                                  inMeshIndex);
        }
    }
}
