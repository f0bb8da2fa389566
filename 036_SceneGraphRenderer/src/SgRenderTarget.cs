#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using Selmevex.Core.Framework;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Documents.Script;
using Selmevex.Core.Framework.Primitives;
using Selmevex.Core.Framework.Primitives.Mesh;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Math;
using Selmevex.Core.Framework.Toolkits;
using Selmevex.Core.Framework.CommandSets;
using static Selmevex.Core.Framework.Utility.TestBrowserExternalProcessManager;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Remoting.Contexts;

#endregion

namespace SceneGraphRenderer
{
    public class SgRenderTarget : IRenderer, ITestBrowserExternalProcessRenderTarget
    {
        /// <summary>
        /// Raised when the placement is dirty. This might also raise for things not
        /// related to placement, so be careful when using it.
        /// </summary>
        public event EventHandler<EventArgs> PlacementDirty;

        private ICadProduct product;
        private IBrowserRenderer browser;
        private readonly ITestBrowserExternalProcessRenderTargetFactory renderTargetFactory;
        private readonly SgSceneWriter sceneWriter;
        public CadScriptRetriever RetrieveRecipe;

        public event EventHandler<EventArgs> BoxCrossSectionDirty;
        public event EventHandler<EventArgs> SceneCleared;
        public event EventHandler<EventArgs> AddedAnnotation;
        public event EventHandler<EventArgs> AddedOverlayTextBox;

        private bool isTestMode = false;
        private bool hasBoxClippingPlaneInfo = false;
        private bool hasRootNode = false;

        private Color defaultSelectionColorColor;
        private Color defaultAssociationColor;
        private Color defaultQueryColor;
        private Color defaultCrossSectionCapColor;
        private int defaultPlacementWidgetSize;
        private List<Vector3d> defaultCompassAxisLabelTriangleDataX;
        private string defaultCompassAxisLabelX;
        private List<Vector3d> defaultCompassAxisLabelTriangleDataY;
        private string defaultCompassAxisLabelY;
        private List<Vector3d> defaultCompassAxisLabelTriangleDataZ;
        private string defaultCompassAxisLabelZ;

        private bool defaultSelectionColorColorInit = true;
        private bool defaultAssociationColorInit = true;
        private bool defaultQueryColorInit = true;
        private bool defaultCrossSectionCapColorInit = true;
        private bool defaultPlacementWidgetSizeInit = true;
        private bool defaultCompassAxisLabelTriangleDataXInit = true;
        private bool defaultCompassAxisLabelTriangleDataYInit = true;
        private bool defaultCompassAxisLabelTriangleDataZInit = true;

        private Dictionary<int, ICadGdtOccurrence> gdtOccurrenceSceneDictionary = new Dictionary<int, ICadGdtOccurrence>();
        private Dictionary<int, List<ICadGdtOccurrence>> gdtIdToGdtOccurrencesDictionary = new Dictionary<int, List<ICadGdtOccurrence>>();
        private Dictionary<int, ICadOverlayTextBoxOccurrence> overlayTextBoxOccurrenceSceneDictionary = new Dictionary<int, ICadOverlayTextBoxOccurrence>();

        private EViewProjectionMode viewProjectionMode;
        private static RenderSettings renderSettings;
        private static RenderMode renderMode;

        private bool firePlacementDirtyEventEnabled = true;

        private bool buildBoxCrossSectionTool = true;
        private int boxCrossSectionToolNodeId;

        private int boxCrossSectionPlaneXPosId;
        private int boxCrossSectionPlaneXNegId;

        private int boxCrossSectionPlaneYPosId;
        private int boxCrossSectionPlaneYNegId;

        private int boxCrossSectionPlaneZPosId;
        private int boxCrossSectionPlaneZNegId;

        private Dictionary<int, SGNodeType> nodeTypes = new Dictionary<int, SGNodeType>();

        /// <summary>
        /// This fills nodeTypes from the browser in one round trip, so GetNodeType usually avoids a
        /// query per node.
        /// </summary>
        private void CacheNodeTypes()
        {
            nodeTypes.Clear();
            var result = (List<Object>)browser.JavascriptQuery("gc.getAllNodeTypes");
            // The query returns a flat list of id and type pairs: [id0, type0, id1, type1, ...].
            // Example: a result of 6 entries fills 3 cache entries. Dictionary.Add throws if the
            // browser reports the same id twice.
            for (int i = 0; i < result.Count; i += 2)
                nodeTypes.Add((int)result[i], (SGNodeType)result[i + 1]);
        }

        public static BinaryWriter GetBinaryWriter(int defaultSize = 1024)
        {
            // The initial capacity is only a hint and the stream grows as needed. The caller owns
            // the writer and reads the bytes through BaseStream.
            return new BinaryWriter(new MemoryStream(defaultSize));
        }

        public static MemoryStream ToMemoryStream(List<int> list)
        {
            // Each int is written as 4 little-endian bytes, so 3 ids give a 12-byte stream. The
            // stream position is left at the end, not rewound to zero.
            var stream = new MemoryStream(list.Count * 4);
            var writer = new BinaryWriter(stream);
            foreach (int value in list)
            {
                writer.Write(value);
            }
            return stream;
        }

        /// <summary>
        /// Node types are cached per id. Only ClearScene paths and rebuilds refill the cache, so a
        /// stale id can return an old type until the next rebuild.
        /// </summary>
        private SGNodeType GetNodeType(int nodeId)
        {
            SGNodeType nodeType;
            if (nodeTypes.TryGetValue(nodeId, out nodeType))
            {
                return nodeType;
            }

            // On a cache miss the type comes from the browser. A zero result is returned but not
            // cached, so the lookup is retried on the next call and can succeed once the node
            // exists.
            nodeType = (SGNodeType)browser.JavascriptQuery("getNodeType", nodeId);
            if (nodeType != 0)
            {
                nodeTypes.Add(nodeId, nodeType);
            }
            return nodeType;
        }

        /// <summary>
        /// The sceneWriter shares these three dictionaries by reference. It fills them while
        /// writing, and ClearScene empties them, so they must never be replaced by new instances.
        /// </summary>
        public SgRenderTarget(IBrowserRenderer browser, ITestBrowserExternalProcessRenderTargetFactory renderTargetFactory)
        {
            this.browser = browser;
            this.renderTargetFactory = renderTargetFactory;
            this.sceneWriter = new SgSceneWriter(gdtOccurrenceSceneDictionary, gdtIdToGdtOccurrencesDictionary, overlayTextBoxOccurrenceSceneDictionary);
            // The new instance registers itself globally as the current render target of the
            // external-process manager.
            TestBrowserExternalProcessManager.SetTestBrowserExternalProcessRenderTarget(this);
        }

        public void SetBrowser(IBrowserRenderer browser)
        {
            this.browser = browser;
        }

        public object GetBrowser()
        {
            return browser;
        }

        public void BrowserExternalProcessReplaceInstance(BrowserExternalProcessPort port)
        {
            // When the browser process is replaced, the new instance starts with default state.
            // InitBrowser replays the first-recorded colours, widget size and compass labels into
            // it.
            this.renderTargetFactory.BrowserExternalProcessReplaceInstance(port, this);
            InitBrowser();
        }

        public void FocusRenderer()
        {
            browser.FocusRenderer();
        }

        public bool IsTestMode()
        {
            return isTestMode;
        }

        public void SetIsTestMode(bool isTestMode)
        {
            this.isTestMode = isTestMode;
        }

        /// <summary>
        /// Helper function to determine if the internal render engine's interface
        /// 'Initialize' function call has been completed (i.e. the internal render
        /// engine ready to receive method calls).
        /// </summary>
        /// <returns>
        /// true - internal render engine ready to receive method calls
        /// false - internal render engine isn't ready to receive method calls
        /// </returns>
        private bool BrowserIsReady()
        {
            return browser.BrowserIsReady();
        }

        /// <summary>
        /// This is the method that initializes the rendering engine
        /// </summary>
        public void InitBrowser()
        {
            // Initialize the selection and association colors
            SetSelectionColor(defaultSelectionColorColor);
            SetAssociationColor(defaultAssociationColor);
            SetQueryColor(defaultQueryColor);
            SetCrossSectionCapColor(defaultCrossSectionCapColor);
            SetPlacementWidgetSize(defaultPlacementWidgetSize);
            // Axis ids 0, 1 and 2 map to X, Y and Z. These lists must not be null here, because
            // CompassAxisLabel reads their Count.
            CompassAxisLabel(defaultCompassAxisLabelTriangleDataX, defaultCompassAxisLabelX, 0);
            CompassAxisLabel(defaultCompassAxisLabelTriangleDataY, defaultCompassAxisLabelY, 1);
            CompassAxisLabel(defaultCompassAxisLabelTriangleDataZ, defaultCompassAxisLabelZ, 2);
        }

        /// <summary>
        /// Check the rendering engine's display needs to be built, and if so, then convert the internal
        /// cad display data to a format which the engine can use
        /// </summary>
        public void BuildScene(ICadDocument cadDocument)
        {
            // The product is stored in a field so RefreshStaleRootOccurrences can use it later,
            // including from AddOccurrenceToScene.
            product = cadDocument.GetProduct();

            // The browser decides whether the document's scene is stale. If it is not, nothing is
            // sent and the node-type cache is kept as it is.
            bool rebuild = Convert.ToBoolean(browser.JavascriptQuery("needsRebuild", cadDocument.Id));
            if (rebuild)
            {
                // Test mode is pushed before the scene is built so that the build runs with the
                // browser's test behaviour already set.
                browser.Javascript("setIsTestMode", isTestMode);
                var root = cadDocument.GetProduct().RootOccurrence;
                if (root != null)
                {
                    // build up the scene
                    browser.Javascript("buildSceneGraph", sceneWriter.WriteSceneGraph(cadDocument));

                    // build up parts
                    var partsToCreate = product.Parts.ToList();
                    int chunkIndex = 0;
                    var totalNumberOfChunks = partsToCreate.Count();

                    int chunkId;
                    // Each pass sends one chunk and the writer returns the index of the last item
                    // it consumed. The loop restarts one past that index and stops once the last
                    // index, count minus one, has been sent. Example: 10 parts written 4 per chunk
                    // return 3, 7 and 9, giving three calls. With an empty list the count is 0, so
                    // the test compares against -1 and the loop runs exactly once.
                    do
                    {
                        Tuple<MemoryStream, int> itemAndNextChunkId = sceneWriter.WritePartsChunk(partsToCreate, chunkIndex, totalNumberOfChunks);
                        MemoryStream chunkOfScenePart = itemAndNextChunkId.Item1;
                        chunkId = itemAndNextChunkId.Item2;
                        browser.Javascript("buildScenePartChunk", chunkOfScenePart);
                        // The next chunk starts right after the last item written. If this stopped
                        // advancing, the loop would resend the same chunk forever.
                        chunkIndex = chunkId + 1;
                    } while (chunkId < totalNumberOfChunks - 1);

                    // build up GD&Ts
                    var annotationsToCreate = product.GdtAnnotations.ToList();
                    chunkIndex = 0;
                    totalNumberOfChunks = annotationsToCreate.Count();
                    // Annotations follow parts because they are drawn relative to occurrences
                    // already built. The chunking rule is the same as for parts: a single pass
                    // when the list is empty.
                    do
                    {
                        Tuple<MemoryStream, int> itemAndNextChunkId = sceneWriter.WriteGdtAnnotationsChunk(annotationsToCreate, chunkIndex, totalNumberOfChunks);
                        MemoryStream chunkOfSceneAnnotation = itemAndNextChunkId.Item1;
                        chunkId = itemAndNextChunkId.Item2;
                        browser.Javascript("buildSceneGdtAnnotationChunk", chunkOfSceneAnnotation);
                        chunkIndex = chunkId + 1;
                    } while (chunkId < totalNumberOfChunks - 1);

                    // build up SG's
                    var supplementalGeometriesToCreate = product.SupplementalGeometry.ToList();
                    chunkIndex = 0;
                    totalNumberOfChunks = supplementalGeometriesToCreate.Count();
                    // Supplemental geometry is chunked the same way as parts and annotations. One
                    // pass always happens, even with nothing to send.
                    do
                    {
                        Tuple<MemoryStream, int> itemAndNextChunkId = sceneWriter.WriteSupplementalGeometriesChunk(supplementalGeometriesToCreate, chunkIndex, totalNumberOfChunks);
                        MemoryStream chunkOfSceneSupplementalGeometry = itemAndNextChunkId.Item1;
                        chunkId = itemAndNextChunkId.Item2;
                        browser.Javascript("buildSceneSupplementalGeometryChunk", chunkOfSceneSupplementalGeometry);
                        chunkIndex = chunkId + 1;
                    } while (chunkId < totalNumberOfChunks - 1);

                    // Shared colours and materials go after every chunk so they can apply to all
                    // parts, annotations and geometry already sent. buildSceneInitialize must come
                    // last, once the scene is complete.
                    browser.Javascript("buildSceneSharedColorsAndMaterials", sceneWriter.WriteSceneSharedColorsAndMaterials(cadDocument));
                    browser.Javascript("buildSceneInitialize");

                    // This runs only after the scene has been initialized, and it builds the tool
                    // only once per scene. The flag is set back to true in ClearScene.
                    BuildBoxCrossSectionTool(cadDocument);
                }

                // The node-type cache is refilled after every rebuild, even when the root is null,
                // because node ids in the browser may have changed. Refilling also drops entries
                // from the previous scene.
                CacheNodeTypes();
                RefreshStaleRootOccurrences();
            }
        }

        private void RefreshStaleRootOccurrences()
        {
            // Overlay text boxes or annotations whose owner is not the export root trigger one
            // browser refresh per kind. Each loop stops at the first mismatch, so the refresh is
            // sent at most once per kind per call.
            if (product != null && product.RootComponentForExport != null)
            {
                var targetOwnerId = product.RootComponentForExport.Id;

                foreach (var overlayTextBox in product.OverlayTextBoxes)
                {
                    if (overlayTextBox.OwnerComponentId != targetOwnerId)
                    {
                        browser.Javascript("refreshOverlayTextBoxes");
                        break;
                    }
                }

                foreach (var gdtOccurrence in product.GdtAnnotations)
                {
                    if (gdtOccurrence.OwnerComponentId != targetOwnerId)
                    {
                        browser.Javascript("refreshGdtAnnotations");
                        break;
                    }
                }
            }
        }

        #region Helper functions for passing actual json that Firefox can process
        private Dictionary<string, object> MakeJsonObject()
        {
            return new Dictionary<string, object>();
        }

        private void AddJsonField(Dictionary<string, object> json, string name, object value)
        {
            json.Add(name, value);
        }
        #endregion Helper functions for passing actual json that Firefox can process

        #region Helper functions to converting data to an object supported by Firefox bridge

        private List<double> ToDoubleList(Vector3d vect)
        {
            return new List<double> { vect.X, vect.Y, vect.Z };
        }

        private List<double> ToDoubleList(object result)
        {
            if (result == null)
                return new List<double>(0);
            List<object> objList = (List<object>)result;
            return objList.ConvertAll(new Converter<object, double>(x => Convert.ToDouble(x)));
        }

        private List<double> ToDoubleList(double[] array)
        {
            return new List<double>(array);
        }

        private List<int> ToIntList(object result)
        {
            if (result == null)
                return new List<int>(0);
            List<object> objList = (List<object>)result;
            return objList.ConvertAll(new Converter<object, int>(x => Convert.ToInt32(x)));
        }
        #endregion Helper functions to converting data to an object supported by Firefox bridge

        private void BuildBoxCrossSectionTool(ICadDocument cadDocument)
        {
            if (buildBoxCrossSectionTool)
            {
                boxCrossSectionToolNodeId = cadDocument.AllocateNewId();

                boxCrossSectionPlaneXPosId = cadDocument.AllocateNewId();
                boxCrossSectionPlaneXNegId = cadDocument.AllocateNewId();

                boxCrossSectionPlaneYPosId = cadDocument.AllocateNewId();
                boxCrossSectionPlaneYNegId = cadDocument.AllocateNewId();

                boxCrossSectionPlaneZPosId = cadDocument.AllocateNewId();
                boxCrossSectionPlaneZNegId = cadDocument.AllocateNewId();

                browser.Javascript("buildBoxCrossSectionTool", boxCrossSectionToolNodeId,
                    boxCrossSectionPlaneXPosId, boxCrossSectionPlaneXNegId, boxCrossSectionPlaneYPosId,
                    boxCrossSectionPlaneYNegId, boxCrossSectionPlaneZPosId, boxCrossSectionPlaneZNegId);
                buildBoxCrossSectionTool = false;
            }
        }

        public void RebuildGdt(ICadGdtOccurrence gdtOccurrence, Annotation3dEditData annotation3dEditData)
        {
            browser.Javascript("rebuildGdt", sceneWriter.WriteRebuildGdt(gdtOccurrence, annotation3dEditData));
        }

		public void RebuildMultipleGdt(List<Tuple<ICadGdtOccurrence, Annotation3dEditData>> gdts)
		{
			// The scene writer output for each GD&T becomes one argument, passed as a single
			// object array.
			var actions = gdts.Select(item => sceneWriter.WriteRebuildGdt(item.Item1, item.Item2)).
				                            ToArray();

			// Pass the parameters like this in order to avoid calling function with variable number of parameters,
			// which is not supported by SubSet3D.
			object[] parameters = actions;
			browser.Javascript("rebuildMultipleGdt", parameters);
		}

        public void RebuildSupplementalGeometry(ICadSupplementalGeometryOccurrence sgOccurrence)
        {
            browser.Javascript("rebuildSupplementalGeometry", sceneWriter.WriteRebuildSupplementalGeometry(sgOccurrence));
        }

        public void RebuildOverlayTextBox(ICadOverlayTextBoxOccurrence overlayTextOccurrence, OverlayTextBoxData overlayTextBoxData)
        {
            browser.Javascript("rebuildOverlayTextBox", sceneWriter.WriteRebuildOverlayTextBox(overlayTextOccurrence, overlayTextBoxData));
        }

        public void SuspendRedraw()
        {
            browser.Javascript("suspendRedraw");
        }

        public void ResumeRedraw()
        {
            browser.Javascript("resumeRedraw");
        }

        /// <summary>
        /// Modifies an occurrence's deleted state in the scene.
        /// </summary>
        /// <param name="cadDocument">A cad document.</param>
        /// <param name="ownerId">The id of the owner component, if any.</param>
        /// <param name="entityId">An entityId of an occurrence.</param>
        public void ModifyOccurrenceInScene(ICadDocument cadDocument, int? ownerId, int entityId)
        {
            var product = cadDocument.GetProduct();
            var nodeType = GetNodeType(entityId);
            if (nodeType == SGNodeType.Part)
            {
                var partOccurrence = product.OccurrenceById(entityId) as ICadComponentOccurrence;
                if (partOccurrence.IsDeleted)
                {
                    browser.Javascript("deleteOccurrence", entityId);
                }
                else
                {
                    browser.Javascript("undeleteOccurrence", entityId);
                }
            }
            else if (nodeType == SGNodeType.Assembly)
            {
                var assemblyOccurrence = product.OccurrenceById(entityId) as ICadComponentOccurrence;
                if (assemblyOccurrence.IsDeleted)
                {
                    browser.Javascript("deleteOccurrence", entityId);
                }
                else
                {
                    browser.Javascript("undeleteOccurrence", entityId);
                }
            }
            else if (nodeType == SGNodeType.Gdt)
            {
                var selectedGdtOccurrence = product.GetGdtOccurrenceById(entityId);
                if (selectedGdtOccurrence.IsDeleted)
                {
                    browser.Javascript("deleteOccurrence", entityId);

                    /* Highlight faces */
                    var ownerCadProduct = selectedGdtOccurrence.OwnerCadDoc.GetProduct();
                    var writer = GetBinaryWriter();
                    // Faces associated with the deleted GD&T are highlighted in red at the
                    // brightest level. The pairs are collected over every occurrence of each
                    // face's part.
                    foreach(var gdtAssociation in selectedGdtOccurrence.Gdt.GdtAssociations)
                    {
                        if (gdtAssociation.EntityType == EntityType.Face)
                        {
                            var face = ownerCadProduct.FindFaceByCoreEntityId(gdtAssociation);
                            if (face != null)
                            {
                                foreach(var partOccurrence in ownerCadProduct.FindFacePartOccurrencesByCoreEntityId(gdtAssociation))
                                {
                                    writer.Write(partOccurrence.Id);
                                    writer.Write(face.FacePid);
                                }
                            }
                        }
                    }

                    // This call is sent even when no face pair was written, so the browser may
                    // receive an empty stream.
                    browser.Javascript("highlightMultipleFaces", (MemoryStream)writer.BaseStream,
                        (int)EHighlightMode.Brightest, (int)EHighlightStyle.HighlightStyleRed);
                }
                else
                {
                    browser.Javascript("undeleteOccurrence", entityId);
                }

                // A GD&T that is shown again is rebuilt from its 3D annotation, if one exists, to
                // restore its geometry in the scene.
                if (selectedGdtOccurrence.IsDeleted == false)
                {
                    var a3d = Recipe().FindAnnotation3DFromGdtNode(selectedGdtOccurrence);
                    var editData = a3d != null ? new Annotation3dEditData(a3d, false) : null;
                    RebuildGdt(selectedGdtOccurrence, editData);
                }
            }
            else if (nodeType == SGNodeType.SupplementalGeometry)
            {
                var supplementalGeometryOccurrence = product.GetSupplementalGeometryOccurrenceById(entityId);
                if (supplementalGeometryOccurrence != null)
                {
                    if (supplementalGeometryOccurrence.IsDeleted)
                    {
                        browser.Javascript("deleteOccurrence", entityId);                        
                    }
                    else
                    {
                        RebuildSupplementalGeometry(supplementalGeometryOccurrence);
                    }
                }
            }
            else if (nodeType == SGNodeType.Body)
            {
                // Body nodes have no deletion state to sync here, so the call is a no-op.
                return;
            }
            else
            {
                // Fallback. This is used when the entity is a part or an assembly, but hasn't occurrences which are
                // direct children of the ownerId entity.
                var ownerOfGdtOccurence = ownerId.HasValue ? product.ComponentById(ownerId.Value) : null;
                var gdtOccurence = ownerOfGdtOccurence?.FindGdtById(entityId);
                if (gdtOccurence != null)
                {
                    // An occurrence of the part has been modified, so find its gdt in the model after it has been constructed used the propper
                    // part-occurrences matrix.
                    foreach (var partOccurrence in ownerOfGdtOccurence.Occurrences)
                    {
                        var gdtOccurrence = partOccurrence.GetGdtOccurrenceByGdtId(entityId);
                        if (gdtOccurrence != null)
                        {
                            ModifyOccurrenceInScene(cadDocument, ownerId, gdtOccurrence.Id);
                        }
                    }
                }
                else
                {
                    // Only occurrences the browser knows as Part nodes are remeshed, and nothing
                    // is sent if none qualify.
                    List<ICadPartOccurrence> partOccurrences = new List<ICadPartOccurrence>();
                    foreach (var occurrence in product.GetOccurrencesForEntity(entityId))
                    {
                        if (occurrence is ICadPartOccurrence partOccurrence)
                        {
                            var partNodeType = GetNodeType(partOccurrence.Id);
                            if (partNodeType == SGNodeType.Part)
                                partOccurrences.Add(partOccurrence);
                        }
                    }

                    if (partOccurrences.Any())
                    {
                        browser.Javascript("rebuildPartMesh", sceneWriter.WriteRebuildPartMesh(partOccurrences, true));
                    }
                }
            }
        }

        /// <summary>
        /// Modify occurrence colors associated with the entityId (either none,
        /// or only the part faces or edges color has changed,
        /// or we need some kind of partial refresh on it, or total rebuild on it)
        /// </summary>
        /// <param name="cadDocument">A cad document.</param>
        /// <param name="ownerId">The id of the owner component, if any.</param>
        /// <param name="entityId">An entityId of an occurrence.</param>
        /// <param name="facesChanged">True if the part's have changed, as oppose to other color changes (sketch
        /// color, query color, etc.), which currently issue a complete rebuild of the part colors.</param>
        public void ModifyOccurrenceColorsInScene(ICadDocument cadDocument, int? ownerId, int entityId, bool facesChanged)
        {
            var product = cadDocument.GetProduct();
            var nodeType = GetNodeType(entityId);
            if (nodeType == SGNodeType.Part)
            {
                var partOccurrence = product.OccurrenceById(entityId) as ICadPartOccurrence;
                // A full rebuild is used when faces changed or when there is no override colour,
                // reading each face's real colour. Otherwise only the override is refreshed.
                if (facesChanged || partOccurrence?.OverrideColor == null)
                    RebuildPartColors(partOccurrence, entityId);
                else
                    RefreshPartColors(partOccurrence, entityId);
            }
            else
            {
                // For non-part ids the call recurses into each part occurrence, so assemblies
                // update part by part.
                foreach (var partOccurrence in product.GetOccurrencesForEntity(entityId))
                {
                    if (partOccurrence is ICadPartOccurrence eachPartOccurrence1)
                    {
                        ModifyOccurrenceColorsInScene(cadDocument, ownerId, eachPartOccurrence1.Id, facesChanged);
                    }
                }
            }
        }

        private void RebuildPartColors(ICadPartOccurrence partOccurrence, int partOccurrenceId)
        {
            JsNumberArrayWriter writer = new JsNumberArrayWriter();
            // The record starts with the occurrence id, then one mesh block per body, or a single
            // block when the part has no bodies.
            writer.WriteInt(partOccurrenceId);
            // write the data for each mesh in each part occurrence (since a part can contain multiple bodies)
            if (partOccurrence.ReferencedPart.BodiesCount == 0)
            {
                WriteRebuildColorDataForMesh(writer, partOccurrence);
            }
            else
            {
                int bodyIndex = 0;
                foreach (var body in partOccurrence.ReferencedPart.Bodies)
                {
                    WriteRebuildColorDataForMesh(writer, partOccurrence);
                    bodyIndex++;
                }
            }
            // does the operation of writing the color back to the part
            browser.Javascript("rebuildPartColors", ToDoubleList(writer.GetNumberArray()));
        }

        // does the operation of reading the color off the part
        private void WriteRebuildColorDataForMesh(JsNumberArrayWriter writer, ICadPartOccurrence partOccurrence)
        {
            ICadSharableMeshData sharableMesh = partOccurrence.GetSharableMesh();
            bool hasSharableMesh = sharableMesh != null;
            // A false flag tells the browser no face colours follow. When true, the face colours
            // follow in GetFaces order, which must match the browser's face order.
            writer.WriteBoolean(hasSharableMesh);
            if (hasSharableMesh)
            {
                IEnumerable<ICadFace> faces = sharableMesh.GetFaces();
                foreach (ICadFace face in faces)
                {
                    writer.WriteColor(face.RealColor);
                }
            }
        }

        private void RefreshPartColors(ICadPartOccurrence partOccurrence, int partOccurrenceId)
        {
            JsNumberArrayWriter writer = new JsNumberArrayWriter();
            writer.WriteInt(partOccurrenceId);
            if (partOccurrence.ReferencedPart.BodiesCount == 0)
            {
                WriteRefreshColorDataForMesh(writer, partOccurrence);
            }
            else
            {
                int bodyIndex = 0;
                foreach (var body in partOccurrence.ReferencedPart.Bodies)
                {
                    WriteRefreshColorDataForMesh(writer, partOccurrence);
                    bodyIndex++;
                }
            }

            browser.Javascript("refreshPartColors", ToDoubleList(writer.GetNumberArray()));
        }

        private void WriteRefreshColorDataForMesh(JsNumberArrayWriter writer, ICadPartOccurrence partOccurrence)
        {
            // The override colour is written as a flag followed by the colour only when present.
            // The browser must read the flag to know whether a colour follows.
            Color4f overrideColor = partOccurrence.OverrideColor;
            if (overrideColor != null)
            {
                writer.WriteBoolean(true);
                writer.WriteColor(overrideColor);
            }
            else
            {
                writer.WriteBoolean(false);
            }
        }

        public void ModifyFlashingStateInScene(ICadDocument cadDocument, int entityId)
        {
            if (cadDocument.GetProduct() is ICadProduct product)
            {
                if (product.EntityById(entityId) is ICadEntity entity)
                {
                    if (entity is ICadPartOccurrence partOccurrence)
                    {
                        // Only part occurrences flash. Other entity types are ignored.
                        SetFlashing(new List<int>(new int[] { entityId }), partOccurrence.ViewFlashing);
                    }
                }
            }
        }

        /// <summary>
        /// Set the multi flashing state of the provided occurrences.
        /// </summary>
        /// <param name="entityIds">The list of entity ids whose flashing state needs to be updated.</param>
        /// <param name="state">Whether or not flashing should be enabled.</param>
        public void SetFlashing(List<int> entityIds, bool state)
        {
            browser.Javascript("setMultiFlashing", entityIds, state);
        }

        /// <summary>
        /// Modify the colors in the scene for multiple entities
        /// </summary>
        /// <param name="cadDocument">The cad document containing the entities.</param>
        /// <param name="entityIds">The entity ids to modify the colors in the scene for</param>
        public void ModifyViewColorsInSceneForMultipleEntities(ICadDocument cadDocument, List<int> entityIds, float strength)
        {
            if (cadDocument.GetProduct() is ICadProduct product)
            {
                // The first id's occurrence decides the colour and opacity for the whole list. An
                // empty list does nothing.
                if (entityIds.Count == 0)
                    return;
                if (product.EntityById(entityIds[0]) is ICadEntity entity)
                {
                    ICadPartOccurrence partOccurrence = entity as ICadPartOccurrence;
                    if (partOccurrence.OverrideColorToDisplay != null)
                    {
                        // strength is passed through with the colour. UpdateScene always uses 1.0.
                        browser.Javascript("setViewColorAndStrengthForMultipleEntities",
                            ToMemoryStream(entityIds), ColorToJSON(partOccurrence.OverrideColorToDisplay.ToDotNet), strength);
                    }
                    else
                    {
                        browser.Javascript("clearViewColorForMultipleEntities", ToMemoryStream(entityIds));
                    }
                    if (partOccurrence.QueryViewOverrideOpacity != null)
                    {
                        browser.Javascript("setViewOpacityForMultipleEntities", ToMemoryStream(entityIds), partOccurrence.QueryViewOverrideOpacity);
                    }
                    else
                    {
                        browser.Javascript("clearViewOpacityForMultipleEntities", ToMemoryStream(entityIds));
                    }
                }
            }
        }

        /// <summary>
        /// Force refresh the view color from the current app setting
        /// </summary>
        /// <param name="cadDocument">The cad document containing the occurrence</param>
        /// <param name="occurrenceId">The occurrence to refresh</param>
        public void RefreshViewColorWithStrength(ICadDocument cadDocument, int occurrenceId, float strength)
        {
            List<int> entityIds = new List<int>
            {
                occurrenceId
            };
            ModifyViewColorsInSceneForMultipleEntities(cadDocument, entityIds, strength);
        }

        /// <summary>
        /// This method gets called when an assembly occurrence's instance has been
        /// modified. We need to update its transform to reflect the placement
        /// changes that came from the CAD.
        /// </summary>
        /// <param name="cadDocument">A cad document.</param>
        /// <param name="entityId">An occurrence id.</param>
        public void ModifyTransformInScene(ICadDocument cadDocument, int? ownerId, int entityId)
        {
            if (cadDocument.GetProduct() is ICadProduct product)
            {
                if (product.EntityById(entityId) is ICadEntity entity)
                {
                    if (entity is ICadComponentOccurrence nativeOccurrence)
                    {
                        ICadInstance nativeInstance = nativeOccurrence.Instance;
                        if (nativeInstance != null)
                        {
							Matrix4x4 matrix = nativeInstance.Transform;
                            SetTransformMatrix(entityId, matrix);
                        }
                    }
                }
            }
        }

        private void SetTransformMatrix(int entityId, Matrix4x4 matrix)
        {
            browser.Javascript("setTransformMatrix", entityId, ToDoubleList(matrix.ToDoubles()));
        }

        private void RemoveOccurrenceFromScene(int entityId)
        {
            browser.Javascript("removeOccurrenceFromScene", entityId);
        }

        private void AddOccurrenceToScene(ICadDocument cadDocument, int entityId)
        {
            var product = cadDocument.GetProduct();
            var partOccurrence = product.OccurrenceById(entityId);
            if (partOccurrence != null)  // part occurrence or assembly occurrence
            {
                // Occurrences created by an IAddCharmCmdArgs command are meshed on their own.
                // Anything else forces a full BuildScene, which only rebuilds if the browser
                // reports that it needs one.
                var commandArg = Recipe().GetCommandArgByActionId(partOccurrence.Instance.ActionId);
                if (commandArg is IAddCharmCmdArgs)
                {
                    List<ICadPartOccurrence> partOccurrences = new List<ICadPartOccurrence>();
                    partOccurrences.Add(partOccurrence as ICadPartOccurrence);
                    // very similar to rebuild part mesh which should be a step to better out of box tessellation support
                    browser.Javascript("rebuildPartMesh", sceneWriter.WriteRebuildPartMesh(partOccurrences, false));
                    RefreshStaleRootOccurrences();
                    Dirty();
                }
                else
                {
                    BuildScene(cadDocument);
                }
            }
            else
            {
                var childOccurrence = product.ChildOccurrenceById(entityId);
                if (childOccurrence != null)   // GD&T or Annotations
                {
                    SafeAddChildToSceneComponent(childOccurrence);
                }
                else
                {
                    // Ids that are neither occurrences nor child occurrences are rejected rather
                    // than ignored.
                    throw new ApplicationException("Unknown entity type, cannot add it to scene.");
                }
            }
        }

        /// <summary>
        /// Add child object from its occurrence node - only accept valid kinds of child node occurrences
        /// </summary>
        private void SafeAddChildToSceneComponent(ICadChildOccurrence childOccurrence)
        {
            if (childOccurrence is ICadGdtOccurrence)
            {
                AddChildToSceneComponent(childOccurrence);
                if (((ICadGdtOccurrence)childOccurrence).IsAnnotation3D)
                {
                    // This event fires only for GD&T that are 3D annotations, after they are in
                    // the scene. It is raised with no sender.
                    AddedAnnotation(null, null);
                }
            }
            else if (childOccurrence is ICadSupplementalGeometryOccurrence)
            {
                AddChildToSceneComponent(childOccurrence);
            }
            else if (childOccurrence is ICadOverlayTextBoxOccurrence)
            {
                AddChildToSceneComponent(childOccurrence);
            }
            else if (childOccurrence is ICadViewOccurrence)
            {
                // Views are not displayed
                return;
            }
            else
            {
                throw new ApplicationException("Unknown entity type for new occurrence, cannot add it to the scene.");
            }
        }

        /// <summary>
        /// Add newly created component to document - check for the cases we understand
        /// </summary>
        private void AddChildToSceneComponent(ICadChildOccurrence childOccurrence)
        {
            if (childOccurrence is ICadGdtOccurrence gdtOccurrence)
            {
                // GD&T or your 3D annotation
                var a3d = Recipe().FindAnnotation3DFromGdtNode(gdtOccurrence);
                // The true flag here differs from the false flag used in ModifyOccurrenceInScene.
                // It marks this as a newly added annotation.
                var editData = a3d != null ? new Annotation3dEditData(a3d, true) : null;
                RebuildGdt(gdtOccurrence, editData);
            }
            else if (childOccurrence is ICadSupplementalGeometryOccurrence)
            {
                // Supplemental geometry
                var sg = childOccurrence as ICadSupplementalGeometryOccurrence;
                RebuildSupplementalGeometry(sg);
            }
            else if (childOccurrence is ICadOverlayTextBoxOccurrence)
            {
                // Overlay text box
                var ovTextBox = childOccurrence as ICadOverlayTextBoxOccurrence;
                // The overlay text box data is copied field by field from the model, because the
                // scene writer works from this data and not from the occurrence.
                OverlayTextBoxData overlayTextBoxData = new OverlayTextBoxData();
                overlayTextBoxData.occurrenceId = ovTextBox.Id;
                overlayTextBoxData.textBoxBoxType = ovTextBox.OverlayTextBox.TextBoxBoxType;
                overlayTextBoxData.textBoxLeaderLineType = ovTextBox.OverlayTextBox.TextBoxLeaderLineType;
                overlayTextBoxData.textBoxBorderWidth = ovTextBox.OverlayTextBox.TextBoxBorderWidth;
                overlayTextBoxData.textBoxBorderColor = ovTextBox.OverlayTextBox.TextBoxBorderColor;
                overlayTextBoxData.textBoxBackgroundColor = ovTextBox.OverlayTextBox.TextBoxBackgroundColor;
                overlayTextBoxData.hasLeaderLine3dAnchorPoint = ovTextBox.OverlayTextBox.HasLeaderLineStart;
                overlayTextBoxData.leaderLine3dAnchorPoint = ovTextBox.OverlayTextBox.LeaderLineStart;
                overlayTextBoxData.end = ovTextBox.OverlayTextBox.LeaderLineEnd;
                overlayTextBoxData.width = ovTextBox.OverlayTextBox.TextBoxWidth;
                overlayTextBoxData.richText = ovTextBox.OverlayTextBox.RichText;
                RebuildOverlayTextBox(ovTextBox, overlayTextBoxData);
            }
        }

        /// <summary>
        /// Called by the client when he wants to get the
        /// camera's position in the scene.
        /// </summary>
        public Vector3d GetCameraPosition()
        {
            if (BrowserIsReady())
            {
                List<double> position = ToDoubleList(browser.JavascriptQuery("getCameraPosition"));
                // Defaults are returned until the browser is ready: origin for position, +Y for
                // up, -Z for view direction, 1.0 for window and target distance, and 0 for field
                // of view.
                return new Vector3d((double)position[0], (double)position[1], (double)position[2]);
            }
            else
                return new Vector3d(0, 0, 0);
        }

        /// <summary>
        /// Called by the client when he wants to get the
        /// camera's up vector.
        /// </summary>
        public Vector3d GetCameraUpVector()
        {
            if (BrowserIsReady())
            {
                List<double> v = ToDoubleList(browser.JavascriptQuery("getCameraUpVector"));
                return new Vector3d(v[0], v[1], v[2]);
            }
            else
                return new Vector3d(0, 1, 0);
        }

        /// <summary>
        /// Called by the client when he wants to get the
        /// direction camera is pointing at.
        /// </summary>
        public Vector3d GetCameraViewDirection()
        {
            if (BrowserIsReady())
            {
                List<double> v = ToDoubleList(browser.JavascriptQuery("getCameraViewDirection"));
                return new Vector3d(v[0], v[1], v[2]);
            }
            else
                return new Vector3d(0, 0, -1);
        }

        /// <summary>
        /// Called by the client when he wants to get the
        /// camera's window size.
        /// </summary>
        /// <returns>The camera's window size.</returns>
        public float GetCameraWindowSize()
        {
            if (BrowserIsReady())
            {
                return Convert.ToSingle(browser.JavascriptQuery("getCameraWindowSize"));
            }
            else
                return 1.0f;
        }

        /// <summary>
        /// Called by the client when he wants to get the
        /// camera's field of view.
        /// </summary>
        /// <returns>The camera's field of view.</returns>
        public float GetCameraFieldOfView()
        {
            if (BrowserIsReady())
            {
                return Convert.ToSingle(browser.JavascriptQuery("getCameraFieldOfView"));
            }
            return 0.0f;
        }

        /// <summary>
        /// Private: util for operations that may change the camera in some way, viewFit, camera placement, etc.
        /// </summary>
        private void SetCamera(ICameraSettings settings, bool fixedCameraSettings, bool direct)
        {
            if (settings != null)
            {
                // The projection mode is cached here so GetCameraProjectionMode answers without a
                // browser query. A null settings object does nothing.
                viewProjectionMode = settings.Projection;
                bool isPerspectiveProjectionMode = settings.Projection == EViewProjectionMode.Perspective;
                float fieldOfView = settings.FieldOfView;
                browser.Javascript("setCamera", ToDoubleList(settings.Position),
                    ToDoubleList(settings.UpVector),
                    ToDoubleList(settings.ViewDirection),
                    settings.WindowSize, isPerspectiveProjectionMode,
                    settings.TargetDistance, fieldOfView,
                    new List<double>() { settings.ClipX, settings.ClipY }, fixedCameraSettings, direct);
                Dirty();
            }
        }

        /// <summary>
        /// Set a camera with specific settings (such as the ones in a CadView).
        /// </summary>
        public void SetCameraWithSettings(ICameraSettings settings)
        {
            SetCamera(settings, true, false);
        }

        /// <summary>
        /// Set a camera with specific settings (such as the ones in a CadView) directly (no animation).
        /// </summary>
        public void SetCameraDirect(ICameraSettings settings)
        {
            SetCamera(settings, true, true);
        }

        /// <summary>
        /// Called by the client when he wants to get the
        /// distance from camera's position to the target
        /// of his interest (usually the center of the model).
        /// </summary>
        /// <returns>The camera's target distance.</returns>
        public float GetCameraTargetDistance()
        {
            if (BrowserIsReady())
            {
                return Convert.ToSingle(browser.JavascriptQuery("getCameraTargetDistance"));
            }
            else
                return 1.0f;
        }

        public void SetClippingPlanes(List<Plane3d> clippingPlanes)
        {
            if (clippingPlanes != null)
            {
                List<object> planes = new List<object>();
                // An empty list is still sent, as an empty array, which clears the planes in the
                // browser. A null list sends nothing.
                if (clippingPlanes.Any())
                {
                    foreach (var clip in clippingPlanes)
                    {
                        var point = clip.PointOnPlane;
                        var normal = clip.NormalVector;
                        // Each plane is sent as an object with p for a point on the plane and n
                        // for the normal, each given as [x, y, z].
                        Dictionary<string, object> planeData = MakeJsonObject();
                        AddJsonField(planeData, "p", ToDoubleList(point));
                        AddJsonField(planeData, "n", ToDoubleList(normal));
                        planes.Add(planeData);
                    }
                }
                browser.Javascript("setClippingPlanes", planes);
            }
        }

        public void SetBoxClippingPlaneInfo(BoxClippingPlaneInfo boxClippingPlaneInfo)
        {
            if (boxClippingPlaneInfo != null)
            {
                // The flag is set before sending so that ClearBoxClippingPlaneInfo knows there is
                // something to clear. A null argument changes nothing.
                hasBoxClippingPlaneInfo = true;

                // Six faces are written in a fixed order of a flag, four corner vectors and three
                // matrices each, and the disabled-occurrence id list comes last.
                // GetBoxClippingPlaneInfo reads the same order back, so the two must change
                // together.
                var writer = new JsNumberArrayWriter();
                for (int i = 0; i < 6; i++)
                {
                    writer.WriteBoolean(boxClippingPlaneInfo.enabled[i]);
                    writer.WriteVector3d(boxClippingPlaneInfo.v0[i]);
                    writer.WriteVector3d(boxClippingPlaneInfo.v1[i]);
                    writer.WriteVector3d(boxClippingPlaneInfo.v2[i]);
                    writer.WriteVector3d(boxClippingPlaneInfo.v3[i]);
                    writer.WriteMatrix4x4(boxClippingPlaneInfo.transform[i]);
                    writer.WriteMatrix4x4(boxClippingPlaneInfo.placement[i]);
                    writer.WriteMatrix4x4(boxClippingPlaneInfo.coordinateSystem[i]);
                }

                writer.WriteIntList(boxClippingPlaneInfo.disabledClippingOccurrenceIds);

                browser.Javascript("setBoxClippingPlaneInfo", boxClippingPlaneInfo.primaryClippingPlane,
                    boxClippingPlaneInfo.margin, ToDoubleList(writer.GetNumberArray()));
            }
        }

        /// <summary>
        /// Clear the box clipping plane information to prevent the visibility of the cross-section tool compass.
        /// </summary>
        /// <remarks>
        /// The browser needs to be ready to ensure that the script is executed.
        /// </remarks>
        public void ClearBoxClippingPlaneInfo()
        {
            if (BrowserIsReady())
            {
                // The clear is sent only if info was set since the last clear or scene clear. The
                // flag is reset only when the browser was ready, so a clear requested too early is
                // kept for a later call.
                if (hasBoxClippingPlaneInfo)
                {
                    browser.Javascript("clearBoxClippingPlaneInfo");
                    hasBoxClippingPlaneInfo = false;
                }
            }
        }

        public List<Plane3d> GetClippingPlanes()
        {
            var clippingPlanes = ToDoubleList(browser.JavascriptQuery("getClippingPlanes"));
            List<Plane3d> planes = new List<Plane3d>();
            var i = 0;
            // The layout is a count followed by six doubles per plane, point then normal. Example:
            // [2, p, n, p, n] holds 13 values. An empty or null result makes the first index read
            // throw.
            var numPlanes = (int)clippingPlanes[i++];
            for (var planeIndex = 0; planeIndex < numPlanes; planeIndex++)
            {
                var p = new Vector3d(clippingPlanes[i++], clippingPlanes[i++], clippingPlanes[i++]);
                var n = new Vector3d(clippingPlanes[i++], clippingPlanes[i++], clippingPlanes[i++]);
                Plane3d plane = new Plane3d(p, n);
                planes.Add(plane);
            }
            return planes;
        }

        /// <summary>
        /// Returns the box clipping plane info in our scene (the contextual 
        /// compass clipping plane tool).
        /// </summary>
        /// <returns>The box clipping plane info.</returns>
        public BoxClippingPlaneInfo GetBoxClippingPlaneInfo()
        {
            var boxClippingPlaneInfo = (List<object>)browser.JavascriptQuery("getBoxClippingPlaneInfo");
            var reader = new JsObjectArrayReader(boxClippingPlaneInfo.ToArray());
            BoxClippingPlaneInfo info = new BoxClippingPlaneInfo();
            info.primaryClippingPlane = reader.ReadInt();
            info.margin = reader.ReadFloat();

            // This must mirror the write order in SetBoxClippingPlaneInfo exactly. The fields are
            // filled in place with Set, so the info's arrays are expected to be allocated by its
            // constructor.
            for (int i = 0; i < 6; i++)
            {
                info.enabled[i] = reader.ReadBool();
                info.v0[i].Set(reader.ReadVector3d());
                info.v1[i].Set(reader.ReadVector3d());
                info.v2[i].Set(reader.ReadVector3d());
                info.v3[i].Set(reader.ReadVector3d());
                info.transform[i].Set(reader.ReadMatrix4x4());
                info.placement[i].Set(reader.ReadMatrix4x4());
                info.coordinateSystem[i].Set(reader.ReadMatrix4x4());
            }
            info.disabledClippingOccurrenceIds = reader.ReadIntList();
            return info;
        }

        /// <summary>
        /// Set the size of the placement widget
        /// </summary>
        /// <param name="sizeInPercent">Size as a percentage of default widget size.</param>
        public void SetPlacementWidgetSize(int sizeInPercent)
        {
            // Only the first size ever passed is kept as the default for InitBrowser, and later
            // calls do not change it. The value is still forwarded whenever the browser is ready.
            if (defaultPlacementWidgetSizeInit)
            {
                this.defaultPlacementWidgetSize = sizeInPercent;
                this.defaultPlacementWidgetSizeInit = false;
            }

            if (BrowserIsReady())
            {
                browser.Javascript("setPlacementWidgetSize", sizeInPercent);
            }
        }

        /// <summary>
        /// Request to clear the scene
        /// </summary>
        public void ClearScene()
        {
            gdtOccurrenceSceneDictionary.Clear();
            gdtIdToGdtOccurrencesDictionary.Clear();
            overlayTextBoxOccurrenceSceneDictionary.Clear();
            browser.Javascript("clearScene");
            // After a clear, the next build allocates new ids for the cross-section tool. The
            // clipping and root flags are reset to match the empty browser scene.
            buildBoxCrossSectionTool = true;
            hasBoxClippingPlaneInfo = false;
            hasRootNode = false;
            FireSceneCleared();
        }

        /// <summary>
        /// Fires the SceneCleared event
        /// </summary>
        private void FireSceneCleared()
        {
            // SceneCleared is raised with no null check, so a subscriber must exist before
            // ClearScene is called.
            SceneCleared(this, null);
        }

        public ICadGdtOccurrence GetGdtOccurrenceById(int annotationId)
        {
            ICadGdtOccurrence gdtOccurrence;
            if (gdtOccurrenceSceneDictionary.TryGetValue(annotationId, out gdtOccurrence))
            {
                return gdtOccurrence;
            }
            return null;
        }

        public ICadOverlayTextBoxOccurrence GetOverlayTextBoxOccurrenceById(int overlayTextBoxId)
        {
            ICadOverlayTextBoxOccurrence overlayTextOccurrence;
            if (overlayTextBoxOccurrenceSceneDictionary.TryGetValue(overlayTextBoxId, out overlayTextOccurrence))
            {
                return overlayTextOccurrence;
            }
            return null;
        }

        public Vector3d GetAnnotation3DTextLocationLeaderLineAnchor(int annotationId)
        {
            var gdtOccurrence = GetGdtOccurrenceById(annotationId);
            // This throws if the id is not in the scene dictionary or has no 3D annotation.
            var a3D = Recipe().FindAnnotation3DFromGdtNode(gdtOccurrence);
            return a3D.TextLocation;
        }

        public Vector3d GetAnnotation3DTextBox0(int annotationId)
        {
            var gdtOccurrence = GetGdtOccurrenceById(annotationId);
            var a3D = Recipe().FindAnnotation3DFromGdtNode(gdtOccurrence);
            return a3D.TextBoxVertex0;
        }

        public Vector3d GetAnnotation3DTextBox1(int annotationId)
        {
            var gdtOccurrence = GetGdtOccurrenceById(annotationId);
            var a3D = Recipe().FindAnnotation3DFromGdtNode(gdtOccurrence);
            return a3D.TextBoxVertex1;
        }

        public Vector3d GetAnnotation3DTextBox2(int annotationId)
        {
            var gdtOccurrence = GetGdtOccurrenceById(annotationId);
            var a3D = Recipe().FindAnnotation3DFromGdtNode(gdtOccurrence);
            return a3D.TextBoxVertex2;
        }

        public Vector3d GetAnnotation3DTextBox3(int annotationId)
        {
            var gdtOccurrence = GetGdtOccurrenceById(annotationId);
            var a3D = Recipe().FindAnnotation3DFromGdtNode(gdtOccurrence);
            return a3D.TextBoxVertex3;
        }

        /// <summary>
        /// Check whether the specified entity is represented somewhere in the
        /// scene. If the entity has been created from the PDM and not by
        /// the native app, than it might not have any occurrence whatsoever.
        /// </summary>
        /// <param name="occurrenceId">An entity's id to check.</param>
        /// <returns>true/false depending.</returns>
        public bool IsInScene(int occurrenceId)
        {
            return Convert.ToBoolean(browser.JavascriptQuery("isInScene", occurrenceId));
        }
        /// <summary>
        /// Check whether the specified entity id has a given highlight style enabled
        /// </summary>
        /// <param name="occurrenceId">An entity's id to check.</param>
        /// <param name="highlightStyle">Used to specify what highlighting style we are querying</param>
        /// <returns>true/false depending.</returns>
        public bool HasHighlightStyle(int occurrenceId, EHighlightStyle highlightStyle)
        {
            return Convert.ToBoolean(browser.JavascriptQuery("hasHighlightStyle", occurrenceId, (int)highlightStyle));
        }

        public bool HasXYClips(out float xClip, out float yClip)
        {
            if (BrowserIsReady())
            {
                var xyClips = (List<object>)browser.JavascriptQuery("hasXYClips");
                // The result is [hasClips, x, y]. When there are no clips, both outputs are -1.
                bool hasClips = Convert.ToBoolean(xyClips[0]);
                if (hasClips)
                {
                    xClip = Convert.ToSingle(xyClips[1]);
                    yClip = Convert.ToSingle(xyClips[2]);
                    return true;
                }
            }
            xClip = -1.0f;
            yClip = -1.0f;
            return false;
        }

        /// <summary>
        /// Set the rendering mode (Wireframe, HiddenLine ...)
        /// </summary>
        public void SetRenderMode(RenderMode renderMode)
        {
            // The mode is stored statically, so it is shared by every instance. Hidden line always
            // turns transparency off, and WebGL shading restores it from the static render
            // settings.
            SgRenderTarget.renderMode = renderMode;
            switch (renderMode)
            {
                case RenderMode.WebGLShading:
                    browser.Javascript("setRenderMode", 0);
                    // This reads the static renderSettings, which must have been set by
                    // SetRenderSettings before switching to WebGL shading.
                    SetRenderTransparency(renderSettings.Transparent);
                    break;
                case RenderMode.HiddenLine:
                    browser.Javascript("setRenderMode", 1);
                    SetRenderTransparency(false); // remove transparency for HLV
                    break;
            }
        }

        public RenderMode GetRenderMode()
        {
            return renderMode;
        }

        public bool OccurrenceIsDeletedInSceneGraph(int occurrenceId)
        {
            return Convert.ToBoolean(browser.JavascriptQuery("occurrenceIsDeletedInSceneGraph", occurrenceId));
        }

        public void IncludeBodyOccurrencesWithPartOccurrencesWhenApplyingShow(bool includeBodyOccurrencesWithPartOccurrences)
        {
            browser.Javascript("includeBodyOccurrencesWithPartOccurrencesWhenApplyingShow", includeBodyOccurrencesWithPartOccurrences);
        }

        public void ForceUpdateShowOnTop(int occurrenceId, bool showOnTop)
        {
            browser.Javascript("forceUpdateShowOnTop", occurrenceId, showOnTop);
        }

        public ICadScriptDocument Recipe()
        {
            return RetrieveRecipe();
        }

        /// <summary>
        /// Each rich text style setter focuses the renderer first so the style applies to the
        /// active text editor.
        /// </summary>
        public void SetRichTextStyleFont(string font) { FocusRenderer(); browser.Javascript("setRichTextStyleFont", font); }
        public void SetRichTextStyleFontSize(string size) { FocusRenderer(); browser.Javascript("setRichTextStyleFontSize", size); }
        public void SetRichTextStyleColor(string color) { FocusRenderer(); browser.Javascript("setRichTextStyleColor", color); }
        public void SetRichTextStyleBold(bool bold) { FocusRenderer(); browser.Javascript("setRichTextStyleBold", bold); }
        public void SetRichTextStyleItalic(bool italic) { FocusRenderer(); browser.Javascript("setRichTextStyleItalic", italic); }
        public void SetRichTextStyleAlignment(string alignment) { FocusRenderer(); browser.Javascript("setRichTextStyleAlignment", alignment); }
        public void SetTextBoxStyleBoxType(string boxType) { FocusRenderer(); browser.Javascript("setTextBoxStyleBoxType", boxType); }
        public void SetTextBoxStyleLeaderLineType(string leaderLineType) { FocusRenderer(); browser.Javascript("setTextBoxStyleLeaderLineType", leaderLineType); }
        public void SetTextBoxStyleBorderWidth(string borderWidth) { FocusRenderer(); browser.Javascript("setTextBoxStyleBorderWidth", borderWidth); }
        public void SetTextBoxStyleBorderColor(string borderColor) { FocusRenderer(); browser.Javascript("setTextBoxStyleBorderColor", borderColor); }
        public void SetTextBoxStyleBackgroundColor(string backgroundColor) { FocusRenderer(); browser.Javascript("setTextBoxStyleBackgroundColor", backgroundColor); }

        /// <summary>
        /// Set the camera projection mode (Orthographic or Perspective)
        /// </summary>
        public void SetCameraProjectionMode(EViewProjectionMode value)
        {
            viewProjectionMode = value;
            if (value == EViewProjectionMode.Perspective)
            {
                browser.Javascript("setCameraProjectionMode", true);
            }
            else
            {
                browser.Javascript("setCameraProjectionMode", false);
            }
        }

        public EViewProjectionMode GetCameraProjectionMode()
        {
            return viewProjectionMode;
        }

        public bool HasRootNode()
        {
            if (BrowserIsReady())
            {
                if (!hasRootNode)
                {
                    // Only a true result is cached. False is asked for again on each call until a
                    // root appears, and ClearScene resets it.
                    hasRootNode = Convert.ToBoolean(browser.JavascriptQuery("hasRootNode"));
                }
                return hasRootNode;
            }
            return false;
        }

        public void SyncRendererForTest()
        {
            if (IsTestMode())
            {
                // The synchronous call blocks until the browser finishes pending work. It runs
                // only in test mode.
                browser.JavascriptSync("syncRendererForTest");
            }
        }

        /// <summary>
        /// Resize the renderer for the given width and height
        /// </summary>
        public void Resize(int inWidth, int inHeight)
        {
            browser.Javascript("resize", inWidth, inHeight);
        }

        /// <summary>
        /// Center the scene into view
        /// </summary>
        public void ViewFit()
        {
            // An empty list fits the whole scene.
            browser.Javascript("viewFit", new List<int>());
        }

        public void ViewFit(List<int> objectIds)
        {
            browser.Javascript("viewFit", objectIds);
        }

        /// <summary>
        /// Get the current render settings.
        /// </summary>
        /// <returns>The current render settings.</returns>
        public RenderSettings GetRenderSettings()
        {
            return renderSettings;
        }

        /// <summary>
        /// Set the current render settings
        /// </summary>
        /// <param name="renderSettings">The render settings.</param>
        public void SetRenderSettings(RenderSettings renderSettings)
        {
            // keep track of this so it can be restored safely
            SgRenderTarget.renderSettings = renderSettings;

            SetRenderWireFrame(renderSettings.Wireframe);
            SetRenderTransparency(renderSettings.Transparent);
        }

        /// <summary>
        /// Sets the 'wireframe' state
        /// </summary>
        /// <param name="wireFrame">A boolean for wire frame state</param>
        private void SetRenderWireFrame(bool wireFrame)
        {
            if (wireFrame)
            {
                browser.Javascript("setViewStyle", 1);
            }
            else
            {
                browser.Javascript("setViewStyle", 0);
            }
        }

        /// <summary>
        /// Sets the 'transparency' state
        /// </summary>
        /// <param name="transparent">A boolean for transparency state</param>
        private void SetRenderTransparency(bool transparent)
        {
            if (transparent)
            {
                browser.Javascript("setTransparencyMode", 1);
            }
            else
            {
                browser.Javascript("setTransparencyMode", 0);
            }
        }

        /// <summary>
        /// Do a ray cast against the model and returns new selections based
        /// on the rendered geometry's intersection with the ray.
        /// </summary>
        /// <param name="pickOrigin">
        /// Ray to intersect geometry with
        /// </param>
        /// <param name="entityIdToDistance">
        /// The output array of pick results sorted
        /// from the closest to the farthest from
        /// pickOrigin along the pickDirection.
        /// </param>
        public void PickObjects(Vector3d pickOrigin, float maxDistance, Dictionary<int, float> entityIdToDistance)
        {
            Dictionary<string, object> pickParmsObj = MakeJsonObject();
            AddJsonField(pickParmsObj, "pickOrigin", ToDoubleList(pickOrigin));
            AddJsonField(pickParmsObj, "maxDistance", maxDistance);

            var result = ToDoubleList(browser.JavascriptQuery("pickObjects", pickParmsObj));
            // The caller's dictionary is cleared and refilled, so earlier contents are lost even
            // when nothing is hit.
            entityIdToDistance.Clear();
            // Results come as id and distance pairs, and an odd trailing entry is ignored.
            // Dictionary.Add throws if an id appears twice.
            int count = result.Count / 2;
            for (int i = 0; i < count; i++)
            {
                int entityId = Convert.ToInt32(result[i * 2]);
                float distance = Convert.ToSingle(result[i * 2 + 1]);
                entityIdToDistance.Add(entityId, distance);
            }
        }

        private List<ICadGdtOccurrence> GetGdtOccurrencesByGdtId(int gdtId)
        {
            List<ICadGdtOccurrence> gdtOccurrences;
            if (gdtIdToGdtOccurrencesDictionary.TryGetValue(gdtId, out gdtOccurrences))
            {
                return gdtOccurrences;
            }
            return null;
        }

        /// <summary>
        /// Highlights multiple objects in a list of object ids.
        /// </summary>
        /// <param name="inObjectIds">
        /// Array of ids of the objects to highlight
        /// </param>
        /// <param name="inHighlightMode">
        /// Type of highlight to transition to
        /// </param>
        public int HighlightMultipleObjects(List<int> inObjectIds, EHighlightMode inHighlightMode,
            EHighlightStyle inHighlightStyle, ICadProduct product)
        {
            if (inObjectIds == null)
            {
                return 0;
            }

			// Each writer collects raw ints. Faces and edges go as occurrence id and pid pairs,
			// and groups as single ids, matching the JS decoders.
			BinaryWriter highlightFacesWriter = GetBinaryWriter();
			BinaryWriter highlightEdgesWriter = GetBinaryWriter();
			BinaryWriter highlightGroupsWriter = GetBinaryWriter();

            // Groups for the listed ids are highlighted first with the caller's style. Derived
            // faces, edges and groups below always use the red style and are sent only when
            // non-empty.
            if (inObjectIds.Count > 0)
            {
				browser.Javascript("highlightMultipleGroups", ToMemoryStream(inObjectIds),
					(int)inHighlightMode, (int)inHighlightStyle);                
            }

            foreach (int entityId in inObjectIds)
            {
                var nodeType = GetNodeType(entityId);

                if (nodeType == SGNodeType.Gdt)
                {
                    var occurrence = GetGdtOccurrenceById(entityId);
                    if (occurrence != null && occurrence.IsDeleted == false)
                    {
                        foreach (var association in occurrence.Gdt.GdtAssociations)
                        {
                            if (association.EntityType.HasSome(EntityType.Part | EntityType.Solid | EntityType.Sheet))
                            {
                                var entity = product.FindEntityByCoreEntityId(association);
                                if(entity != null)
                                {
                                    highlightGroupsWriter.Write(entity.Id);
                                }
                            }
                            else if (association.EntityType == EntityType.Face)
                            {
                                var face = product.FindFaceByCoreEntityId(association);
                                if (face != null)
                                {
                                    // The occurrence breadcrumb pins the face to one occurrence.
                                    // Without it, the face is highlighted on every occurrence of
                                    // its part.
                                    var occurrenceWithFace = product.OccurrenceByBreadcrumb(association.OccurrenceBreadcrumb);
                                    if(occurrenceWithFace != null)
                                    {
                                        highlightFacesWriter.Write(occurrenceWithFace.Id);
                                        highlightFacesWriter.Write(face.FacePid);
                                    }
                                    else
                                    {
                                        foreach(var partOccurrence in product.FindFacePartOccurrencesByCoreEntityId(association))
                                        {
                                            highlightFacesWriter.Write(partOccurrence.Id);
                                            highlightFacesWriter.Write(face.FacePid);
                                        }
                                    }
                                }
                            }
                            else if (association.EntityType == EntityType.Edge)
                            {
                                // An edge in a known occurrence is written directly, even when the
                                // edge lookup would fail. Otherwise it is written on every
                                // occurrence that contains it.
                                var occurrenceWithEdge = product.OccurrenceByBreadcrumb(association.OccurrenceBreadcrumb);
                                if(occurrenceWithEdge != null)
                                {
                                    highlightEdgesWriter.Write(occurrenceWithEdge.Id);
                                    highlightEdgesWriter.Write(association.EntityId);
                                }
                                else
                                {
                                    var edge = product.FindEdgeCurveByCoreEntityId(association);
                                    if (edge != null)
                                    {
                                        foreach (var partOccurrence in product.FindEdgePartOccurrencesByCoreEntityId(association))
                                        {
                                            highlightEdgesWriter.Write(partOccurrence.Id);
                                            highlightEdgesWriter.Write(association.EntityId);
                                        }
                                    }
                                }
                            }
                            else if (association.EntityType == EntityType.BreakWidgetFeature)
                            {
                                // A break widget association refers to another GD&T id, and all of
                                // its scene occurrences are highlighted.
                                var gdtOccurrences = GetGdtOccurrencesByGdtId(association.EntityId);
                                if (gdtOccurrences != null)
                                {
                                    foreach (var gdtOccurrence in gdtOccurrences)
                                    {
                                        highlightGroupsWriter.Write(gdtOccurrence.Id);
                                    }
                                }
                            }
                            else if (association.EntityType == EntityType.AssemblyFeature)
                            {
                                // ParentId may name an assembly or a part, and both branches are
                                // tried. A definition-level geometry matches by id across every
                                // occurrence of its owner.
                                var assembly = product.AssemblyById(association.ParentId);
                                if(assembly != null)
                                {
                                    var entity = product.FindEntityByCoreEntityId(association);
                                    if (entity is ICadSupplementalGeometry)
                                    {
                                        foreach(var assemblyOccurrence in assembly.Occurrences)
                                        {
                                            foreach(var sg in assemblyOccurrence.SupplementalGeometryNodes)
                                            {
                                                var currentSG = sg.SupplementalGeometry;
                                                if(currentSG.Id == association.EntityId)
                                                {
                                                    highlightGroupsWriter.Write(sg.Id);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        var sg = entity as ICadSupplementalGeometryOccurrence;
                                        if (sg != null)
                                        {
                                            highlightGroupsWriter.Write(sg.Id);
                                        }
                                    }

                                }
                                var part = product.PartById(association.ParentId);
                                if (part != null)
                                {
                                    var entity = product.FindEntityByCoreEntityId(association);
                                    if (entity is ICadSupplementalGeometry)
                                    {
                                        foreach (var partOccurrence in part.Occurrences)
                                        {
                                            foreach (var sg in partOccurrence.SupplementalGeometryNodes)
                                            {
                                                var currentSG = sg.SupplementalGeometry;
                                                if (currentSG.Id == association.EntityId)
                                                {
                                                    highlightGroupsWriter.Write(sg.Id);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        var sg = entity as ICadSupplementalGeometryOccurrence;
                                        if (sg != null)
                                        {
                                            highlightGroupsWriter.Write(sg.Id);
                                        }
                                    }
                                }
                            }
                            else if (association.EntityType == EntityType.Body)
                            {
                                var entity = product.FindEntityByCoreEntityId(association);
                                var part = entity as ICadPart;
                                foreach (var partOccurrence in part.Occurrences)
                                {
                                    highlightGroupsWriter.Write(partOccurrence.Id);
                                }

                            }
                        }
                    }
                }
            }

            if (highlightFacesWriter.BaseStream.Length > 0)
            {
                browser.Javascript("highlightMultipleFaces", (MemoryStream)highlightFacesWriter.BaseStream,
                    (int)inHighlightMode, (int)EHighlightStyle.HighlightStyleRed);
            }

            if (highlightEdgesWriter.BaseStream.Length > 0)
            {
                browser.Javascript("highlightMultipleEdges", (MemoryStream)highlightEdgesWriter.BaseStream,
                    (int)inHighlightMode, (int)EHighlightStyle.HighlightStyleRed);
            }

            if(highlightGroupsWriter.BaseStream.Length > 0)
            {
                browser.Javascript("highlightMultipleGroups", (MemoryStream)highlightGroupsWriter.BaseStream,
                     (int)inHighlightMode, (int)EHighlightStyle.HighlightStyleRed);
            }

            // The return value is always 0. The highlight outcome is not reported.
            return 0;
        }

        /// <summary>
        /// Highlights an object in the scene. The lit showcases
        /// coordinates that the client app may not have been aware
        /// that were a part of this object.
        /// </summary>
        /// <param name="inObjectId">
        /// The object id to be highlighted
        /// </param>
        /// <param name="inHighlightMode">
        /// Mode to transition the highlighted object to
        /// </param>
        public int HighlightObject(int inObjectId, EHighlightMode inHighlightMode,
            EHighlightStyle inHighlightStyle, ICadProduct product)
        {
            return HighlightMultipleObjects(new List<int> { inObjectId }, inHighlightMode,
                                            inHighlightStyle, product);
        }

        /// <summary>
        /// Highlights multiple faces in a list of Ids.
        /// The pids list is constructed as a set of { occurrenceId, facePid }
        /// pairs.
        /// </summary>
        /// <param name="inObjectAndFacePids">
        /// Array of ids of faces to highlight with their object context ids
        /// </param>
        /// <param name="inHighlightMode">
        /// Type of highlight to transition to
        /// </param>
        public int HighlightMultipleFaces(List<int> inObjectAndFacePids, EHighlightMode inHighlightMode, EHighlightStyle inHighlightStyle)
        {
            browser.Javascript("highlightMultipleFaces", ToMemoryStream(inObjectAndFacePids), (int)inHighlightMode, (int)inHighlightStyle);
            return 0;
        }

        /// <summary>
        /// Highlights a face within an object in the scene.
        /// </summary>
        /// <param name="inObjectId">
        /// The id of the object in the scene that contains the face to
        /// be highlighted.
        /// </param>
        /// <param name="inFacePid">
        /// The pid of the face to be highlighted.
        /// </param>
        /// <param name="inHighlightMode">
        /// Mode to transition the highlighted object to
        /// </param>
        public int HighlightFace(int inObjectId, int inFacePid, EHighlightMode inHighlightMode, EHighlightStyle inHighlightStyle)
        {
            browser.Javascript("highlightFace", inObjectId, inFacePid, (int)inHighlightMode, (int)inHighlightStyle);
            return 0;
        }

        /// <summary>
        /// Highlights multiple edge in a list of Ids.
        /// The pids list is constructed as a set of { occurrenceId, edgePid }
        /// pairs.
        /// </summary>
        /// <param name="inObjectAndEdgePids">
        /// Array of ids of edges to highlight with their object context ids
        /// </param>
        /// <param name="inHighlightMode">
        /// Type of highlight to transition to
        /// </param>
        private void HighlightMultipleEdges(MemoryStream inObjectAndEdgePids, EHighlightMode inHighlightMode, EHighlightStyle inHighlightStyle)
        {
            browser.Javascript("highlightMultipleEdges", inObjectAndEdgePids, (int)inHighlightMode, (int)inHighlightStyle);
        }

        /// <summary>
        /// Highlights a edge within an object in the scene.
        /// </summary>
        /// <param name="inObjectId">
        /// The id of the object in the scene that contains the edge to
        /// be highlighted.
        /// </param>
        /// <param name="inEdgePid">
        /// The pid of the edge to be highlighted.
        /// </param>
        /// <param name="inHighlightMode">
        /// Mode to transition the highlighted object to
        /// </param>
        private void HighlightEdge(int inObjectId, int inEdgePid, EHighlightMode inHighlightMode, EHighlightStyle inHighlightStyle)
        {
            browser.Javascript("highlightEdge", inObjectId, inEdgePid, (int)inHighlightMode, (int)inHighlightStyle);
        }

        /// <summary>
        /// Set the visibility of a specified object. This function assumes the object
        /// is in the database and is a part of the scene.
        /// </summary>
        /// <param name="inObjectId">
        /// The id of the object whose visibility will be changed
        /// </param>
        /// <param name="inShowMode">
        /// Visibility mode to transition the object  to
        /// </param>
        public void SetObjectVisibility(int inObjectId, EHideShowMode inShowMode, bool suppressAssemblyHighlight)
        {
            browser.Javascript("setObjectVisibility", inObjectId, (int)inShowMode, suppressAssemblyHighlight);
        }

        /// <summary>
        /// Check whether the specified object is hidden. This function
        /// assumes the object is in the database and is a part of the scene.
        /// </summary>
        /// <param name="inObjectId">
        /// The id of the object to test
        /// </param>
        /// <returns>
        /// True for hidden, or False for not hidden (visible)
        /// </returns>
        public bool IsObjectHidden(int inObjectId)
        {
            return Convert.ToBoolean(browser.JavascriptQuery("isObjectHidden", inObjectId));
        }

        public bool AllObjectsHaveVisibilityState(List<int> inObjectIds, bool visible)
        {
            return Convert.ToBoolean(browser.JavascriptQuery("allObjectsHaveVisibilityState", ToMemoryStream(inObjectIds), visible));
        }

        /// <summary>
        /// This method is called when the renderer set as dirty.
        /// Implementers should make sure only one redraw happens even
        /// if this method is called multiple times.
        /// </summary>
        public void Dirty()
        {
            if (BrowserIsReady())
            {
                browser.Javascript("redraw");
            }
        }

        /// <summary>
        /// Place the camera on the given placement axis
        /// The axis parameter is the same for rotate and translate axes,
        /// so it should be between 0 and 2 included.
        /// </summary>
        public void SetCameraToPlacementAxis(int axis, bool negate)
        {
            browser.Javascript("setCameraToPlacementAxis", axis, negate);
        }

        /// <summary>
        /// As a result of double clicking, find parts with the matching occurrences below or at the location.
        /// The return value indicates if one or more movable faces(1) from same part or pmi(2) was clicked or nothing(0)
        /// </summary>
        public int SetDoubleClick(int x, int y, bool negate)
        {
            // The return value is 0 for nothing hit, 1 for movable faces of one part and 2 for
            // PMI.
            return (int)browser.JavascriptQuery("setDoubleClick", x, y, negate);
        }

        /// <summary>
        /// Returns the best match for the current plane
        /// </summary>
        /// <returns>The work plane direction.</returns>
        public Vector3d GetAnnotationPlaneDirection()
        {
            // The view direction is reversed to face the viewer, and the nearest of the six world
            // axes by angle wins. Ties keep the lower index, so +X beats -X.
            Vector3d direction = GetCameraViewDirection().Negative();
            Vector3d up = GetCameraUpVector();
            Vector3d right = up.Cross(direction);
            direction.NormalizeInPlace();
            up.NormalizeInPlace();
            right.NormalizeInPlace();

            Vector3d[] candidates = new Vector3d[6];
            candidates[0] = new Vector3d(1.0, 0.0, 0.0);
            candidates[1] = new Vector3d(-1.0, 0.0, 0.0);
            candidates[2] = new Vector3d(0.0, 1.0, 0.0);
            candidates[3] = new Vector3d(0.0, -1.0, 0.0);
            candidates[4] = new Vector3d(0.0, 0.0, 1.0);
            candidates[5] = new Vector3d(0.0, 0.0, -1.0);

            float[] angles = new float[6];
            for (int i = 0; i < 6; i++)
            {
                angles[i] = Vector3d.AngleInDegrees(direction, candidates[i]);
            }

            // Look for the closest axis
            int index = 0;
            float min = angles[0];
            for (int i = 1; i < 6; i++)
            {
                if (angles[i] < min)
                {
                    min = angles[i];
                    index = i;
                }
            }

            // The result is the candidate[index]
            return new Vector3d(candidates[index].X, candidates[index].Y, candidates[index].Z);
        }

        public int GetAnnotationStartOccurrenceId()
        {
            // The return value is always -1.
            return -1;
        }

        /// <summary>
        /// Reset an occurrence placement
        /// </summary>
        public void ResetPlacement(bool resetCoordinateSystem, int entityId, bool firePlacementDirtyEvent)
        {
            browser.Javascript("resetPlacement", entityId, resetCoordinateSystem);
            if (firePlacementDirtyEvent)
            {
                FirePlacementDirty();
            }
        }

        /// <summary>
        /// Reset multiple occurrences' placements.
        /// </summary>
        public void ResetPlacementMultiple(bool resetCoordinateSystem, List<int> entityIds, bool firePlacementDirtyEvent)
        {
            browser.Javascript("resetPlacementMultiple", ToMemoryStream(entityIds),
                                  resetCoordinateSystem);
            if (firePlacementDirtyEvent)
            {
                FirePlacementDirty();
            }
        }
        
        public void ResetCrossSectionBoundingBox()
        {
            browser.Javascript("resetCrossSectionBoundingBox");
            FireBoxCrossSectionDirty();
        }

        public void SetCurrentlySelectedClippingPlaneAsPrimary()
        {
            browser.Javascript("setCurrentlySelectedClippingPlaneAsPrimary");
            FireBoxCrossSectionDirty();
        }

        public void DisableClippingForSelectedOccurrences(int[] occurrences)
        {
            var writer = new JsNumberArrayWriter();
            writer.WriteIntArray(occurrences);
            browser.Javascript("disableClippingForSelectedOccurrences", ToDoubleList(writer.GetNumberArray()));
            FireBoxCrossSectionDirty();
        }

        public void EnableClippingForSelectedOccurrences(int[] occurrences)
        {
            var writer = new JsNumberArrayWriter();
            writer.WriteIntArray(occurrences);
            browser.Javascript("enableClippingForSelectedOccurrences", ToDoubleList(writer.GetNumberArray()));
            FireBoxCrossSectionDirty();
        }

        public void RealignCoordinateSystem()
        {
            browser.Javascript("realignCoordinateSystem");
        }

        /// <summary>
        /// Update the scene occurrences' placement data.
        /// The modified occurrences are given as a list of entity ids.
        /// </summary>
        /// <param name="entityIds">The list of ids of occurrences to update.</param>
        /// <param name="matrices">the list of matrices to set on the occurrences.</param>
        public void SetPlacements(List<int> entityIds, List<Matrix4x4> matrices)
        {
            // Each matrix is made rigid before sending, in place on the list element. The Select
            // is lazy, so MakeRigidTransform runs only when the browser enumerates it.
            browser.Javascript("setPlacements", entityIds, matrices.Select(matrix => {
                matrix.MakeRigidTransform();
                return ToDoubleList(matrix.ToDoubles()).ToList();
            }));
            FirePlacementDirty();
        }

        public void SetAnimationPlacements(List<int> entityIds, List<Matrix4x4> matrices)
        {
            // Animation placements are sent without the rigid-transform step that SetPlacements
            // applies.
            browser.Javascript("setAnimationPlacements", entityIds, matrices.Select(matrix =>
                ToDoubleList(matrix.ToDoubles()).ToList()).ToList());
        }

        private List<Matrix4x4> JavascriptToListOfMatrices(String functionName, List<int> entityIds)
        {
            // The browser returns one flat list of 16 numbers per entity, in the order of
            // entityIds.
            var placements = (List<object>) browser.JavascriptQuery(functionName, new List<int>(entityIds));
            return placements.Select(matrix => new Matrix4x4(ToDoubleList(matrix))).ToList();
        }

        public List<Matrix4x4> GetPlacements(List<int> entityIds)
        {
            return JavascriptToListOfMatrices("getPlacements", entityIds);
        }

        public List<Matrix4x4> GetAnimationPlacements(List<int> entityIds)
        {
            return JavascriptToListOfMatrices("getAnimationPlacements", entityIds);
        }

        /// <summary>
        /// Show the cross-section tool if it was hidden, do nothing if it was already visible.
        /// </summary>
        public void ShowCrossSectionTool()
        {
            browser.Javascript("showCrossSectionTool");
            FireBoxCrossSectionDirty();
        }

        /// <summary>
        /// Hide the cross-section tool if it was shown, do nothing if it was already hidden.
        /// </summary>
        public void HideCrossSectionTool()
        {
            browser.Javascript("hideCrossSectionTool");
            FireBoxCrossSectionDirty();
        }

        private void FireBoxCrossSectionDirty()
        {
            // This shares the capture mute with PlacementDirty. Both events throw if raised with
            // no subscriber.
            if (firePlacementDirtyEventEnabled)
            {
                BoxCrossSectionDirty(this, null);
            }
        }

        /// <summary>
        /// Enabled or disable a boxed clipping plane.
        /// </summary>
        public void SetClippingPlaneEnabled(int clippingPlaneIndex, bool enabled)
        {
            if (BrowserIsReady())
            {
                browser.Javascript("setClippingPlaneEnabled", clippingPlaneIndex, enabled);
                FireBoxCrossSectionDirty();
            }
        }

        /// <summary>
        /// Set the margin between the geometry set and the
        /// box clipping plane contour.
        /// </summary>
        public void SetBoxCrossSectionMargin(float margin)
        {
            browser.Javascript("setBoxCrossSectionMargin", margin);
            FireBoxCrossSectionDirty();
        }

        /// <summary>
        /// Returns true if the specified clipping plane is
        /// enabled, false otherwise.
        /// </summary>
        public bool ClippingPlaneIsEnabled(int clippingPlaneIndex)
        {
            if (BrowserIsReady())
            {
                return Convert.ToBoolean(browser.JavascriptQuery("clippingPlaneIsEnabled", clippingPlaneIndex));
            }

            return false;
        }

        public void EnablePlacementWidget(bool enablePlacementWidget)
        {
            browser.Javascript("enablePlacementWidget", enablePlacementWidget);
        }

        /// <summary>
        /// Update the scene occurrences' coordinate system data.
        /// The modified occurrences are given by a list of entity ids.
        /// </summary>
        /// <param name="entityIds">The list of entity ids for which to change the coordinate system.</param>
        /// <param name="matrices">The list of matrices to set up on the given occurrences.</param>
        public void SetCoordinateSystems(List<int> entityIds, List<Matrix4x4> matrices)
        {
            browser.Javascript("setCoordinateSystems", entityIds,
                matrices.Select(matrix => {
                    // Only apply rigid transforms so no modification of face placements.
                    matrix.MakeRigidTransform();
                    return ToDoubleList(matrix.ToDoubles()).ToList();
                }).ToList());
        }

        public List<Matrix4x4> GetCoordinateSystems(List<int> entityIds)
        {
            return JavascriptToListOfMatrices("getCoordinateSystems", entityIds);
        }

        public void SetAnimationCoordinateSystems(List<int> entityIds, List<Matrix4x4> matrices)
        {
            browser.Javascript("setAnimationCoordinateSystems", entityIds, matrices.Select(matrix =>
                ToDoubleList(matrix.ToDoubles()).ToList()).ToList());
        }

        public List<Matrix4x4> GetAndResetAnimationCoordinateSystems(List<int> entityIds)
        {
            return JavascriptToListOfMatrices("getAndResetAnimationCoordinateSystems", entityIds);
        }

        public Bitmap CaptureImage()
        {
            string base64Image = (string)browser.JavascriptSync("captureImage");
            // The browser returns a data URL, and only the part after the first comma is decoded.
            // A result with no match decodes an empty string.
            var pattern = "data:image/(?<type>.+?),(?<data>.+)";
            var regex = new Regex(pattern, RegexOptions.Compiled);
            var match = regex.Match(base64Image);
            var base64Data = match.Groups["data"].Value;
            var binData = Convert.FromBase64String(base64Data);
            // The stream is disposed after the Bitmap is built. GDI+ expects the source stream to
            // stay open for the bitmap's lifetime, so an independent copy is returned.
            using (var stream = new MemoryStream(binData))
            using (var image = new Bitmap(stream))
            {
                return new Bitmap(image);
            }
        }

        /// <summary>
        /// Set the 3D annotation's planar information (type/up-direction) to the camera's current view direction.
        /// </summary>
        /// <param name="annotation3D">The annotation to snap to the closest current plane.</param>
        public void SetToCurrentPrimaryPlane(IAnnotation3d annotation3D)
        {
            // The plane normal snaps to the nearest world axis. The up direction then snaps to the
            // nearest axis perpendicular to that normal, leaving out the normal's own pair.
            Vector3d direction = GetCameraViewDirection();
            Vector3d up = GetCameraUpVector();

            Vector3d normal = direction.Negative();
            Vector3d upDirection = up;
            Vector3d right = upDirection.Cross(normal);
            normal.NormalizeInPlace();
            upDirection.NormalizeInPlace();
            right.NormalizeInPlace();

            Vector3d[] candidates = new Vector3d[6];
            candidates[0] = new Vector3d(1.0, 0.0, 0.0);
            candidates[1] = new Vector3d(-1.0, 0.0, 0.0);
            candidates[2] = new Vector3d(0.0, 1.0, 0.0);
            candidates[3] = new Vector3d(0.0, -1.0, 0.0);
            candidates[4] = new Vector3d(0.0, 0.0, 1.0);
            candidates[5] = new Vector3d(0.0, 0.0, -1.0);

            float[] angles = new float[6];
            for (int i = 0; i < 6; i++)
            {
                angles[i] = Vector3d.AngleInDegrees(normal, candidates[i]);
            }

            // Look for the closest axis
            int index = 0;
            float min = angles[0];
            for (int i = 1; i < 6; i++)
            {
                if (angles[i] < min)
                {
                    min = angles[i];
                    index = i;
                }
            }

            for (int i = 0; i < 6; i++)
            {
                angles[i] = Vector3d.AngleInDegrees(upDirection, candidates[i]);
            }

            int index2 = 0;
            if (index == 0 || index == 1)
            {
                // Top, bottom, right or left
                index2 = 2;
                // Angles are truncated to int before comparing. Example: 44.9 and 44.2 both become
                // 44, so the earlier candidate wins.
                int minAngle = (int)angles[2];
                if (angles[3] < minAngle)
                {
                    index2 = 3;
                    minAngle = (int)angles[3];
                }
                if (angles[4] < minAngle)
                {
                    index2 = 4;
                    minAngle = (int)angles[4];
                }
                if (angles[5] < minAngle)
                {
                    index2 = 5;
                    minAngle = (int)angles[5];
                }
            }
            else if (index == 2 || index == 3)
            {
                // Top, bottom, front or back
                index2 = 0;
                int minAngle = (int)angles[0];
                if (angles[1] < minAngle)
                {
                    index2 = 1;
                    minAngle = (int)angles[1];
                }
                if (angles[4] < minAngle)
                {
                    index2 = 4;
                    minAngle = (int)angles[4];
                }
                if (angles[5] < minAngle)
                {
                    index2 = 5;
                    minAngle = (int)angles[5];
                }
            }
            else if (index == 4 || index == 5)
            {
                // Right, left, front or back
                index2 = 0;
                int minAngle = (int)angles[0];
                if (angles[1] < minAngle)
                {
                    index2 = 1;
                    minAngle = (int)angles[1];
                }
                if (angles[2] < minAngle)
                {
                    index2 = 2;
                    minAngle = (int)angles[2];
                }
                if (angles[3] < minAngle)
                {
                    index2 = 3;
                    minAngle = (int)angles[3];
                }
            }

            annotation3D.AnnotationPlaneNormal.X = candidates[index].X;
            annotation3D.AnnotationPlaneNormal.Y = candidates[index].Y;
            annotation3D.AnnotationPlaneNormal.Z = candidates[index].Z;
            annotation3D.AnnotationPlaneUpDirection.X = candidates[index2].X;
            annotation3D.AnnotationPlaneUpDirection.Y = candidates[index2].Y;
            annotation3D.AnnotationPlaneUpDirection.Z = candidates[index2].Z;
        }

        /// <summary>
        /// Snap the 3D annotation's planar information (type/up-direction)
        /// to the current camera plane, even if the camera rotates.
        /// </summary>
        /// <param name="annotation3D">The annotation whose normal/up embiguity
        /// will be removed.</param>
        public void SetToCurrentCameraPlane(IAnnotation3d annotation3D)
        {
            Vector3d direction = GetCameraViewDirection();
            Vector3d up = GetCameraUpVector();

            // Unlike SetToCurrentPrimaryPlane, the raw camera normal and up are copied without
            // snapping to axes.
            Vector3d normal = direction.Negative();
            Vector3d upDirection = up;
            normal.NormalizeInPlace();
            upDirection.NormalizeInPlace();

            annotation3D.AnnotationPlaneNormal.X = normal.X;
            annotation3D.AnnotationPlaneNormal.Y = normal.Y;
            annotation3D.AnnotationPlaneNormal.Z = normal.Z;
            annotation3D.AnnotationPlaneUpDirection.X = upDirection.X;
            annotation3D.AnnotationPlaneUpDirection.Y = upDirection.Y;
            annotation3D.AnnotationPlaneUpDirection.Z = upDirection.Z;
        }

        public Dictionary<int, EHideFlag> HideThenShowObjects(List<int> idsToHide, List<int> idsToShow, bool suppressAssemblyHighlight, EHideShowMode showMode)
        {
            // Hide runs before show, so an id in both lists ends up shown. Flags are read back
            // after both calls.
            browser.Javascript("setMultipleObjectVisibility", ToMemoryStream(idsToHide), (int)EHideShowMode.HIDE,
                               suppressAssemblyHighlight);
            browser.Javascript("setMultipleObjectVisibility", ToMemoryStream(idsToShow), (int)showMode,
                               suppressAssemblyHighlight);
            var flags = new Dictionary<int, EHideFlag>();
            SetObjectVisibilityFlags(flags);
            return flags;
        }

        public Dictionary<int, EHideFlag> SetObjectVisibility(List<int> entityIds, EHideShowMode visibilityMode,
                                                              bool suppressAssemblyHighlight)
        {
            browser.Javascript("setMultipleObjectVisibility", ToMemoryStream(entityIds), (int)visibilityMode,
                suppressAssemblyHighlight);
            Dictionary<int, EHideFlag> flags = new Dictionary<int, EHideFlag>();
            SetObjectVisibilityFlags(flags);
            return flags;
        }

        /// <summary>
        /// Set up if the details need to be rendered
        /// </summary>
        public void SetForceRenderDetails(bool forceRenderDetails)
        {
            browser.Javascript("setForceRenderDetails", forceRenderDetails);
        }

        /// <summary>
        /// Set the camera with a given view
        /// You should prever SetCameraWithSettings because this one
        /// needs extra work on adapting the view to the CAD format.
        /// </summary>
        public void SetCameraWithView(INamedView namedView, bool fixedCameraSettings)
        {
            SetCamera(namedView, fixedCameraSettings, false);
        }

        public BBox GetBBox(List<int> inOccurrenceIds)
        {
            var bbox = ToDoubleList(browser.JavascriptQuery("getBBox", inOccurrenceIds));
            // A box needs exactly six values, min then max. Any other count returns null.
            if (bbox.Count == 6)
            {
                return new BBox(new Vector3d(bbox[0], bbox[1], bbox[2]),
                                new Vector3d(bbox[3], bbox[4], bbox[5]));
            }
            return null;
        }

        public void GetVisibleOccurrenceIds(List<int> visibleOccurrenceIds)
        {
            var ids = ToIntList(browser.JavascriptQuery("getVisibleOccurrenceIds"));
            // Ids are appended, not replacing what the list already holds.
            visibleOccurrenceIds.AddRange(ids);
        }

        public bool CrossSectionPlaneIsSelected()
        {
            var result = browser.JavascriptQuery("crossSectionPlaneIsSelected");
            // A null result means no selection, and for the margin it means 0.
            if (result == null)
            {
                return false;
            }
            return Convert.ToBoolean(result);
        }

        public float GetBoxCrossSectionMargin()
        {
            var result = browser.JavascriptQuery("getBoxCrossSectionMargin");
            if (result == null)
            {
                return 0.0f;
            }
            return Convert.ToSingle(result);
        }

        public Color4f GetColorOfFirstFaceOnPartOccurrence(int occurrenceId)
        {
            var color = ToDoubleList(browser.JavascriptQuery("getColorOfFirstFaceOnPartOccurrence", occurrenceId));
            // The browser must return four components, in the order r, g, b, a.
            return new Color4f(color[0], color[1], color[2], color[3]);
        }

        public void UpdateScene(int? ownerId, List<int> entityIds, ICadDocument document, EUpdateSceneMode updateSceneMode)
        {
            switch (updateSceneMode)
            {
                case EUpdateSceneMode.OccurrenceVisibility:
                    // Every single-entity mode uses only the first id, and the rest of the list is
                    // ignored. Flashing is handled elsewhere, by ModifyFlashingStateInScene.
                    ModifyOccurrenceInScene(document, ownerId, entityIds[0]);
                    break;
                case EUpdateSceneMode.OccurrenceColor:
                    ModifyOccurrenceColorsInScene(document, ownerId, entityIds[0], false);
                    break;
                case EUpdateSceneMode.OccurrenceColorRebuild:
                    ModifyOccurrenceColorsInScene(document, ownerId, entityIds[0], true);
                    break;
                case EUpdateSceneMode.Add:
                    AddOccurrenceToScene(document, entityIds[0]);
                    break;
                case EUpdateSceneMode.Remove:
                    RemoveOccurrenceFromScene(entityIds[0]);
                    break;
                case EUpdateSceneMode.Transform:
                    ModifyTransformInScene(document, ownerId, entityIds[0]);
                    break;
                case EUpdateSceneMode.Flashing:
                    break;
                case EUpdateSceneMode.ViewColors:
                    ModifyViewColorsInSceneForMultipleEntities(document, entityIds, 1.0f);
                    break;
				default:
				break;
            }
        }

        public void SetDefaultCameraMode(CameraMode cameraMode)
        {
            browser.Javascript("setDefaultCameraMode", (int)cameraMode);
        }

        /// <summary>
        /// Channels are scaled from 0 to 255 into 0 to 1, alpha included. Example: R=255, G=128
        /// gives 1.0 and about 0.502.
        /// </summary>
        private Dictionary<string, object> ColorToJSON(Color color)
        {
            Dictionary<string, object> json = new Dictionary<string, object>();
            json.Add("rgb", new List<double>    {
                color.R / 255.0,
                color.G / 255.0,
                color.B / 255.0,
                color.A / 255.0
            });
            return json;
        }

        public void SetAssociationColor(System.Drawing.Color color)
        {
            // Only the first colour ever passed becomes the default that InitBrowser restores
            // after the browser is replaced.
            if (defaultAssociationColorInit)
            {
                this.defaultAssociationColor = color;
                this.defaultAssociationColorInit = false;
            }
            if (BrowserIsReady())
            {
                browser.Javascript("setAssociationColor", ColorToJSON(color));
            }
        }

        public void SetQueryColor(System.Drawing.Color color)
        {
            // The first query colour is kept as the replay default, and later calls only update
            // the live browser.
            if (defaultQueryColorInit)
            {
                this.defaultQueryColor = color;
                this.defaultQueryColorInit = false;
            }

            if (BrowserIsReady())
            {
                browser.Javascript("setQueryColor", ColorToJSON(color));
            }
        }

        public void SetSelectionColor(System.Drawing.Color color)
        {
            // The first selection colour is kept as the replay default. If the browser is not
            // ready yet, that default is what reaches it later through InitBrowser.
            if (defaultSelectionColorColorInit)
            {
                this.defaultSelectionColorColor = color;
                this.defaultSelectionColorColorInit = false;
            }

            if (BrowserIsReady())
            {
                browser.Javascript("setSelectionColor", ColorToJSON(color));
            }
        }

        public void PrepareSceneGraphStateForImageCapture(bool restoreToDefaultColors, int width, int height, ERenderMode screenMode, Color backgroundColor, Color crossSectionCapColor, RenderMode overrideMode, bool pmiInFront, ReducedPointFont pointFont)
        {
            // PlacementDirty and BoxCrossSectionDirty are muted until
            // RestoreSceneGraphStateAfterImageCapture. Every prepare must be paired with a
            // restore, or those events stay off.
            firePlacementDirtyEventEnabled = false;
            browser.Javascript("prepareSceneGraphStateForImageCapture", restoreToDefaultColors, width, height, ColorToJSON(backgroundColor), ColorToJSON(crossSectionCapColor), (int)overrideMode, pmiInFront, (int)pointFont);
        }

        /// <summary>
        /// Updating is the same as preparing again. screenMode is accepted but never sent to the
        /// browser.
        /// </summary>
        public void UpdateSceneGraphStateForImageCapture(bool restoreToDefaultColors, int width, int height, ERenderMode screenMode, Color backgroundColor, Color crossSectionCapColor, RenderMode overrideMode, bool pmiInFront, ReducedPointFont pointFont)
        {
            PrepareSceneGraphStateForImageCapture(restoreToDefaultColors, width, height, screenMode, backgroundColor, crossSectionCapColor, overrideMode, pmiInFront, pointFont);
        }

        public void RestoreSceneGraphStateAfterImageCapture()
        {
            browser.Javascript("restoreSceneGraphStateAfterImageCapture");
            firePlacementDirtyEventEnabled = true;
        }

        public void SetCrossSectionCapColor(Color color)
        {
            // The first cap colour is kept as the replay default for InitBrowser.
            if (defaultCrossSectionCapColorInit)
            {
                this.defaultCrossSectionCapColor = color;
                this.defaultCrossSectionCapColorInit = false;
            }

            if (BrowserIsReady())
            {
                browser.Javascript("setCrossSectionCapColor", ColorToJSON(color));
            }
        }

        public void SetBackgroundGradientBottomColor(Color color)
        {
            browser.Javascript("setBackgroundGradientBottomColor", ColorToJSON(color));
        }

        public void SetBackgroundGradientTopColor(Color color)
        {
            browser.Javascript("setBackgroundGradientTopColor", ColorToJSON(color));
        }

        private void SetObjectVisibilityFlags(Dictionary<int, EHideFlag> idHash)
        {
            List<int> result = ToIntList(browser.JavascriptQuery("getObjectVisibilityFlags"));
            idHash.Clear();
            // Results come as id and flag pairs. Indexing is used rather than Add, so a repeated
            // id keeps the last flag.
            int count = result.Count / 2;
            for (int i = 0; i < count; i++)
            {
                int key = result[i * 2];
                int value = result[i * 2 + 1];
                idHash[key] = (EHideFlag)value;
            }
        }

        /// <summary>
        /// Set the compass axis label triangles
        /// </summary>
        /// <param name="compassAxisLabelTriangleData">The triangle vertices of the axis label.</param>
        /// <param name="compassAxisLabel">The axis label text.</param>
        /// <param name="axisId">0=X, 1=Y, 2=Z</param>
        public void CompassAxisLabel(System.Collections.Generic.List<Vector3d> compassAxisLabelTriangleData, string compassAxisLabel, int axisId)
        {
            // The first call for each axis records its triangles and label as defaults. An axisId
            // outside 0 to 2 records nothing but is still sent to the browser.
            switch(axisId)
            {
                case 0:
                    if(defaultCompassAxisLabelTriangleDataXInit)
                    {
                        defaultCompassAxisLabelTriangleDataX = compassAxisLabelTriangleData;
                        defaultCompassAxisLabelX = compassAxisLabel;
                        defaultCompassAxisLabelTriangleDataXInit = false;
                    }
                    break;
                case 1:
                    if (defaultCompassAxisLabelTriangleDataYInit)
                    {
                        defaultCompassAxisLabelTriangleDataY = compassAxisLabelTriangleData;
                        defaultCompassAxisLabelY = compassAxisLabel;
                        defaultCompassAxisLabelTriangleDataYInit = false;
                    }
                    break;
                case 2:
                    if (defaultCompassAxisLabelTriangleDataZInit)
                    {
                        defaultCompassAxisLabelTriangleDataZ = compassAxisLabelTriangleData;
                        defaultCompassAxisLabelZ = compassAxisLabel;
                        defaultCompassAxisLabelTriangleDataZInit = false;
                    }
                    break;
            }

            if(BrowserIsReady())
            {
                // The vertex count is sent separately. Each vertex is flattened to an [x, y, z]
                // array, so 6 vertices become 6 arrays of 3 doubles.
                browser.Javascript("compassAxisLabel", axisId, compassAxisLabelTriangleData.Count, compassAxisLabelTriangleData.Select(a => ToDoubleList(a).ToArray()).ToArray(), compassAxisLabel);
            }
        }

        public void FirePlacementDirty()
        {
            // This is muted during image capture, and it throws if no handler is attached.
            if (firePlacementDirtyEventEnabled)
            {
                PlacementDirty(this, null);
            }
        }

        public void FireAddedOverlayTextBox()
        {
            AddedOverlayTextBox(this, null);
        }

		public void StartArrowCharmPlacement()
		{
			if (BrowserIsReady())
			{
				browser.Javascript("startArrowCharmPlacement");
			}
		}

		public void StartOverlayTextBoxPlacement()
		{
			if (BrowserIsReady())
			{
				browser.Javascript("startOverlayTextBoxPlacement");
			}
		}

	}
}
