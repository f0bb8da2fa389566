using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TechSoft3D.Core.Util;
using Selmevex.Core.Framework.Documents;
using Selmevex.Core.Framework.PMI;
using Selmevex.Core.Framework.Utility;
using Selmevex.Core.Framework.Utility.Logging;
using Selmevex.Core.Framework.Utility.Math;

namespace Selmevex.Core.Component.Cad.Prc
{
    /// <summary>
    /// This class handles the parsing of Catia models as opposed -- PRCModel works specifically with NX models.
    /// </summary>
    public partial class CatiaPrcModel : CPrcModel
    {
        /// <summary>
        /// At most one of these flags should be set. They choose how GetBrepItemsFromPart selects
        /// bodies, and when both are false it selects by currentBodyId.
        /// </summary>
        protected bool importingModelFile = false;
        protected bool importingCgrFile = false;

        // Both of the map dictionaries were extracted out because they are created before the occurrence hierarchy is traversed.  
        protected Dictionary<string, IntPtr> riSetForBodyID;            // Mapping a string BodyId to the pointer of the corresponding RepetitionItem
        /// <summary>
        /// The two dictionaries map in opposite directions between a body id and a rep item
        /// pointer. They are filled before the occurrence hierarchy is traversed.
        /// </summary>
        protected Dictionary<IntPtr, string> repItemToBodyIDMap;        // Mapping a RepItem pointer to its corresponding string BodyId
        /// <summary>
        /// Holds whether each rep item's body is visible by default, keyed by the same pointer as
        /// the map above.
        /// </summary>
        protected Dictionary<IntPtr, bool> repItemToDefaultVisibleMap;  // Mapping a RepItem pointer to its default body visibility state
        /// <summary>
        /// This is the body id used to look up brep items when neither a CGR file nor a Model file
        /// is being imported.
        /// </summary>
        protected string currentBodyId;

        /// <summary>
        /// Constructor
        /// <para/>
        /// Note that set up must be called before reading the file.
        /// </summary>
        public CatiaPrcModel() : base()
        {
            // Set up all the class attributes. 
            importingModelFile = false;
            importingCgrFile = false;
            riSetForBodyID = new Dictionary<string, IntPtr>();
            repItemToBodyIDMap = new Dictionary<IntPtr, string>();
            repItemToDefaultVisibleMap = new Dictionary<IntPtr, bool>();
        }

        #region Post-Parsing Methods

        /// <summary>
        /// Each import kind applies at every depth for Entire scope, and only at structure depth 1
        /// for TopLevelOnly scope.
        /// </summary>
        protected override unsafe void PostVisitAssemblyOccurrence(void* pOccurrence, ref ICadAssembly parentCadAssembly, int structureDepth, bool isDuplicateAssembly, int index, uint? pid, string name, void* occurrenceProtoType, ICadAssembly* cadAssembly, Matrix4x4 transform, ICadDagComponent* builtCadComponent, bool wasExistingAssembly, ushort inheritedBehaviour)
        {
            // Create the attributes and supplemental geometry.
            if (*cadAssembly != null)
            {
                // If we are currently working with a product that was already created, we just need to add supplemental geometry and move on.
                if (wasExistingAssembly)
                {
                    // Check if geometry import was enabled
                    if (this.importSettings.ImportSupplementalGeometryScope == EScope.Entire ||
                        (this.importSettings.ImportSupplementalGeometryScope == EScope.TopLevelOnly && structureDepth == 1))
                    {
                        // Create all supplemental geometry, if there are instanced geometry and their children, they will be added to the instance. Otherwise, they are added to the component itself.
                        this.AddSupplementalGeometryWithHierarchy(*cadAssembly, occurrenceProtoType, inheritedBehaviour, true);
                    }
                }
                else
                {
                    // Check if attribute import was enabled
                    if (this.importSettings.ImportAttributesScope == EScope.Entire ||
                        (this.importSettings.ImportAttributesScope == EScope.TopLevelOnly && structureDepth == 1))
                    {
                        // Attributes are read only the first time an assembly is built. A reused
                        // assembly only gets supplemental geometry, so attributes are not added
                        // twice.
                        this.GetAttributeData(pOccurrence, occurrenceProtoType, *cadAssembly);
                    }

                    // Check if geometry import was enabled
                    if (this.importSettings.ImportSupplementalGeometryScope == EScope.Entire ||
                        (this.importSettings.ImportSupplementalGeometryScope == EScope.TopLevelOnly && structureDepth == 1))
                    {
                        // Create all supplemental geometry, if there are instanced geometry and their children, they will be added to the instance. Otherwise, they are added to the component itself.
                        this.AddSupplementalGeometryWithHierarchy(*cadAssembly, occurrenceProtoType, inheritedBehaviour, false);
                    }

                    // Check if PMI import was enabled
                    if (this.importSettings.ImportPmiScope == EScope.Entire ||
                        (this.importSettings.ImportPmiScope == EScope.TopLevelOnly && structureDepth == 1))
                    {
                        // AddPmiAndViews reads currentComponent, so it must point at this assembly
                        // before the call.
                        this.currentComponent = *cadAssembly;
                        this.AddPmiAndViews(pOccurrence, occurrenceProtoType, structureDepth);
                    }
                }
            }
        }

        /// <summary>
        /// Only the base view processing runs. The Field view data is skipped on purpose, and the
        /// method always reports success.
        /// </summary>
        protected override A3DStatus PostProcessViews()
        {
            // First call base to process views for annotations to not double process here
            base.PostProcessViews();

            // NOTE That the way A3D stores field view information conflicts with how we store information. 
            // We could reconfigure it, but the implementation is messy and not very representative of how NX works, so we just skip Field. 

            return A3DStatus.A3DStatusSuccess;
        }

        protected unsafe override CadDocBreadCrumbPath GetRepItemBreadCrumb(void* pOccurrence, void* repItem)
        {
            // Get the breadcrumb path from the structure ids
            ChildEntityKey childEntityKey = new ChildEntityKey(pOccurrence, repItem);
            // An occurrence and rep item pair with no recorded instance path gets no breadcrumb,
            // and callers receive null.
            if (!this.repItemToInstanceIdsMap.ContainsKey(childEntityKey))
            {
                // The KeepAlive calls hold this model alive until the unsafe pointer work in the
                // method has finished.
                GC.KeepAlive(this);
                return null;
            }

            // Create the bread crumb for the child within the root structure
            CadDocBreadCrumbPath breadCrumb = new CadDocBreadCrumbPath();
            // Every path starts at the root assembly id, then alternates instance id and entity id
            // for each level, for example root, 12, 40, 15, 41.
            breadCrumb.AddId(this.currentDocument.GetProduct().RootAssembly.Id);

            // Go through the path of structure ids up the hierarchy until we get the current occurrence
            //   breadcrumb path for an occurrence being < assembly.Id, > assembly.PointerToUniqueComponentForInstanceIndex[index of component in parent], other assemblies', etc.
            //   So its the pattern of Entity Id, Instance Id, Entity Id, Instance Id, etc...
            //   Entities that don't have an id remain the instance id
            //   Entity ids must always be the assembly ids so that they can be replaced when the Component is actually made
            foreach (int instanceId in this.repItemToInstanceIdsMap[childEntityKey])
            {
                breadCrumb.AddId(instanceId);
                int entityId;
                ICadInstance instance = this.currentDocument.GetProduct().InstanceById(instanceId);
                // An instance id that the product cannot resolve is written twice, standing in for
                // its own entity id, so the pairs stay aligned.
                if (instance == null)
                {
                    entityId = instanceId;
                }
                else
                {
                    // The entity id is the assembly id, so it can be replaced once the component
                    // is actually built.
                    entityId = instance.ReferencedEntity.Id;
                }

                breadCrumb.AddId(entityId);
            }

            GC.KeepAlive(this);
            return breadCrumb;
        }
        #endregion

        #region Occurrence Hierarchy

        /// <summary>
        /// The name and part name both come from the rep item, and this returns only the assembly,
        /// not its instance. isExistingAssembly reports whether an already built assembly was
        /// reused.
        /// </summary>
        public unsafe ICadAssembly CreateRiSetAssemblyAndInstance(ICadAssembly parentCadAssembly, Matrix4x4 transform, ref bool isExistingAssembly, void* repItem, uint? pid, int index)
        {
            // Get the RiSet's name and part name. This is typically the same thing.
            IntPtr repRef = new IntPtr(repItem);
            string partName = CPrcUtil.CorrectDefaultCatiaName(CPrcUtil.GetName(repItem));
            string name = CPrcUtil.CorrectDefaultCatiaName(CPrcUtil.GetName(repItem));

            // Create a new assembly instance and an instance for this assembly.
            Tuple<ICadAssembly, ICadInstance> assemblyInstance = this.CreateNewCadAssemblyAndInstance(repRef, ref isExistingAssembly, name, partName, pid, transform, parentCadAssembly, index);

            GC.KeepAlive(this);
            return assemblyInstance.Item1;
        }

        /// <summary>
        /// For Catia only.
        /// This method is called after the occurrence structure has been parsed and built into a <see cref="PRCDocument"/>. 
        /// <para/>
        /// It goes through all the assembly nodes in the product and checks to see if they are valid. 
        /// </summary>
        /// <param name="root"></param>
        protected override void ValidateAssembliesInCadDocument(ICadAssembly root)
        {
            // This only applies once we have an actually existing root assembly.
            if (root != null)
            {
                // Remove all instances with an empty referencedEntity field
                // Repetitions that aren't instanced for some reason (referencing a child that no longer exists)
                ICadProduct product = root.OwnerCadDoc.GetProduct();
                // The lists are copied before removal, so the loops never iterate a product
                // collection that is being changed under them.
                List<ICadInstance> instances = new List<ICadInstance>(product.Instances);
                // Instances are visited in reverse order of the product list, so later-added
                // instances are removed before earlier ones.
                instances.Reverse();
                foreach (ICadInstance instance in instances)
                {
                    if (instance.ReferencedEntity == null)
                    {
                        EradicateInstance(instance, product);
                    }
                }
                
                // Go down every structural chain in the product
                //   All assemblies that do not possess any instances should be removed -- these are cases we were unable to catch elsewhere
                //   All assemblies that do not reference any other parts or children via instances should be removed.
                HashSet<int> removeAssemblyIds = new HashSet<int>();
                List<ICadAssembly> assemblies = new List<ICadAssembly>(product.Assemblies);
                // Assemblies are also walked in reverse, so children added after their parents are
                // checked first.
                assemblies.Reverse();
                foreach(ICadAssembly assembly in assemblies)
                {
                    // An assembly is kept if it has any instance, imported attribute or
                    // supplemental geometry. Only one with all three counts at zero is queued for
                    // removal.
                    if (assembly.InstanceCount == 0 &&
                        assembly.ImportedAttributeCount == 0 &&
                        assembly.SupplementalGeometryCount == 0)
                    {
                        removeAssemblyIds.Add(assembly.Id);
                    }
                    else
                    {
                        // Surviving assemblies record their instance set here, before the dangling
                        // instances of removed assemblies are dropped.
                        assembly.SaveOriginalInstances();
                    }
                }

                // Now remove any assembly with no references
                product.RemoveComponentsAndDanglingInstances(removeAssemblyIds);
            }

            GC.KeepAlive(this);
        }
        #endregion

        /// <summary>
        /// Get a list of Brep Items to visit given the part definition's data
        /// </summary>
        /// <param name="partData"></param>
        /// <param name="inheritedBehaviour"></param>
        /// <param name="visibleByDefault"></param>
        /// <returns></returns>
        protected unsafe override List<IntPtr> GetBrepItemsFromPart(A3DAsmPartDefinitionData* partData, uint inheritedBehaviour, bool* visibleByDefault)
        {
            // Cgr files are brought in a single assembly structure, so we just need everything that is in the file. We can't split into regions either. 
            if (this.importingCgrFile)
            {
                // For CGR files every brep item in the part is returned unsplit, since the file
                // comes in as a single assembly structure.
                List<IntPtr> brepItems = CPrcUtil.GetBrepItemsFromPart(partData, inheritedBehaviour, visibleByDefault);
                GC.KeepAlive(this);
                return brepItems;
            }
            else if (this.importingModelFile)
            {
                // In the case that we are importing a Model file issued by Catia, separating out the colors won't work since face colors are tessellated.
                //   So we just break one visited part into multiple visited parts.
                List<IntPtr> brepItems = SplitBrepItems(CPrcUtil.GetBrepItemsFromPart(partData, inheritedBehaviour, visibleByDefault), 1);

                GC.KeepAlive(this);
                return brepItems;
            }
            else
            {
                // Get the items to visit given the path string. 
                // This should also only be one BREP.
                List<IntPtr> brepItems = this.GetBrepItemsForBodyId(this.currentBodyId, inheritedBehaviour, visibleByDefault);

                GC.KeepAlive(this);
                return brepItems;
            }
        }

    }
}
