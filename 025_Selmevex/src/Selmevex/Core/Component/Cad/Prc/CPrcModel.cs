using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selmevex.Core.Framework;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Fingerprints;
using Selmevex.Core.Framework.Kernel;
using Selmevex.Core.Framework.Logging;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Math;
using Selmevex.Core.Component.Cad.Implementation.FormatUtility;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Selmevex.Core.Component.Cad.Prc
{
    /// <summary>
    /// Reads PRC CAD models and progressively builds a CAD document from them: assemblies, parts,
    /// instances, named views and GD&T associations.
    /// </summary>
    public unsafe partial class CPrcModel : IDisposable
    {
        /// <summary>
        /// Behaviour bit flags; BehaviourInherit makes children take the parent's behaviour.
        /// </summary>
        private const UInt16 BehaviourVisible = 1;
        private const UInt16 BehaviourInherit = 4;
        /// <summary>
        /// A style index of this value means the entity has no style.
        /// </summary>
        private const Int32 NoStyleIndex = 65535;

        /// <summary>
        /// Releases the resources used by the model and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// <b>True</b> to release both managed and unmanaged resources; 
        /// <b>false</b> to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Free the managed resources.   
                ReleaseManagedResources();
            }
        }

        private void ReleaseManagedResources()
        {
            ShutDown();
        }

        /// <summary>
        /// Releases all resources used by the model.
        /// </summary>
        public void Dispose()
        {
            // KeepAlive keeps the object reachable until disposal has finished.
            try
            {
                Dispose(true);
                // We have done the job; therefore, we no longer need the finalizer.
                GC.SuppressFinalize(this);
            }

            finally
            {
                GC.KeepAlive(this);
            }

        }

        /// <summary>
        /// The current mirror nesting depth of the traversal.
        /// </summary>
        protected int mirrorDepth;

        protected double scaleFactor;

        protected double modelUnit;

        protected int idGenerator;

        /// <summary>
        /// Represents the current PMI annotation under construction.  This is needed because 
        /// PRC files set description text, datum lists, etc. AFTER they construct the GD&T annotation
        /// </summary>
        protected ICadGdtAnnotation currentPmiAnnotation;


        /// <summary>
        /// Represents the current component under construction.
        /// </summary>
        protected ICadDagComponent currentComponent;

        /// <summary>
        /// Represents the current part under construction.  This is needed because PRC
        /// files assign attributes, and other properties, AFTER they construct the cad part
        /// </summary>  
        protected ICadPart currentPart;

        /// <summary>
        /// Represents the root assembly of the cad document that 
        /// the current scene is creating
        /// </summary>
        protected ICadAssembly rootAssembly;

        /// <summary>
        /// Represents the current PRC occurrence
        /// </summary>
        protected unsafe void* currentComponentOccurrence;

        /// <summary>
        /// Represents the current PRC occurrence ID.
        /// </summary>
        protected string currentOccurrenceId;

        /// <summary>
        /// The current occurrence being processed.  We need to capture this because as we reach the end
        /// of an occurrence, we need to ask for its transform.
        /// </summary>
        public static string currentOccurrenceName;

        /// <summary>
        /// The string full path of the current component in the currentComponentOccurrence model
        /// </summary>
        public static string currentOccurrencePath;

        /// <summary>
        /// Represents the current document being created.
        /// </summary>
        protected ICadDocument currentDocument;

        /// <summary>
        /// Represents the list of markups that have no associated component.
        /// PRC is structured to support different markups for different occurrences, but this usually
        /// means that markups are assigned to a PRC part.  In those cases, we want to put those markups
        /// on the rootAssembly.  In order to do this, we keep a list of markups on the scene that
        /// represents all markups that want to be put on an Assembly.
        /// </summary>
        protected List<IntPtr> componentMarkups;


        /// <summary>
        /// Map of color / index keys to FaceLookupData structures that includes
        /// facePids .. a vector of persistent IDs for the faces we somehow found
        /// </summary>
        protected Dictionary<Int32, FaceLookupData> key2FaceLookupDataMap;


        protected Dictionary<Int32, List<INamedView>> componentId2ViewMap;

        /// <summary>
        /// Tracks the style index effective at a given depth in the translation visit
        /// </summary>
        protected List<StyleIndexStackItem> styleIndexStack;

        /// <summary>
        /// Represents the modelBbox.
        /// </summary>
        protected BBox modelBbox;
        
        /// <summary>
        /// Represents the default part color
        /// </summary>
        protected Color4f defaultPartColor;

        /// <summary>
        /// A breadcrumb path into the CAD document occurrence tree.  This list represents the instance IDs of the current 
        /// breadcrumb position.
        /// </summary>
        protected List<int> breadcrumbInstanceIds;        

        protected unsafe Selmevex.Core.Component.Render.TextRenderer.TextRenderer* textRenderer;

        protected Dictionary<IntPtr, UInt16> viewOverrideBehaviours;

        /// <summary>
        /// Keyed by occurrence and child entity.
        /// </summary>
        protected Dictionary<ChildEntityKey, Boolean> visitedInView;

        protected List<CachedViewArgs> cachedViews;

        /// <summary>
        /// Entities reached by ConstructVisibleEntities; EntityIsFiltered reads this set.
        /// </summary>
        protected HashSet<IntPtr> visibleInAnyView;

        protected ViewPromoterInterpreter viewPromoterInterpreter;

        protected ImportOptions importSettings;

        /// <summary>
        /// The ID to use for the actionIds of the entities being created, NOT filled in until the scene begins its build
        /// </summary>
        protected int actionId;

        protected EInteropFormats formatType;

        /// <summary>
        /// The translated components, keyed by mirror state and source entity
        /// </summary>
        protected IDictionary<Tuple<bool, IntPtr>, ICadDagComponent> translatedComponents;

        /// <summary>
        /// Top level name of the file that is being read; externally loaded components mean the file being read isn't necessarily the file the user passed in
        /// </summary>
        protected string topLevelFileName;

        /// <summary>
        /// Whether or not this class has been initialized
        /// </summary>
        protected Boolean isStarted;

        protected Boolean repairViewAssociations;

        protected unsafe void* modelFile;

        public Boolean IsStarted
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return isStarted;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            private set
            {
                isStarted = value;
            }
        }

        /// <summary>
        /// Nothing to prepare here, so this always reports success.
        /// </summary>
        public virtual IOutputArgs PreReadCadFile()
        {
            CoreOutputArgs result = new CoreOutputArgs();
            result.Success = true;

            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Only the Prc format is written. Any other format returns Success false without creating
        /// a file.
        /// </summary>
        public IOutputArgs SaveCadFile(string exportFileName, ExportOptions exportSettings, EInteropFormats inFormatType, ICadDocument cadDocument, ICadDocument proxyDocument, ProgressTracker progressTracker)
        {
            CPrcExport exporter = new CPrcExport();
            IOutputArgs result = new CoreOutputArgs();
            result.Success = false;
            if (inFormatType == EInteropFormats.Prc)
            {
                result = exporter.CreatePrcFile(cadDocument, proxyDocument, exportFileName, null, exportSettings, true, progressTracker);
            }

            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The first failure per occurrence name is kept, and later messages for that name are
        /// dropped. The map is static, so it is shared by every model instance.
        /// </summary>
        public static void AddFailureLog(string occurrenceName, string occurrencePath, string failureMessage)
        {
            if (!translationErrorInfos.ContainsKey(occurrenceName))
            {
                ComponentTranslationFailureLog failureLog = default(ComponentTranslationFailureLog);
                failureLog.occurrenceFilePath = occurrencePath;
                failureLog.failureMessage = failureMessage;
                translationErrorInfos.Add(occurrenceName, failureLog);
            }
        }

        // special post-processing for gd&t after file reads
        protected unsafe void postProcessGdtAssociations()
        {
            Dictionary<ICadGdtAnnotation, List<ICadGdtAnnotation>> dimToGDTPrimaryMap = new Dictionary<ICadGdtAnnotation, List<ICadGdtAnnotation>>();
            List<ICadGdtAnnotation> associatedDims = null;

            // StepRep3DXml pass: a satellite only references its primary, so this pass builds the
            // inverse map from the primary to its satellites, and also records the satellite on
            // the primary.
            if (this.formatType == EInteropFormats.StepRep3DXml)
            {
                foreach (KeyValuePair<IntPtr, List<IntPtr>> kvp in cachedGdtToGdtAssociations)
                {
                    IntPtr msgEntityP = kvp.Key;
                    ChildEntityKey msgKeyPair = new ChildEntityKey(this.currentComponentOccurrence, msgEntityP);
                    ICadGdtAnnotation msgGdt = pOccurrenceAndMarkupToGdtMap[msgKeyPair];

                    foreach (IntPtr assocItemP in kvp.Value)
                    {
                        // the primary dimension is expected to have references to its satellite dimensions,
                        // while only the association of satellite to primary is visible here
                        if (CPrcUtil.IsValidAddress(assocItemP.ToPointer()))
                        {
                            ChildEntityKey assocKeyPair = new ChildEntityKey(this.currentComponentOccurrence, assocItemP);
                            ICadGdtAnnotation assocGdt;
                            if (!pOccurrenceAndMarkupToGdtMap.TryGetValue(assocKeyPair, out assocGdt))
                            {
                                continue;
                            }

                            associatedDims = null;
                            // Only GD&T messages are inverted this way; dimension-to-dimension
                            // links are left to the second pass.
                            if (CPrcUtil.AnnotationIsGdt(msgEntityP.ToPointer()))
                            {
                                if (!dimToGDTPrimaryMap.TryGetValue(assocGdt, out associatedDims))
                                {
                                    associatedDims = new List<ICadGdtAnnotation>();
                                    dimToGDTPrimaryMap.Add(assocGdt, associatedDims);
                                }
                                associatedDims.Add(msgGdt);
                                CoreEntityId assocId = CoreEntityIdFactory.CreateCoreEntityId(msgGdt);
                                if (assocId != CoreEntityId.InvalidId)
                                {
                                    // add (or assert) an association to the cadgdt for the gdt or dimension
                                    assocGdt.AddGdtAssociation(assocId);
                                }
                            }
                        }

                    }
                }
            }

            // General pass. If the target is a primary known from the first pass, the message is
            // linked to each of that primary's satellites instead of to the primary itself.
            // Otherwise it is linked to the target directly.
            foreach (KeyValuePair<IntPtr, List<IntPtr>> kvp in cachedGdtToGdtAssociations)
            {
                IntPtr msgEntityP = kvp.Key;
                ChildEntityKey keyPair = new ChildEntityKey(this.currentComponentOccurrence, msgEntityP);
                ICadGdtAnnotation msgGdt = pOccurrenceAndMarkupToGdtMap[keyPair];

                foreach (IntPtr assocItemP in kvp.Value)
                {
                    ChildEntityKey assocKey = new ChildEntityKey(this.currentComponentOccurrence, assocItemP);

                    if (this.pOccurrenceAndMarkupToGdtMap.ContainsKey(assocKey))
                    {
                        ICadGdtAnnotation assocGdt = this.pOccurrenceAndMarkupToGdtMap[assocKey];

                        if (dimToGDTPrimaryMap.ContainsKey(assocGdt))
                        {
                            foreach (ICadGdtAnnotation targetGdt in dimToGDTPrimaryMap[assocGdt])
                            {
                                CoreEntityId assocId = CoreEntityIdFactory.CreateCoreEntityId(targetGdt);
                                if (assocId != CoreEntityId.InvalidId)
                                {
                                    msgGdt.AddGdtAssociation(assocId);
                                }
                            }
                        }
                        else
                        {
                            CoreEntityId assocId = CoreEntityIdFactory.CreateCoreEntityId(assocGdt);
                            if (assocId != CoreEntityId.InvalidId)
                            {
                                msgGdt.AddGdtAssociation(assocId);
                            }
                        }
                    }
                    else
                    {
                        // Targets never translated into an annotation are reported and otherwise
                        // skipped.
                        string name = CPrcUtil.GetName(assocItemP.ToPointer());
                        PrintLine("Unresolved reference to GD&T object \"" + name);
                    }

                }

            }
            // Cleared so the next post-processing run does not repeat these links.
            cachedGdtToGdtAssociations.Clear();

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns null for occurrences that never received an instance, such as model-only ones.
        /// Callers must allow for a null path.
        /// </summary>
        protected unsafe CadDocBreadCrumbPath GetOccurrenceBreadCrumb(void* pOccurrence)
        {
            IntPtr occurrencePtr = new IntPtr(pOccurrence);
            if (!this.prcOccurrenceToInstanceIdsMap.ContainsKey(occurrencePtr))
            {
                GC.KeepAlive(this);
                return null; // Model only occurence.
            }

            List<int> instanceIds = this.prcOccurrenceToInstanceIdsMap[occurrencePtr];
            CadDocBreadCrumbPath breadCrumb = CPrcUtil.BreadCrumbFromIdList(currentDocument, instanceIds);

            GC.KeepAlive(this);
            return breadCrumb;
        }

        /// <summary>
        /// Faces whose colour resolves to a lookup entry get the stored true colour back, and their
        /// persistent id is appended to that entry. Faces with other colours are left as they are.
        /// </summary>
        protected void ResetHijackedFaceColors(IKernelPart part)
        {
            float blue;
            float green;
            float red;
            Color4f color, trueColor;

            red = 0; green = 0; blue = 0;

            foreach (IKernelFace kFace in part.GetKernelFaces())
            {
                kFace.GetColor(ref red, ref green, ref blue);
                color = new Color4f(red, green, blue); ;
                FaceLookupData flData = this.RetrieveFaceLookupData(color);

                if (flData != null)
                {
                    trueColor = flData.trueColor;
                    blue = trueColor.B;
                    green = trueColor.G;
                    red = trueColor.R;
                    kFace.SetColor(red, green, blue);

                    flData.facePids.Add(kFace.FacePersistentId);
                }
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// The key is the current entry count, so keys run 0, 1, 2… with no gaps as long as no
        /// entry is ever removed from key2FaceLookupDataMap. RetrieveFaceLookupData turns a hijack
        /// colour back into one of these keys.
        /// </summary>
        protected unsafe int MakeFaceKey(void* topoBrepData, UInt32 faceIndex, Color4f faceColor)
        {
            int key = key2FaceLookupDataMap.Count;

            FaceLookupData data = new FaceLookupData();
            data.topoBrepData = (UInt32)topoBrepData;
            data.faceIndex = ((int)faceIndex);
            data.trueColor = new Color4f(faceColor.R, faceColor.G, faceColor.B);
            data.facePids = new List<Int32>();
            key2FaceLookupDataMap.Add(key, data);

            GC.KeepAlive(this);
            return key;
        }

        /// <summary>
        /// Returns null when the colour's key has no entry, so an ordinary face colour leaves the
        /// face untouched.
        /// </summary>
        protected FaceLookupData RetrieveFaceLookupData(Color4f color)
        {
            FaceLookupData data = null;
            int key = CPrcUtil.GetIndexFromHijackColor(color);
            data = null;
            if (!key2FaceLookupDataMap.TryGetValue(key, out data))
            {
                GC.KeepAlive(this);
                return null;
            }
            return data;
        }

        /// <summary>
        /// Returns an empty list when the part is null or the index is outside 0 to
        /// CurrentFaceCount-1. The face is found by walking GetFaces in order.
        /// </summary>
        protected unsafe List<CoreEntityId> FindTargetFaces(ICadPart part, void* brep, int faceIndex)
        {
            List<CoreEntityId> faceEntityIds = new List<CoreEntityId>();

            if (part != null && 0 <= faceIndex && faceIndex < part.CurrentFaceCount)
            {
                int thisFaceIndex = 0;
                ICadFace iface = null;
                foreach (ICadFace face in part.GetFaces())
                {
                    if (thisFaceIndex++ == faceIndex)
                    {
                        iface = face;
                        break;
                    }
                }
                if (iface != null)
                {
                    faceEntityIds.Add(CoreEntityIdFactory.CreateCoreEntityId(iface));
                    GC.KeepAlive(this);
                    return faceEntityIds;
                }
            }

            return faceEntityIds;
        }

        #region object book keeping

        /// <summary>
        /// This only filters when FilterShownInViews is set, and it relies on visibleInAnyView
        /// having been filled first. An empty set would filter every entity.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected Boolean EntityIsFiltered(void* entity)
        {
            Boolean result = this.importSettings.FilterShownInViews && !this.visibleInAnyView.Contains(new IntPtr(entity));

            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// The breadcrumb stack must be unwound in exactly the reverse order it was pushed. An
        /// empty stack or a mismatched top throws rather than silently dropping an id.
        /// </summary>
        protected void PopBreadCrumbInstanceId(Int32 expectedPop)
        {
            Int32 stackCount = breadcrumbInstanceIds.Count;
            if (stackCount > 0)
            {
                Int32 poppedId = breadcrumbInstanceIds[--stackCount];
                if (poppedId == expectedPop)
                {
                    breadcrumbInstanceIds.RemoveAt(stackCount);
                    GC.KeepAlive(this);
                    return;
                }
            }

            throw new ArgumentException("Instance ID Stack is Corrupt");
        }

        #endregion


        [return: MarshalAs(UnmanagedType.U1)]
        protected virtual Boolean fileIs3DXSTEP()
        {
            return false;
        }
        
        protected virtual void fix3DXSTEPAnnotations(INamedView view, List<ICadGdtAnnotation> annotations)
        {
        }

        /// <summary>
        /// The base version returns the zero vector.
        /// </summary>
        protected virtual Vector3d fixedPositionFor3DXSTEPView(string viewName, Vector3d position, Vector3d direction)
        {
            Vector3d result = Vector3d.Zero;
           
            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Static trampoline so the native traversal can call back into this instance.
        /// </summary>
        protected static void StaticTraverseAttachFaceLookup(object thisObject, void* face, void* topoBrepData, UInt32 faceIndex)
        {
            (thisObject as CPrcModel).HijackColorOnFace(face, topoBrepData, faceIndex);
        }

        protected void TraverseBrepFace(void* face, void* topoBrepData, UInt32 faceIndex)
        {
            brepExists = true;
        }

        #region Interopability
        /// <summary>
        /// A breadcrumb hierarchy of prototype occurrences and component entities (expressed as their ID).  
        /// This map is used to map a PRC occurrence to instance and entity IDs so that we can provide fingerprinted representations
        /// of MBD data in the PRC file, primarily for figuring out what component GD&T entities should be placed on, and also to
        /// provide an explicit mapping of component (faces) in 3D views that are hard to unambiguously find in PRC alone.
        /// </summary>
        protected Dictionary<IntPtr, List<int>> prcOccurrenceToInstanceIdsMap;

        /// <summary>
        /// Represents a transition from prototype to unique instance ID breadcrumbs.  This is needed because PRC files are non instance,
        /// while the document we are translating into contains explicit instances.
        /// This map is used later when a PRC file has a graphical or non-graphical representation (Mostly a case with MBD files) that
        /// is pointing at an instance on top of a prototype.  In reality, these occurrence instances would share the same occurrence ID
        /// in terms of a fingerprint.
        /// 
        /// In STEP/3D XML files, these are attributes of an NAUO
        /// </summary>
        protected List<List<int>> partInstanceIds;

        /// <summary>
        /// This is a map from the ID of a prototype occurrence's instance ID, to a mapping of occurence indices (an index being a unique occurrence used to build a prototype) to 
        /// the resulting instance ID generated for the resulting instance when the prototype was built.
        /// 
        /// In this way, we could build a totally unique mapping to point to certain entites, which is arguably better than using the prototype, since
        /// prototype occurrence IDs are actually occurrence indeces.
        /// </summary>
        protected Dictionary<Int32, Dictionary<Int32,Int32>> instanceIdsOfParentMap;

        /// <summary>
        /// Represents a map from the occurrence path in the PRC file to Instance Id in the CAD Document instance tree
        /// </summary>
        protected Dictionary<ChildEntityKey, List<Int32>> repItemToInstanceIdsMap;

        /// <summary>
        /// Represents a map from the brep data node to CAD parts.
        /// IMPORTANT: This is map is in the context of the part being built.  Some PRC files refer to brep data OUTSIDE of the 
        /// Part context of where they are.  An example would be a Part Definition that holds a CoordinateSystem, which holds another
        /// Part Definition.  The problem is that the referenced Part Definition is not part of the Representation tree of the outer
        /// part.  The result is that the original parent part contains the coordinate system, and the coordinate system refers to
        /// (in it's Representation item tree), the child part of that coordinate system.  This means we can't make a single map.
        /// </summary>
        protected unsafe Dictionary<IntPtr, ICadPart> topoBrepDataToPartMap;

        /// <summary>
        /// Represents a map from the brep data node to CadSupplementalGeometry.
        /// IMPORTANT: This is map is in the context of the part being built.  Some PRC files refer to brep data OUTSIDE of the 
        /// Part context of where they are.  An example would be a Part Definition that holds a CoordinateSystem, which holds another
        /// Part Definition.  The problem is that the referenced Part Definition is not part of the Representation tree of the outer
        /// part.  The result is that the original parent part contains the coordinate system, and the coordinate system refers to
        /// (in it's Representation item tree), the child part of that coordinate system.  This means we can't make a single map.
        /// </summary>
        protected unsafe Dictionary<IntPtr, ICadSupplementalGeometry> topoBrepDataToSuppGeomMap;

        protected Dictionary<ChildEntityKey, ICadGdtAnnotation> pOccurrenceAndMarkupToGdtMap;

        /// <summary>
        /// Represents a map from the representation item node to what are considered basic
        /// supplemental geometry (points, curves, refrence axes, etc).
        /// </summary>
        protected unsafe Dictionary<IntPtr, ICadSupplementalGeometry> representationItemToSuppGeomMap;

        /// <summary>
        /// Represents map of Occurences or virtual occurences to standalone MarkupViews.
        /// </summary>
        protected unsafe Dictionary<IntPtr, INamedView> markupViewToNamedViewMap;

        /// <summary>
        /// map the markup view intptr to components and its associations among each other
        /// </summary>
        protected Dictionary<IntPtr, List<IntPtr>> cachedGdtToGdtAssociations;

        /// <summary>
        /// Keep track of the repItems associated with each part
        /// </summary>
        protected Dictionary<ICadPart, List<IntPtr>> cadPartToRepItemsMap;

        /// <summary>
        /// Is the part visible or not
        /// </summary>
        protected Dictionary<ICadPart, Boolean> cadPartToDefaultVisibilityMap;

        protected static Boolean firstReload = true;

        /// <summary>
        /// Represents the list of child visible instances of a component at a given point in the translation.
        /// This list is stacked when you enter and leave a branch of the tree for a given scene.
        /// These are used by our fingerprint system to declare which occurrences in a CAD document
        /// are turned off or on in a given view or markup view.
        /// </summary>
        protected List<ICoreFingerprint> visibleChildren;

        protected Stack<List<ICoreFingerprint>> visibleChildrenContextStack;
        #endregion

        /// <summary>
        /// Translates the geometry and names the part after the parent entity. For .cgr files the
        /// extension is stripped from that name. The first part built for a parity key is the one
        /// kept for reuse.
        /// </summary>
        protected unsafe ICadPart BuildPart(void* parentEntity, void* pOccurrence, String filePath, ref Boolean isPartExists, List<IntPtr> includedRepItems, UInt32 inheritedBehaviour, Boolean visibleByDefault)
        {
            isPartExists = false;
            ICadPart cadPart = TranslateCADModelAndGeneratePartMesh(filePath, pOccurrence, includedRepItems, inheritedBehaviour, visibleByDefault);
            if (cadPart != null)
            {
                String occurrenceName = CPrcUtil.GetName(parentEntity);
                if (!String.IsNullOrEmpty(filePath) && filePath.EndsWith(".cgr", StringComparison.OrdinalIgnoreCase))
                {
                    occurrenceName = System.IO.Path.GetFileNameWithoutExtension(occurrenceName);
                }
                cadPart.Name = occurrenceName;
                cadPart.ResetPublishedName(String.Copy(cadPart.Name));

                Tuple<bool, IntPtr> translatedComponentKey = new Tuple<bool, IntPtr>(mirrorDepth % 2 != 0, new IntPtr(parentEntity));
                if (!translatedComponents.ContainsKey(translatedComponentKey))
                {
                    translatedComponents.Add(translatedComponentKey, (ICadDagComponent)cadPart);
                }
            }

            GC.KeepAlive(this);
            return cadPart;
        }

        /// <summary>
        /// The result comes through the brepExists field, which the callback sets, so this is not
        /// re-entrant.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        protected unsafe Boolean HasBrepFaceData(List<IntPtr> repItems)
        {
            brepExists = false;
            CPrcUtil.TraverseAllBrepFaces(repItems, this, &StaticTraverseBrepFace);
            return brepExists;
        }


        protected virtual unsafe List<IntPtr> GetBrepItemsFromPart(A3DAsmPartDefinitionData* partData, UInt32 inheritedBehaviour, Boolean* visibleByDefault)
        {
            List<IntPtr> items = CPrcUtil.GetBrepItemsFromPart(partData, inheritedBehaviour, visibleByDefault);
            
            GC.KeepAlive(this);
            return items;
        }

        /// <summary>
        /// When the assembly is not a duplicate, a new (or shared) assembly and its instance are
        /// created. For a duplicate, the instance built earlier for the same parent id and child
        /// index is reused, and the assembly comes from translatedComponents.
        /// </summary>
        protected unsafe ICadAssembly CreateCadAssemblyAndInstance(ICadAssembly parentCadAssembly, String occurrenceName, Matrix4x4 transform, void* pOccurrencePrototype, ref Boolean isAssemblyExists, void* pOccurrence, Boolean isDuplicateAssembly, Int32 index, uint? pid, UInt16 inheritedBehaviour)
        {
            ICadAssembly createdCadAssembly;
            Tuple<ICadAssembly, ICadInstance> result;
            List<int> childInstanceIds;
            UInt16 effectiveBehaviour;

            IntPtr itemPtr = new IntPtr(pOccurrencePrototype);
            // Assembly keys only tell apart "under any mirror" from "not mirrored", unlike the
            // parity key used for parts.
            Tuple<Boolean, IntPtr> key = new Tuple<bool, IntPtr>(mirrorDepth > 0, itemPtr);
            // Only duplicate an assembly if not already a duplicate.
            if (!isDuplicateAssembly)
            {
                result = CreateNewCadAssemblyAndInstance(itemPtr, ref isAssemblyExists, CPrcUtil.GetName(pOccurrencePrototype), occurrenceName, pid, transform, parentCadAssembly, index);
                createdCadAssembly = result.Item1;
                ICadInstance instance = result.Item2;

                // Copied so that later breadcrumb pushes and pops do not change the path stored
                // for this occurrence.
                childInstanceIds = new List<int>(this.breadcrumbInstanceIds);
                childInstanceIds.Add(instance.Id);

                // Add the new occurrence to out occurrence to instance IDs map
                prcOccurrenceToInstanceIdsMap.Add(new IntPtr(pOccurrence), childInstanceIds);
                if ((inheritedBehaviour & BehaviourInherit) != 0)
                {
                    effectiveBehaviour = inheritedBehaviour;
                }
                else
                {
                    effectiveBehaviour = CPrcUtil.GetBehaviour(pOccurrence);
                }

                // Visible by Default?
                if ((effectiveBehaviour & BehaviourVisible) != 0)
                {
                    visibleChildren.Add(new TemporaryOccurrencesFingerprint(CPrcUtil.BreadCrumbFromIdList(currentDocument, childInstanceIds), true));
                }

                GC.KeepAlive(this);
                return createdCadAssembly;
            }
            // To handle duplicate assembly, we need to find the cad instance and part associated with it.
            Dictionary<Int32, Int32> childInstanceMap;
            // Without a recorded instance for this parent and index, no breadcrumb or visibility
            // is recorded, but the shared assembly is still returned below if it exists.
            if (instanceIdsOfParentMap.ContainsKey(parentCadAssembly.Id))
            {
                childInstanceMap = instanceIdsOfParentMap[parentCadAssembly.Id];
                if (childInstanceMap.ContainsKey(index))
                {
                    Int32 childInstanceId = childInstanceMap[index];
                    childInstanceIds = new List<int>(this.breadcrumbInstanceIds);
                    childInstanceIds.Add(childInstanceId);
                    if (!prcOccurrenceToInstanceIdsMap.ContainsKey(new IntPtr(pOccurrence)))
                        prcOccurrenceToInstanceIdsMap.Add(new IntPtr(pOccurrence), childInstanceIds);

                    if ((inheritedBehaviour & BehaviourInherit) != 0)
                    {
                        effectiveBehaviour = inheritedBehaviour;
                    }
                    else
                    {
                        effectiveBehaviour = CPrcUtil.GetBehaviour(pOccurrence);
                    }

                    // Visible by Default?
                    if ((effectiveBehaviour & BehaviourVisible) != 0)
                    {
                        visibleChildren.Add(new TemporaryOccurrencesFingerprint(CPrcUtil.BreadCrumbFromIdList(currentDocument, childInstanceIds), true));
                    }
                }
            }
            // Returns null when no assembly was ever translated for this prototype and mirror
            // state. Callers must handle that.
            if (translatedComponents.ContainsKey(key))
            {
                createdCadAssembly = (ICadAssembly)translatedComponents[key];
                isAssemblyExists = true;
                GC.KeepAlive(this);
                return createdCadAssembly;
            }
            else
            {
                PrintLine("Null assembly in CreateCadAssemblyAndInstance ");
                GC.KeepAlive(this);
                return null;
            }
        }

        /// <summary>
        /// Places a part instance under parentCadAssembly, reusing an already translated part where
        /// possible. It also records the breadcrumb, the rep item and the visibility bookkeeping
        /// used later by views and GD&amp;T.
        /// </summary>
        protected unsafe ICadPart CreateCadPartAndInstance(List<IntPtr> repItems, ICadAssembly parentCadAssembly, String occurrenceName, Matrix4x4 transform, void* parentEntity, String filePath, ref Boolean isPartExists, void* pOccurrence, Boolean isDuplicateAssembly, Int32 index, uint? pid, UInt16 inheritedBehaviour, Boolean visibleByDefault)
        {
            ICadPart cadPart = null;
            ICadInstance instance;
            List<Int32> childInstanceIds;
            IntPtr parentEntityPtr = new IntPtr(parentEntity);
            // Parts are keyed by mirror parity, so an even mirror depth shares the unmirrored
            // part.
            Tuple<Boolean, IntPtr> key = new Tuple<bool, IntPtr>(mirrorDepth % 2 != 0, parentEntityPtr);
            Boolean buildNewPart = !isDuplicateAssembly;

            // Handle possible duplicate part
            if (isDuplicateAssembly && translatedComponents.ContainsKey(key))
            {
                var component = translatedComponents[key];

                if (component.TypeOfEntity == EntityType.Part)
                {
                    cadPart = (ICadPart)component;
                    isPartExists = true;
                }
                else if (component.TypeOfEntity == EntityType.Assembly)
                {
                    List<ICadInstance> instances = new List<ICadInstance>(((ICadAssembly)component).Instances);

                    if (instances.Count > index)
                    {
                        cadPart = instances[index].ReferencedPart;
                    }

                    isPartExists = cadPart != null;
                    buildNewPart = cadPart == null;
                }

                if (!buildNewPart)
                {
                    // Assemble the path we've travelled to construct the new instance
                    Dictionary<Int32, Int32> childInstanceMap = null;
                    Int32 childInstanceId;
                    if (instanceIdsOfParentMap.TryGetValue(parentCadAssembly.Id, out childInstanceMap)
                        && childInstanceMap.TryGetValue(index, out childInstanceId))
                    {
                        childInstanceIds = new List<int>(this.breadcrumbInstanceIds);
                        childInstanceIds.Add(childInstanceId);

                        if (!prcOccurrenceToInstanceIdsMap.ContainsKey(new IntPtr(pOccurrence)))
                            prcOccurrenceToInstanceIdsMap.Add(new IntPtr(pOccurrence), childInstanceIds);

                        this.partInstanceIds.Add(childInstanceIds);

                        foreach (IntPtr repItemPtr in repItems)
                        {
                            ChildEntityKey repItemKeyPair = new ChildEntityKey(this.currentComponentOccurrence, repItemPtr);

                            if (!this.repItemToInstanceIdsMap.ContainsKey(repItemKeyPair))
                            {
                                this.repItemToInstanceIdsMap.Add(repItemKeyPair, childInstanceIds);
                            }
                        }

                        // Visible by Default?
                        if ((visibleByDefault))
                        {
                            this.visibleChildren.Add(new TemporaryOccurrencesFingerprint(CPrcUtil.BreadCrumbFromIdList(currentDocument, childInstanceIds)));
                        }
                    }
                }
            }

            if (buildNewPart)
            {
                // no point ever mapping to the same file twice, and no point in mapping MBD GD&T graphics representations as they will become kernel bodies
                if (translatedComponents.ContainsKey(key) && this.formatType != EInteropFormats.StepRep3DXml)
                {
                    var component = translatedComponents[key];

                    if (component.TypeOfEntity == EntityType.Part)
                    {
                        cadPart = (ICadPart)component;
                        isPartExists = true;
                    }
                    else
                    {
                        PrintLine("Ignore assembly " + occurrenceName);
                    }
                }
                else
                {
                    cadPart = BuildPart(parentEntity, pOccurrence, filePath, ref isPartExists, repItems, inheritedBehaviour, visibleByDefault);
                }
                if (cadPart != null)
                {
                    instance = currentDocument.GetProduct().CreateCadInstance();
                    instance.ReferencedEntity = (ICadDagComponent)cadPart;
                    instance.Name = occurrenceName;
                    SetSourceCadId(pid, instance);

                    instance.ResetPublishedName(String.Copy(instance.Name));
                    instance.SetTransform(transform);
                    instance.ActionId = this.actionId;
                    parentCadAssembly.AddInstance(instance);

                    // Add the new occurrence to out occurrence to instance IDs map
                    childInstanceIds = new List<int>(this.breadcrumbInstanceIds);
                    childInstanceIds.Add(instance.Id);

                    if (!this.prcOccurrenceToInstanceIdsMap.ContainsKey(new IntPtr(pOccurrence)))
                        this.prcOccurrenceToInstanceIdsMap.Add(new IntPtr(pOccurrence), childInstanceIds);

                    this.partInstanceIds.Add(childInstanceIds);

                    foreach (IntPtr repItemPtr in repItems)
                    {
                        ChildEntityKey repItemKeyPair = new ChildEntityKey(this.currentComponentOccurrence, repItemPtr);

                        if (!this.repItemToInstanceIdsMap.ContainsKey(repItemKeyPair))
                        {
                            this.repItemToInstanceIdsMap.Add(repItemKeyPair, childInstanceIds);
                        }
                    }

                    // Visible by Default?
                    if ((visibleByDefault))
                    {
                        this.visibleChildren.Add(new TemporaryOccurrencesFingerprint(CPrcUtil.BreadCrumbFromIdList(currentDocument, childInstanceIds)));
                    }

                    // Rep items and default visibility are recorded by the first instance of a
                    // part only. Later instances never overwrite them.
                    if (!cadPartToRepItemsMap.ContainsKey(cadPart))
                    {
                        cadPartToRepItemsMap.Add(cadPart, repItems);
                        cadPartToDefaultVisibilityMap.Add(cadPart, visibleByDefault);
                    }

                    // update the parent map so cheaply duplicated occurrences may be found later.
                    Dictionary<Int32, Int32> childInstanceMap = null;
                    if (!instanceIdsOfParentMap.TryGetValue(parentCadAssembly.Id, out childInstanceMap))
                    {
                        childInstanceMap = new Dictionary<Int32, Int32>();
                        this.instanceIdsOfParentMap.Add(parentCadAssembly.Id, childInstanceMap);
                    }

                    if (!childInstanceMap.ContainsKey(index))
                    {
                        Int32 curInstanceId = instance.Id;
                        childInstanceMap.Add(index, curInstanceId);
                    }
                }
            }

            GC.KeepAlive(this);
            return cadPart;
        }

        /// <summary>
        /// Attributes, supplemental geometry and PMI are added only to assemblies created by this
        /// visit, not to reused ones. With Part scope they are added only at structure depth 1.
        /// </summary>
        protected virtual unsafe void PostVisitAssemblyOccurrence(void* pOccurrence, ref ICadAssembly parentCadAssembly, Int32 structureDepth, Boolean isDuplicateAssembly, Int32 index, uint? pid, String name, void* occurrenceProtoType, ICadAssembly* cadAssembly, Matrix4x4 transform, ICadDagComponent* builtCadComponent, bool wasExistingAssembly, UInt16 inheritedBehaviour)
        {
            if (*cadAssembly != null && wasExistingAssembly == false)
            {
                if ((this.importSettings.ImportAttributesScope == EScope.Component) || ((this.importSettings.ImportAttributesScope == EScope.Part) && (structureDepth == 1)))
                {
                    GetAttributeData(pOccurrence, occurrenceProtoType, *cadAssembly);
                }
                if ((this.importSettings.ImportSupplementalGeometryScope == EScope.Component) || ((this.importSettings.ImportSupplementalGeometryScope == EScope.Part) && (structureDepth == 1)))
                {
                    AddSupplementalGeometry(*cadAssembly, occurrenceProtoType, inheritedBehaviour);
                }
                if ((this.importSettings.ImportPmiScope == EScope.Component) || ((this.importSettings.ImportPmiScope == EScope.Part) && (structureDepth == 1)))
                {
                    currentComponent = *cadAssembly;

                    // Only the depth-1 assembly passes a part count of 1.
                    int partCount = (structureDepth == 1 ? 1 : 0);
                    AddPmiAndViews(pOccurrence, occurrenceProtoType, partCount);
                }
            }
        }

        #region Memory Management

        public static System.Collections.Generic.Dictionary<string, ComponentTranslationFailureLog> translationErrorInfos = new System.Collections.Generic.Dictionary<string, ComponentTranslationFailureLog>();
        /// <summary>
        /// Captures the text between the first pair of parentheses.
        /// </summary>
        protected static System.Text.RegularExpressions.Regex instanceNameExtracter = new System.Text.RegularExpressions.Regex(@"\(([^)]*)\)", System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// Matches lines of the form "Name : value" and captures the value as name.
        /// </summary>
        public static System.Text.RegularExpressions.Regex occurrenceNameExtracter = new System.Text.RegularExpressions.Regex(@"^Name\s+:\s+(?<name>.+)", System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// Matches lines of the form "Path : value", captured under the same group name.
        /// </summary>
        public static System.Text.RegularExpressions.Regex occurrencePathExtracter = new System.Text.RegularExpressions.Regex(@"^Path\s+:\s+(?<name>.+)", System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// Entities whose style index is NoStyleIndex are not pushed, so the stack only ever holds
        /// real styles.
        /// </summary>
        protected void PushCurrentStyleIndex(void* pEntity)
        {
            int index = CPrcUtil.GetStyleIndex(pEntity);
            if (index != NoStyleIndex)
            {
                StyleIndexStackItem item = new StyleIndexStackItem(new IntPtr(pEntity), index);
                this.styleIndexStack.Add(item);
            }
            
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The entry is removed only if the top belongs to this entity. Popping for an entity that
        /// pushed nothing therefore leaves the enclosing style in place.
        /// </summary>
        protected void PopCurrentStyleIndex(void* pEntity)
        {
            if (this.styleIndexStack.Count == 0)
            {
                GC.KeepAlive(this);
                return;
            }

            StyleIndexStackItem item = this.styleIndexStack[this.styleIndexStack.Count - 1];
            if (new IntPtr(pEntity) == item.entity)
            {
                this.styleIndexStack.RemoveAt(this.styleIndexStack.Count - 1);
            }
            
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns NoStyleIndex when no styled entity encloses the current visit.
        /// </summary>
        protected Int32 GetCurrentStyleIndex()
        {
            Int32 curIndex = NoStyleIndex;
            if (this.styleIndexStack.Count == 0)
            {
                GC.KeepAlive(this);
                return curIndex;
            }

            curIndex = this.styleIndexStack[this.styleIndexStack.Count - 1].styleIndex;

            GC.KeepAlive(this);
            return curIndex;
        }

        public static int indent = 0;
        /// <summary>
        /// Indents two spaces per indent level before writing to the console.
        /// </summary>
        public static void PrintLine(String msg)
        {
            for (int i = 0; i < indent; ++i)
                Console.Write("  ");

            Console.WriteLine(msg);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        protected unsafe Boolean ShouldPromoteView(String parentName, String parentInstanceName, String viewName)
        {
            Boolean result = viewPromoterInterpreter.ShouldViewBePromoted(viewName, parentName, parentInstanceName);

            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Unnamed views are skipped. The current occurrence, component and action id are captured
        /// now because the view is built later, after these fields have moved on.
        /// </summary>
        protected unsafe void cacheView(void* pView, void* parentPrototype)
        {
            if (CPrcUtil.GetName(pView) == "")
            {
                GC.KeepAlive(this);
                return;
            }
            CachedViewArgs newCachedView = new CachedViewArgs();
            newCachedView.pView = pView;
            newCachedView.actionId = this.actionId;
            newCachedView.parentOccurrence = this.currentComponentOccurrence;
            newCachedView.parentComponent = this.currentComponent;
            newCachedView.parentPrototype = parentPrototype;
            this.cachedViews.Add(newCachedView);
            GC.KeepAlive(this);
        }

        protected virtual String CreateAdjustedViewName(String oldName, CachedViewArgs viewArgs)
        {
            String result = oldName;
            return result;
        }

        /// <summary>
        /// Creates a named view with default orthographic camera settings on the owner component
        /// and registers it for the given markup view.
        /// </summary>
        protected unsafe INamedView CreateNewView(string name, void* pView, ICadDagComponent ownerComponent)
        {
            ICadProduct curProduct = ownerComponent.OwnerCadDoc.GetProduct();
            int curActionId = this.actionId;
            INamedView nextView = curProduct.CreateNamedView(name, RenderMode.NotFurtherSpecified, curActionId, ownerComponent);
            nextView.Projection = EViewProjectionMode.Orthographic;
            nextView.Position = new Vector3d(0, 0, 1.0);
            nextView.UpVector = new Vector3d(0, 1.0, 0);
            nextView.ViewDirection = new Vector3d(0, 0, -1.0);
            nextView.TargetDistance = 1.0f;
            nextView.WindowSize = 1.0f;
            nextView.FieldOfView = 0.83273715f;
            ownerComponent.AddView(nextView);
            // The first named view created for a markup view is the one kept in the map.
            if (!this.markupViewToNamedViewMap.ContainsKey(new IntPtr(pView)))
            {
                this.markupViewToNamedViewMap.Add(new IntPtr(pView), nextView);
            }
            if (!this.componentId2ViewMap.ContainsKey(ownerComponent.Id))
            {
                this.componentId2ViewMap[ownerComponent.Id] = new List<INamedView>();
            }
            this.componentId2ViewMap[ownerComponent.Id].Add(nextView);

            GC.KeepAlive(this);
            return nextView;
        }

        /// <summary>
        /// The path is the root assembly, followed by each instance id paired with the id of the
        /// entity it references. For example, instance ids [7, 12] give root, 7, ref(7), 12,
        /// ref(12). If an instance cannot be found, its own id is repeated in place of the
        /// reference.
        /// </summary>
        protected virtual unsafe CadDocBreadCrumbPath GetRepItemBreadCrumb(void* pOccurrence, void* repItem)
        {
            ChildEntityKey repItemKeyPair = new ChildEntityKey(pOccurrence, repItem);
            if (!this.repItemToInstanceIdsMap.ContainsKey(repItemKeyPair))
            {
                GC.KeepAlive(this);
                return null;
            }

            List<int> instanceIds = null;
            this.prcOccurrenceToInstanceIdsMap.TryGetValue(new IntPtr(pOccurrence), out instanceIds);

            CadDocBreadCrumbPath breadCrumb = new CadDocBreadCrumbPath();
            // Add the root assembly
            breadCrumb.AddId(this.currentDocument.GetProduct().RootAssembly.Id);

            foreach (int curInstanceId in instanceIds)
            {
                breadCrumb.AddId(curInstanceId);
                ICadInstance curInstance = this.currentDocument.GetProduct().InstanceById(curInstanceId);
                int referenceId = (curInstance != null) ? curInstance.ReferencedEntity.Id : curInstanceId;
                breadCrumb.AddId(referenceId);
            }

            GC.KeepAlive(this);
            return breadCrumb;
        }

        /// <summary>
        /// Orphan instances are removed first, so that assemblies left with no instances are caught
        /// by the count check that follows. The lists are copied because entries are removed while
        /// iterating.
        /// </summary>
        protected virtual void ValidateAssembliesInCadDocument(ICadAssembly root)
        {
            if (root != null)
            {
                ICadProduct curProduct = root.OwnerCadDoc.GetProduct();

                // remove any orphan instances without components
                foreach (ICadInstance instance in new List<ICadInstance>(curProduct.Instances))
                {
                    if ((null == instance.ReferencedEntity))
                    {
                        EradicateInstance(instance, curProduct);
                    }
                }

                // eradicate any assemblies that don't have instances, and are therefore unreachable
                List<ICadAssembly> assemblies = new List<ICadAssembly>(curProduct.Assemblies);
                HashSet<Int32> uninstantiatedAssemblyIds = new HashSet<Int32>();
                foreach (ICadAssembly assembly in assemblies)
                {
                    if (assembly.InstanceCount == 0)
                    {
                        uninstantiatedAssemblyIds.Add(assembly.Id);
                    }
                    else
                    {
                        // Only assemblies that are still reachable get their instance list saved
                        // as the original.
                        assembly.SaveOriginalInstances();
                    }
                }
                curProduct.RemoveComponentsAndDanglingInstances(uninstantiatedAssemblyIds);
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Removes the instance from the product and from every assembly that lists it, matching by
        /// id. Each list is copied before removal.
        /// </summary>
        protected void EradicateInstance(ICadInstance deadInstance, ICadProduct product)
        {
            product.RemoveInstance(deadInstance);
            LoggingDocument.Instance.Log(LoggingLevel.Warning, "info", " Instance " + deadInstance.Name + " removed from CAD document since the reference component could not be located." );
            
            foreach (ICadAssembly assembly in product.Assemblies)
            {
                List<ICadInstance> instances = new List<ICadInstance>(assembly.Instances);
                foreach (ICadInstance instance in instances)
                {
                    if (instance.Id == deadInstance.Id)
                    {
                        assembly.RemoveInstance(instance);
                    }
                }
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Shares an existing assembly only when trees are not expanded and the prototype pointer
        /// is non-zero. Otherwise a new assembly is created for every occurrence.
        /// </summary>
        protected Tuple<ICadAssembly,ICadInstance> CreateNewCadAssemblyAndInstance(IntPtr itemPtr, ref Boolean isExistingAssembly, string AssemblyName, string InstanceName, uint? pid, Matrix4x4 transform, ICadAssembly parentCadAssembly, Int32 index)
        {
            ICadAssembly createdCadAssembly;

            // create instance and reference part
            ICadInstance instance;

            Dictionary<Int32,Int32> childInstanceMap = null;
            isExistingAssembly = false;

            Tuple<Boolean, IntPtr> key = new Tuple<bool, IntPtr>(mirrorDepth > 0, itemPtr);
            if (!importSettings.ExpandAssembliesToTree && !(itemPtr == IntPtr.Zero) && translatedComponents.ContainsKey(key))
            {
                // found reference
                createdCadAssembly = (ICadAssembly)translatedComponents[key];
                isExistingAssembly = true;
            }
            else
            {
                // Create new assembly
                createdCadAssembly = currentDocument.GetProduct().CreateCadAssembly();
                createdCadAssembly.Name = AssemblyName;
                createdCadAssembly.ResetPublishedName(String.Copy(createdCadAssembly.Name));

                createdCadAssembly.ActionId = this.actionId;
                // With ExpandAssembliesToTree, the key can already exist. The first assembly stays
                // registered, and later ones are not shared.
                if (!translatedComponents.ContainsKey(key))
                {
                    translatedComponents.Add(key, createdCadAssembly);
                }
            }


            instance = currentDocument.GetProduct().CreateCadInstance();
            instance.ReferencedEntity = createdCadAssembly;
            instance.Name = InstanceName;
            SetSourceCadId(pid, instance);

            instance.ResetPublishedName(String.Copy(instance.Name));
            instance.SetTransform(transform);
            instance.ActionId = this.actionId;
            parentCadAssembly.AddInstance(instance);

            // Add the new occurrence to out occurrence to instance IDs map
            childInstanceMap = null;
            if (!instanceIdsOfParentMap.TryGetValue(parentCadAssembly.Id, out childInstanceMap))
            {
                childInstanceMap = new Dictionary<Int32, Int32>();
                instanceIdsOfParentMap.Add(parentCadAssembly.Id, childInstanceMap);
            }
            // A repeated index keeps the first instance id and is only logged, so duplicate
            // lookups resolve to that first instance.
            if (!childInstanceMap.ContainsKey(index))
            {
                Int32 curInstanceId = instance.Id;
                childInstanceMap.Add(index, curInstanceId);
            }
            else
            {
                PrintLine("Duplicate index " + index + " in parent assembly " + parentCadAssembly.Name);
            }

            GC.KeepAlive(this);
            return new Tuple<ICadAssembly, ICadInstance>(createdCadAssembly, instance);
        }

        //   set the colors of part occurrences to reflect the values that were originally
        // set up as "Styles" when we were building the PRC tree
        protected unsafe void FixOccurrenceColors(ref ICadDocument cadDocument)
        {
            // rebuild occurrence root
            var curProduct = cadDocument.GetProduct();

            curProduct.RebuildOccurrenceTree();

            var occurrenceUpdates = new Dictionary<CadDocBreadCrumbPath, Selmevex.Core.Framework.Utility.Math.Color4f>();
            Selmevex.Core.Framework.Utility.Math.Color4f prevDefaultPartColor;

            // Save the original defaultPartColor
            prevDefaultPartColor = this.defaultPartColor;

            foreach (IntPtr occurrencePtr in this.prcOccurrenceToInstanceIdsMap.Keys)
            {
                void* pOccurrence = occurrencePtr.ToPointer();
                var PrcStyleIndex = CPrcUtil.GetStyleIndex(pOccurrence);
                if (PrcStyleIndex != NoStyleIndex)
                {
                    if (GetColorByStyleIndex(PrcStyleIndex) != null)
                    {
                        var breadCrumb = GetOccurrenceBreadCrumb(pOccurrence);
                        var occ = curProduct.OccurrenceByBreadcrumb(breadCrumb.Path);

                        if (occ != null)
                        {
                            // if referenced as its own occurrence
                            if (occ.TypeOfEntity == EntityType.PartOccurrence)
                            {
                                var componentOcc = (ICadPartOccurrence)occ;
                                this.defaultPartColor = componentOcc.ReferencedPart.DominantColor;

                                Selmevex.Core.Framework.Utility.Math.Color4f styleColor;
                                styleColor = this.GetColorByStyleIndex(PrcStyleIndex);

                                // A style set directly on a part occurrence overwrites any colour
                                // already recorded for it.
                                if (occurrenceUpdates.ContainsKey(componentOcc.BreadCrumbPath))
                                {
                                    occurrenceUpdates[componentOcc.BreadCrumbPath] = styleColor;
                                }
                                else
                                {
                                    occurrenceUpdates.Add(componentOcc.BreadCrumbPath, styleColor);
                                }
                            }
                            // if the single occurrence has children (not actually leaves in the node tree) then colorize those
                            else if (occ.TypeOfEntity == EntityType.AssemblyOccurrence)
                            {
                                foreach (var node in ((ICadAssemblyOccurrence)occ).Nodes)
                                {
                                    if (node.TypeOfEntity == EntityType.PartOccurrence)
                                    {
                                        var componentOcc = (ICadPartOccurrence)node;
                                        this.defaultPartColor = componentOcc.ReferencedPart.DominantColor;
                                        
                                        Selmevex.Core.Framework.Utility.Math.Color4f styleColor;
                                        styleColor = this.GetColorByStyleIndex(PrcStyleIndex);

                                        // Colours pushed down from an assembly never replace an
                                        // existing entry, so a part's own style wins whichever is
                                        // visited first.
                                        if (!occurrenceUpdates.ContainsKey(componentOcc.BreadCrumbPath))
                                        {
                                            occurrenceUpdates.Add(componentOcc.BreadCrumbPath, styleColor);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }

            this.defaultPartColor = prevDefaultPartColor;

            // SHELVE the color updates
            cadDocument.ShelveTemporaryData(occurrenceUpdates);

            GC.KeepAlive(this);
        }
#endregion

        /// <summary>
        /// Walks an entity tree and records every entity whose effective behaviour has the visible
        /// bit. With the inherit bit set, the parent's behaviour is used as is. For example, an
        /// inherited 5 (visible 1 | inherit 4) makes every descendant visible whatever its own
        /// flags say.
        /// </summary>
        protected unsafe void ConstructVisibleEntities(
            void* entity,
            UInt32 inheritedBehaviour,
            HashSet<IntPtr> occurrencesWithDescendentViews,
            bool forceInherit)
        {
            UInt32 effectiveBehaviour;

            // forceInherit skips the entity's own behaviour for this node only. Children are
            // visited with forceInherit false.
            if (forceInherit)
            {
                effectiveBehaviour = inheritedBehaviour;
            }
            else
            {
                if ((inheritedBehaviour & BehaviourInherit) != 0)
                {
                    effectiveBehaviour = inheritedBehaviour;
                }
                else
                {
                    effectiveBehaviour = CPrcUtil.GetBehaviour(entity);
                }
            }

            // if the occurrence has a descendant view then it must be shown
            if (occurrencesWithDescendentViews.Contains(new IntPtr(entity)))
            {
                // Assigning only the visible bit also clears the inherit bit, so the children of a
                // forced occurrence go back to reading their own behaviour.
                effectiveBehaviour = BehaviourVisible;
            }


            if ((effectiveBehaviour & BehaviourVisible) != 0)
            {
                IntPtr occIntPtr = new IntPtr(entity);
                // An entity already recorded is not walked again. This keeps shared children from
                // being revisited, and a hidden entity never descends, so nothing under it is
                // reached through that path.
                if (!this.visibleInAnyView.Contains(occIntPtr))
                {
                    this.visibleInAnyView.Add(occIntPtr);
                    foreach (IntPtr childPtr in CPrcUtil.EntityChildren(entity))
                    {
                        ConstructVisibleEntities(childPtr.ToPointer(), effectiveBehaviour, occurrencesWithDescendentViews, false);
                    }
                }
            }

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Returns the current matrix derived from MirrorDepth
        /// </summary>
        /// <param name="safe">
        /// Use - this is an unnecessary performance wart for PRC, but very important for STEP when you instance a part within a mirrored assembly.
        /// The way PRC determines mirror instances is different from STEP, the workings of which are not known at the time of writing.
        /// </param>
        protected Matrix4x4 MirrorTransformStackResult() { return MirrorTransformStackResult(true); }
        protected Matrix4x4 MirrorTransformStackResult(Boolean safe)
        {
            // In the non-safe form, an unmirrored traversal returns null rather than a matrix, so
            // callers must handle null.
            if (!safe && (mirrorDepth == 0))
            {
                return null;
            }

            Matrix4x4 result;
            // Mirroring is a Z flip, and two flips cancel, so only the parity of the depth
            // matters. Depth 1 or 3 gives M33 = -1; depth 0 or 2 gives the plain new matrix.
            if ((mirrorDepth & 1) == 0)
            {
                result = new Matrix4x4();
            }
            else
            {
                result = new Matrix4x4();
                result.M33 = -1;
                GC.KeepAlive(this);
            }

            return result;
        }

        protected Matrix4x4 MirrorTransform()
        {
            Matrix4x4 result = new Matrix4x4();
            result.M33 = -1;

            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Opens a fresh visible-children list for a branch. From here on, visibleChildren refers
        /// to that new list until the matching pop.
        /// </summary>
        protected void PushVisibleChildrenContext()
        {
            visibleChildrenContextStack.Push(new List<ICoreFingerprint>());
            visibleChildren = visibleChildrenContextStack.Peek();

            GC.KeepAlive(this);
        }

        /// <summary>
        /// Drops the finished branch's list and appends its fingerprints to the enclosing context,
        /// so visibility found deep in a branch carries up to the parent. At least two contexts
        /// must be on the stack, or the Peek after the Pop throws.
        /// </summary>
        protected void PopVisibleChildrenContext()
        {
            visibleChildrenContextStack.Pop();
            visibleChildrenContextStack.Peek().AddRange(visibleChildren);
            visibleChildren = visibleChildrenContextStack.Peek();

            GC.KeepAlive(this);
        }
    }
}
