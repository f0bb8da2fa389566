using System;
using System.Collections;
using System.Collections.Generic;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.Kernel;
using Selmevex.Core.Framework.Logging;
using Selmevex.Core.Framework.Logging.Documents;
using Selmevex.Core.Framework.Primitives;
using Selmevex.Core.Framework.Utility;

namespace Selmevex.Core.Component.Cad.Implementation.FormatUtility
{
    /// <summary>
    /// Support for translating imported files.
    /// </summary>
    public class PsImport
    {
        /// <summary>
        /// Injected kernel; every import step loads, reads and deletes kernel entities through this
        /// instance.
        /// </summary>
        readonly ICadKernel kernel;
        /// <summary>
        /// Taken from the kernel in the constructor and null when the kernel is null, so the
        /// factory-based steps need a non-null kernel.
        /// </summary>
        readonly IKernelFactory kernelFactory;

        // members for general rebuild
        readonly ArrayList mapPkId = new ArrayList();
        /// <summary>
        /// Parallel to mapPkId and mapPkObj: entry i in all three lists describes the same mapping,
        /// so they must always be appended and cleared together.
        /// </summary>
        readonly ArrayList mapAgObj = new ArrayList();
        /// <summary>
        /// Holds the kernel wrapper for each mapped DAG object. Wire-part promotion looks it up
        /// after import, when the kernel entity itself may be gone.
        /// </summary>
        readonly ArrayList mapPkObj = new ArrayList();
        /// <summary>
        /// May be null; GetProduct and the import path dereference it without checking, so an
        /// import needs an owner document.
        /// </summary>
        readonly ICadDocument ownerCadDoc;

        /// <summary>
        /// The caller keeps ownership of the document and kernel; this class only holds references
        /// to them.
        /// </summary>
        public PsImport(ICadDocument inOwnerDoc, ICadKernel inKernel)
        {
            ownerCadDoc = inOwnerDoc;
            kernel = inKernel;
            kernelFactory = inKernel?.GetFactory();
        }

        ICadProduct GetProduct()
        {
            return ownerCadDoc.GetProduct();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="inCadFilePath"></param>
        /// <param name="inTranslator"></param>
        /// <param name="inImportOptions"></param>
        /// <returns></returns>
        public IOutputArgs ImportInteropFile(string inCadFilePath, EInteropFormats inTranslator, ImportOptions inImportOptions)
        {
            // Thin public entry point; all the work is in ImportBrepFromFile.
            return ImportBrepFromFile(inCadFilePath, inTranslator, inImportOptions);
        }

        /// <summary>
        /// Steps run in order: load into the kernel, build DAG surrogates, promote wire parts, then
        /// delete the kernel root. Wire promotion still needs the kernel part wrappers, so the root
        /// is deleted last.
        /// </summary>
        IOutputArgs ImportBrepFromFile(string cadFile, EInteropFormats inTranslator, ImportOptions inImportOptions)
        {
            IOutputArgs outArgs = new CoreOutputArgs();

            // Mappings from an earlier import on this instance must not leak into this one. Stale
            // ids would resolve to the wrong DAG objects.
            MapPk2AgClear();

            Console.WriteLine(@"  ... reading file: {0}", cadFile);

            // if we are not loading any supplemental geometry, then we'll just ignore wireframes for speed sake
            inImportOptions.IgnoreWireframes = inImportOptions.ImportSupplementalGeometryScope == EScope.NONE;

            // Filled by LoadFile through the ref argument. It stays null when loading throws, and
            // the delete at the end is skipped then.
            IKernelAssembly importedRootAssemblyFromFile = null;

            try
            {                
                // Any exception from the kernel becomes a failed result instead of propagating, so
                // callers only need to check Success.
                outArgs = kernel.LoadFile(cadFile, inTranslator, inImportOptions, ref importedRootAssemblyFromFile);
            }
            catch (Exception e)
            {
                LoggingDocument.Instance.Log(LoggingLevel.ERROR, "error", "Exception during Kernel.LoadFile(): " + e);
                outArgs.Success = false;
                outArgs.ErrorMessage = e.ToString();
            }

            // On failure nothing has been added to the product and no mappings exist, so returning
            // early leaves the document unchanged.
            if (!outArgs.Success)
                return outArgs;

            // Context: if we are importing an assembly (drag-drop/import menu) into an assembly (already populated)
            // We can then declare the parent assembly and build into that
            ICadAssembly cadAssemblyParent = null;

            // If we cannot find the CadAssembly then the decision is to import as a "Product"
            // We should have the type of file.
            // If the file was an assembly then import as such.
            if (ownerCadDoc != null && ownerCadDoc.GetProduct().RootAssembly != null)
            {
                // An existing root makes this a merge: the imported top-level instances are
                // attached to that root and no new root is created.
                cadAssemblyParent = ownerCadDoc.GetProduct().RootAssembly as ICadAssembly;
            }

            // Recurse the structure and create Mapped surrogates
            var cadAssembly = PopulateDag(importedRootAssemblyFromFile, ref cadAssemblyParent, inImportOptions);

            // PopulateDag as written always returns null, so this branch does not run. The root is
            // set inside PopulateDag through CreateRootAssembly instead.
            if (cadAssemblyParent == null && cadAssembly != null)
            {
                //CI-2185 simple parts were being added to the product and the intermediate assembly
                //Here we going to check if the parent was not assigned and then it is safe to add the  root assembly.
                GetProduct().RootAssembly = cadAssembly;
            }

            // Runs over the whole product root, including assemblies that existed before this
            // import; only the parts that this import mapped are promoted.
            PromoteWireCurvePartsToSupplementalGeometry(GetProduct().RootAssembly, inImportOptions);

            // The imported root is deleted only after all wrappers have been read. Wire kernel
            // parts were kept alive for the promotion step.
            if (importedRootAssemblyFromFile != null)
                kernel.DeleteRootAssembly(importedRootAssemblyFromFile);

            return outArgs;
        }

        /// <summary>
        /// With scope NONE, wireframes were ignored when loading, so there is nothing to promote.
        /// </summary>
        void PromoteWireCurvePartsToSupplementalGeometry(ICadAssembly assembly, ImportOptions importOptions)
        {
            if (importOptions.ImportSupplementalGeometryScope == EScope.NONE)
                return;

            // Level 0 is the product root. TOP_LEVEL scope keeps curves found at levels 0 and 1
            // only.
            PromoteWireCurvePartsToSupplementalGeometryRecurse(assembly, importOptions, level: 0);
        }

        /// <summary>
        /// The level counts the assembly nesting depth and is used only for the TOP_LEVEL cutoff
        /// (level &lt; 2).
        /// </summary>
        void PromoteWireCurvePartsToSupplementalGeometryRecurse(ICadAssembly assembly, ImportOptions importOptions, int level)
        {
            // Works on a copy because instances are removed from the assembly inside the loop.
            // Changing the live collection would break the enumeration.
            var instances = new List<ICadInstance>(assembly.Instances);
            foreach (var instance in instances)
            {
                // Zero faces is only the cheap pre-filter. The kernel IsWire check below decides
                // whether the part really is a wire body.
                if (instance.ReferencedPart != null && instance.ReferencedPart.CurrentFaceCount == 0) // wire bodies have 0 faces
                {
                    // Kept before removal because the product's instance and part lists are
                    // changed below.
                    var cadPart = instance.ReferencedPart;
                    
                    // A part that this import did not map, such as one already in the document,
                    // is left as it is.
                    if (!mapAgObj.Contains(cadPart))
                        continue;
                    var kernelPart = MapLookupKernelPart(cadPart);
                    // A faceless part that is not a wire stays in the tree unchanged.
                    if (kernelPart.IsWire())
                    {
                        // the PS wire body was just read into a part, so we should remove it, and save it off as a supplemental geometry curve somewhere else
                        assembly.RemoveInstance(instance);

                        // The wire instance and part are removed even when the scope filter below
                        // drops the curve, so out-of-scope wires are discarded completely.
                        GetProduct().RemoveInstance(instance);
                        GetProduct().RemovePart(instance.ReferencedPart);

                        // ALL keeps every wire. TOP_LEVEL keeps wires directly in the root (level
                        // 0) or in its direct sub-assemblies (level 1).
                        if (importOptions.ImportSupplementalGeometryScope == EScope.ALL || 
                            (importOptions.ImportSupplementalGeometryScope == EScope.TOP_LEVEL && level < 2))
                        {
                            //apply transform on kernel part and retrieve what ever we needed including brep data and tessellate data.
                            kernelPart.ApplyTransform(instance.Transform);
                            // The curve is added to the same assembly that held the instance, so
                            // its placement comes from the transform baked in above.
                            var cadGeometry = assembly.CreateCadGeometry(null, SupplementalGeometryType.BrepCurve);
                            cadGeometry.PublishedName = cadGeometry.Name = cadPart.Name;
                            // The length output is not used afterwards; the brep and the polyline
                            // are passed on as they are.
                            var length = default(int);
                            var brepData = kernelPart.GetBrepData(ref length);
                            var polyline = kernelPart.TessellateAsPolyline();
                            cadGeometry.CreateBrepCurveData(brepData, polyline);
                            assembly.AddGeometry(cadGeometry);
                        }
                    }
                }
                else if (instance.ReferencedAssembly != null)
                {
                    // Recursively call yourself to drill into other ICadAssemblies
                    PromoteWireCurvePartsToSupplementalGeometryRecurse(instance.ReferencedAssembly, importOptions, level + 1);
                }
            }
        }

        /// <summary>
        /// CAD Transitions: This top level method traverses the Kernel model and creates the DAG.
        /// Leaves the Native data model state as Custom App does not know Kernel.
        /// </summary>
        /// <param name="inRootPkAssembly">Reference to the Kernel model root assembly</param>
        /// <param name="inoutCadDocRootAssembly">Reference to the root path we want DAG populate</param>
        /// <param name="inImportOptions">Verify if we want to import wires</param>
        /// <returns>A reference to the populated DAG.</returns>
        ICadAssembly PopulateDag(IKernelAssembly inRootPkAssembly, ref ICadAssembly inoutCadDocRootAssembly, ImportOptions inImportOptions)
        {
            // temp holding for instance trees
            Hashtable htemp = new Hashtable();

            // A null root means a fresh product. The new root is mapped to the file's root
            // assembly id, so WireUpAssembly can find it later.
            if (inoutCadDocRootAssembly == null)
            {
                GetProduct().CreateRootAssembly();
                MapPk2AgAdd(inRootPkAssembly.AssemblyId, GetProduct().RootAssembly, inRootPkAssembly);
            }

            // Make sure we are defining an instance tree capture routine
            if (!htemp.ContainsKey(inRootPkAssembly.AssemblyId))
            {
                // The root's instance list is captured before any kernel entity is deleted. The
                // instance lists are read back later for wiring.
                htemp.Add(inRootPkAssembly.AssemblyId, inRootPkAssembly.GetInstances());
            }

            // Get all assembly IDs for the recursive file
            var allRpaIds = inRootPkAssembly.GetAllAssemblyIds();

            // Looping throw all assemblies and creating ICadAssemblies.
            foreach (int any in allRpaIds)
            {
                // Capture Kernel Assembly
                var aRpa = kernelFactory.CreateKernelAssembly(kernel, new KernelId(any));
                // Capture Kernel Assembly attributes
                var cad = GetProduct().CreateCadAssembly();

                // Export data to Cad Assembly vs State Machine
                PsUtility.TransferAssemblyAttributes(aRpa, cad);

                // enter values into mapping function (for linking/reference mapping)
                MapPk2AgAdd(aRpa.AssemblyId, cad, aRpa);

                // Add Instance tree into temp map.
                if (!htemp.ContainsKey(any))
                {
                    // Each assembly's instance list is captured now because the kernel assemblies
                    // are deleted before the wiring step.
                    htemp.Add(any, aRpa.GetInstances());
                }
            }

            // Now access the part (rP), item, and instance lists
            var allRpIds = inRootPkAssembly.GetAllPartIds();
            // Instance ids are read before any deletion, since they drive both instance creation
            // and the later WireUpInstance calls.
            var allRptiIds = inRootPkAssembly.GetAllAssemblyInstanceIds();

            // keep a temp hash of the Instance Tree Identifier and it's instanceed entity pk id
            var htessentity = new Hashtable();

            // Next make ICadParts creating instances
            foreach (int instancedItemIdAnyInstance in allRptiIds)
            {
                // Capture Instance
                var kernelInstance = kernelFactory.CreateKernelInstance(kernel, new KernelId(instancedItemIdAnyInstance));
                // Instances are created and mapped before parts and assemblies are linked. Wiring
                // needs every id to resolve through MapAgLookup.
                var cadInstance = GetProduct().CreateCadInstance();

                // Push attributes to the Cad Structure
                PsUtility.TransferInstanceAttributes(kernelInstance, cadInstance);

                // enter values into mapping function (for linking/reference mapping)
                MapPk2AgAdd(kernelInstance.InstanceId, cadInstance, kernelInstance);

                // The target entity id must be captured before the kernel instance is deleted on
                // the next lines.
                if (!htessentity.ContainsKey(instancedItemIdAnyInstance))
                {
                    htessentity.Add(instancedItemIdAnyInstance, kernelInstance.GetInstancedEntityId());
                }

                // instance has now been created, delete the parasolid instance but keep the wrapper intact!
                kernel.DeleteEntity(instancedItemIdAnyInstance);
            }

            // delete the kernel assemblies
            foreach (int any in allRpaIds)
            {
                // Deleting assemblies after the instances are read keeps entities alive that the
                // instance queries may still refer to.
                kernel.DeleteEntity(any);
            }

            // next make the ICadParts
            foreach (int any in allRpIds)
            {
                // Create the shape ps
                var realKernelPart = kernelFactory.CreateKernelPart(kernel, new KernelId(any));
                // Create the shape
                var cadPart = GetProduct().CreateCadPart();

                // One bad part does not stop the import. It is logged, the session is tidied, and
                // the part may be quarantined.
                try
                {
                    PsUtility.TransferPartGeometry(realKernelPart, cadPart, inImportOptions);
                }
                catch (Exception e)
                {
                    // The part is still mapped below even after a failure, so instances that
                    // reference it keep resolving.
                    PsUtility.TidySessionAndQuarantinePart(cadPart, e, kernel);
                }

                // enter values into mapping function (for linking/reference mapping)
                MapPk2AgAdd(realKernelPart.BrepId, cadPart, realKernelPart);

                // Wire bodies stay alive in the kernel, because
                // PromoteWireCurvePartsToSupplementalGeometry later transforms them and reads them
                // back.
                if (!realKernelPart.IsWire())
                    kernel.DeleteEntity(any);
            }

            // Rebuild the graph of the entity model
            var reAssemblies = (List<IKernelInstance>)htemp[inRootPkAssembly.AssemblyId];

            // Fresh product: the file root's instances go onto the newly created root assembly
            // through the mapping.
            if (inoutCadDocRootAssembly == null)
            {
                if (reAssemblies != null)
                {
                    WireUpAssembly(inRootPkAssembly.AssemblyId, reAssemblies);
                }
            }
            else
            {
                // Attach the instances to root.
                if (reAssemblies != null)
                {
                    // Merge case: the file's top-level instances are added straight to the
                    // existing root, so the file's root assembly does not appear as a level.
                    foreach (var inst in reAssemblies)
                    {
                        inoutCadDocRootAssembly.AddInstance(MapAgLookup(inst.InstanceId) as ICadInstance);
                    }
                }
            }

            // The loop variable holds assembly ids, not instance ids, despite its name.
            foreach (int instancedItemIdAnyInstance in allRpaIds)
            {
                var innerAssemblies = (List<IKernelInstance>)htemp[instancedItemIdAnyInstance];

                if (innerAssemblies != null)
                {
                    // Assemblies are wired after all instances and parts exist. Each instance
                    // still needs its ReferencedEntity, which is set in the loop below.
                    WireUpAssembly(instancedItemIdAnyInstance, innerAssemblies);
                }
            }

            foreach (int instancedItemIdAny in allRptiIds)
            {
                // Every id in allRptiIds was added to htessentity above, so this unboxing cannot
                // find a missing key.
                var instancedEntityId = (int)htessentity[instancedItemIdAny];
                WireUpInstance(instancedItemIdAny, instancedEntityId);
            }

            // clean up
            htessentity.Clear();
            htemp.Clear();

            // Always null; the callers rely on the root being set through GetProduct inside this
            // method instead.
            return null;
        }

        /// <summary>
        /// Appends to the three parallel lists. Duplicate ids are not rejected, and lookups return
        /// the first match.
        /// </summary>
        void MapPk2AgAdd(int inPkId, ICadDagBase inAgObject, object inKernelObject)
        {
            mapPkId.Add(inPkId);
            mapAgObj.Add(inAgObject);
            mapPkObj.Add(inKernelObject);
        }

        ICadDagBase MapAgLookup(int inPkId)
        {
            // Linear search, so mapping a whole import is quadratic in the entity count.
            var indx = mapPkId.IndexOf(inPkId);

            // A missing id means the DAG cannot be wired, so it throws instead of returning null.
            if (indx == -1)
                throw new Exception("MapPk2Ag lookup failure");

            // The cast yields null when the stored object is not an ICadDagBase.
            return mapAgObj[indx] as ICadDagBase;
        }

        IKernelPart MapLookupKernelPart(ICadPart cadPart)
        {
            // Searches by DAG reference, so it finds only parts created by this import.
            var indx = mapAgObj.IndexOf(cadPart);

            if (indx == -1)
                throw new Exception("MapLookupKernelPart lookup failure");

            // Returns null when the mapped kernel object is not an IKernelPart; the caller calls
            // IsWire on it without a check.
            return mapPkObj[indx] as IKernelPart;
        }

        void MapPk2AgClear()
        {
            // All three lists are cleared together to keep their indexes aligned.
            mapAgObj.Clear();
            mapPkId.Clear();
            mapPkObj.Clear();
        }

        void WireUpAssembly(int inAssemblyId, IEnumerable<IKernelInstance> inComponents)
        {
            // Throws if the assembly id was never mapped.
            var cadAssembly = MapAgLookup(inAssemblyId) as ICadAssembly;

            foreach (var curInstance in inComponents)
            {
                cadAssembly.AddInstance(MapAgLookup(curInstance.InstanceId) as ICadInstance);
            }

            // Snapshot taken after all instances are attached, so the saved set matches the
            // imported structure.
            cadAssembly.SaveOriginalInstances();
        }

        /// <summary>
        /// Links an instance to its target. Both ids must be mapped, otherwise MapAgLookup throws
        /// before the null check is reached.
        /// </summary>
        void WireUpInstance(int inInstanceId, int inInstancedEntityId)
        {
            var cadInstance = MapAgLookup(inInstanceId) as ICadInstance;

            // only set the referenced entity when the instanced entity maps to a DAG component
            var cadDag = MapAgLookup(inInstancedEntityId) as ICadDagComponent;
            // An entity that maps to something other than a DAG component leaves ReferencedEntity
            // untouched.
            if (cadDag != null)
            {
                cadInstance.ReferencedEntity = cadDag;
            }
        }
    }
}
