/*
 * Copies or moves content-center families, and the categories that hold them, into a destination
 * library, working from two XML tables of contents: m_toc for the source side and m_TargetLibToc
 * for the target library. CopyFamilies and ManageFamilies each run a setup step first (Initialize
 * or AnalyseInput) and call ProcessCopyOrMove only when that step returns true. The private
 * helpers look up elements in these two documents by InternalName. They gather selected families
 * and their parent categories into the ordered m_AllSelItems list, with m_SelItemIsFam marking
 * each entry as family or category. They also delete emptied categories and families on the server
 * through ContentServiceMethods, and read or rewrite the ClientRevision packet of a family package
 * fetched from the server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Xml;
using CCServerProxies.Content;
using CCServerProxies.Security;
using Connectivity.Library.Common.ContentCenter.Objects.ContentPackage;

namespace C4
{
    /// <summary>
    /// This class to handle the situation that trying to copy/save as family to destination library across multiple source libraries
    /// In such case need this class to do the copy operations.
    /// </summary>
    partial class CopyFamToLibProc
    {
        private const string LIBRARY_NAMESPACE = "http://www.autodesk.com/msd/plm/schema/library";

        /// <summary>
        /// Passed to every ContentServiceMethods call here and to the nested CopyCatToLibProc.
        /// </summary>
        private SecurityContext m_sc;
        private ValueType[] m_srcItemsToLib;
        private Dictionary<string, string> m_srcLibs;
        private ValueType m_destLib;
        private bool m_bMergeAllAvailableSrcLibs = false;
        /// <summary>
        /// Used with m_srcLib in DeleteCategories to get the library name that the server calls
        /// need.
        /// </summary>
        private ManagedCentrum m_cntr;
        /// <summary>
        /// Source table of contents, in which Family elements sit under Families and
        /// FamilyReference elements sit under (possibly nested) Category elements.
        /// </summary>
        private XmlDocument m_toc;
        /// <summary>
        /// Read by LibraryHasFamily, and by GetItemDisplayName and GetFamLastModified when
        /// isInSrcLib is false.
        /// </summary>
        private XmlDocument m_TargetLibToc; //to store the published libary toc
        private string m_srcLib;
        private bool m_bProgBar = false;
        /// <summary>
        /// Set to false by both constructors. While it is false, PrepareCatsAndFamsForCopy leaves
        /// out save-as-link families and families that IsSameFamForCopyTo reports.
        /// </summary>
        private bool m_bPerformDelete = false;
        private bool m_bSingleFamilySelect = false;
        private unsafe HWND__* m_handle;
        private CopyCatToLibProc m_copyCatToLibProc;
        /// <summary>
        /// Set to true by PrepareCatsAndFamsForCopy each time it leaves a family out; no helper
        /// here resets it.
        /// </summary>
        private bool m_hasSkippedFams = false; //latest change for COE-747: Skip the one that "New from Existing fam + ( Save As existing fam or more than one fam with the identical GUID are selected into viewFav folder)"
        /// <summary>
        /// Maps each id in m_AllSelItems to true for a family and false for a category. GetLibId
        /// and GetItemDisplayName index it directly, so an id must be added here before those calls
        /// or a KeyNotFoundException is thrown.
        /// </summary>
        private Dictionary<string, bool> m_SelItemIsFam;
        /// <summary>
        /// Ordered list of selected ids in which each category's ancestors come before it and
        /// before the families under it.
        /// </summary>
        private List<string> m_AllSelItems;
        private List<string> m_SelTopCats;
        /// <summary>
        /// Upper bound for DeleteCategories, which stops climbing once it reaches this category id.
        /// </summary>
        private string m_containingCatId;

        /// <summary>
        /// Both context pointers stay null when the three-argument constructor is used.
        /// </summary>
        private unsafe CInventorContext* m_pSrcCtx = null;
        private unsafe CInventorContext* m_pDestCtx = null;


        public unsafe CopyFamToLibProc(SecurityContext sc, bool bProgBar, HWND__* handle, CInventorContext* pSrcCtx, CInventorContext* pDestCtx)
        {
            m_sc = sc;
            m_cntr = new ManagedCentrum();
            m_bProgBar = bProgBar;
            m_handle = handle;
            m_hasSkippedFams = false;
            m_bPerformDelete = false;
            m_srcLibs = new Dictionary<string, string>();
            // The nested category processor always gets false for its progress-bar flag, whatever
            // bProgBar says.
            m_copyCatToLibProc = new CopyCatToLibProc(m_sc, false, m_handle);
            m_SelItemIsFam = new Dictionary<string, bool>();
            m_AllSelItems = new List<string>();
            m_SelTopCats = new List<string>();

            m_pSrcCtx = pSrcCtx;
            m_pDestCtx = pDestCtx;
        }

        /// <summary>
        /// Same setup as the five-argument constructor, but m_pSrcCtx and m_pDestCtx keep their
        /// null initial values.
        /// </summary>
        public unsafe CopyFamToLibProc(SecurityContext sc, bool bProgBar, HWND__* handle)
        {
            m_sc = sc;
            m_cntr = new ManagedCentrum();
            m_bProgBar = bProgBar;
            m_handle = handle;
            m_hasSkippedFams = false;
            m_bPerformDelete = false;
            m_srcLibs = new Dictionary<string, string>();
            m_copyCatToLibProc = new CopyCatToLibProc(m_sc, false, m_handle);
            m_SelItemIsFam = new Dictionary<string, bool>();
            m_AllSelItems = new List<string>();
            m_SelTopCats = new List<string>();
        }


        /// <summary>
        /// bSelectCancel is not read or written in this body.
        /// </summary>
        public void CopyFamilies(string[] familyIds, string[] sourceLibsIds, string destLibId, bool bMergeAllAvailableSrcLibs,
            ref bool bSelectCancel, ref string[] retFams)
        {
            try
            {
                // If initialization fails, retFams becomes an empty array and nothing is copied;
                // otherwise ProcessCopyOrMove fills retFams.
                bool initFailed = !Initialize(familyIds, sourceLibsIds, destLibId, bMergeAllAvailableSrcLibs);
                if (initFailed)
                {
                    retFams = new string[0];
                    return;
                }
                ProcessCopyOrMove(ref retFams);
            }
            catch (Exception ex)
            {
                // The exception message goes to the debug output, and the exception is then
                // rethrown to the caller.
                Debug.WriteLine(ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Returns false without processing when AnalyseInput rejects the change description, and
        /// true after ProcessCopyOrMove completes; the family ids it produces are kept in a local
        /// and not returned.
        /// </summary>
        public bool ManageFamilies(string changeDescXML)
        {
            string[] retFams = null;
            try
            {
                bool analyseFailed = !AnalyseInput(changeDescXML);
                if (analyseFailed)
                {
                    return false;
                }

                retFams = new string[0];                
                ProcessCopyOrMove(ref retFams);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        #region Private helper methods

        /// <summary>
        /// Delete the categories which do not relative to the selected families.
        /// </summary>
        /// <param name="itemId">parent of the selected item</param>
        private void DeleteCategories(string itemId)
        {
            // An id that matches no Category anywhere in the source table of contents leaves
            // nothing to delete.
            var itemNode = m_toc.SelectSingleNode("//Category[@InternalName='" + itemId + "']");
            if (itemNode == null)
            {                
                return;
            }

            var node = (XmlElement)itemNode;
            string catId = itemId;
            // Climbs from the given category and deletes each one left with no child Category or
            // FamilyReference. Example: in the chain A then B, if B has just lost its only family,
            // B is deleted; then A is checked, and the loop stops if A still holds another
            // category.
            while (node.Name == "Category" && catId != m_containingCatId)
            {
                string domain = node.GetAttribute("Domain");
                bool bHasCatorFam = IsCatHasCatorFam(node);
                if (!bHasCatorFam)
                {
                    try
                    {
                        // The server delete runs first; if it throws, the loop breaks before the
                        // local node is removed, so m_toc still lists the category.
                        string libAttributeString = m_cntr.GetLibrary(m_srcLib).GetLibraryName();
                        ContentServiceMethods.DeleteCategory(m_sc, libAttributeString, domain, catId);
                    }
                    catch (System.Exception e)
                    {
                        Debug.WriteLine(e.ToString());
                        break;
                    }

                    // Removing the node from its parent lets IsCatHasCatorFam see the parent as
                    // empty on the next pass if this was its last child.
                    XmlElement parent = (XmlElement)node.ParentNode;
                    parent.RemoveChild(node);
                    node = parent;

                    // A parent without InternalName yields an empty string, and a parent that is
                    // not a Category ends the loop at the Name test.
                    var tmp = node.GetAttribute("InternalName");
                    catId = tmp.ToString();
                }
                else
                    break;
            }
        }

        /// <summary>
        /// familyId must parse as a Guid; otherwise the Guid constructor throws FormatException
        /// before any server call.
        /// </summary>
        private void ServerDeleteFamily(string libAttName, string familyId)
        {
            var fId = new Guid(familyId);
            ContentServiceMethods.DeleteObject(m_sc, libAttName, fId);
        }

        /// <summary>
        /// Answers from the local snapshot in m_TargetLibToc without a server call, so the result
        /// reflects that document as last loaded.
        /// </summary>
        private bool LibraryHasFamily(string libAttName, string familyId)
        {
            var query = "//Families/Family[@InternalName='" + familyId + "']";

            var node = m_TargetLibToc.SelectSingleNode(query);
            return (node != null);
        }

        /// <summary>
        /// Returns the Library attribute of the family or category element in the source table of
        /// contents, or an empty string when no such element exists.
        /// </summary>
        private string GetLibId(string intName)
        {
            string query;
            if (m_SelItemIsFam[intName])
                query = "//Families/Family[@InternalName='" + intName + "']";
            else
                query = "//Category[@InternalName='" + intName + "']";

            var node = m_toc.SelectSingleNode(query);
            if (node == null)
                return string.Empty;

            var elem = (XmlElement)node;
            return elem.GetAttribute("Library");
        }

        /// <summary>
        /// Collect the relative cats/fams when copying.
        /// </summary>
        /// <param name="cateName">the internal name of the selected cat.</param>
        private void PrepareCatsAndFamsForCopy(string cateName)
        {
            // The selected category is searched for at any depth below a Categories element.
            var query = "//Categories//Category[@InternalName='" + cateName + "']";
            var categoryNode = m_toc.SelectSingleNode(query);
            if (categoryNode == null)
                return;

            // insertPos is where the ancestors of the next family are inserted. Example: on an
            // empty list, family F in category B inside A is added at 0, then B and A are each
            // inserted at 0, giving A, B, F.
            int insertPos = m_AllSelItems.Count;
            foreach (XmlElement fr in categoryNode.SelectNodes(".//FamilyReference"))
            {
                string famId = fr.GetAttribute("InternalName");
                // A11198 Fix for Inventor to prevent Publish to Self from DEFECT000715822
                if (IsPublishToSelf(famId))
                {
                    // A skipped family adds neither itself nor any of its parent categories.
                    m_hasSkippedFams = true;
                    continue;
                }

                // A11710, for save as family, need skip such family, if there is the same GUID family exist in the destination
                // Only skip below family when Copy/Saveas existing fam
                if ( !m_bPerformDelete && ( IsSaveAsLinkFamily(famId) || IsSameFamForCopyTo(famId)) )
                {
                    m_hasSkippedFams = true;
                    continue;
                }

                // Each family is added once, even when several FamilyReference elements in the
                // subtree refer to it.
                if (!m_AllSelItems.Contains(famId))
                {
                    m_AllSelItems.Add(famId);
                    m_SelItemIsFam.Add(famId, true);
                }

                //need to check if there any family in the targeted library, if yes, do not check its parent
                XmlElement parent = fr.ParentNode as XmlElement;
                // Climbs through every Category ancestor of the reference, including those above
                // the selected category, up to the first element that is not a Category.
                while (parent.Name == "Category")
                {
                    var parentId = parent.GetAttribute("InternalName");
                    if (!m_AllSelItems.Contains(parentId))
                    {
                        m_AllSelItems.Insert(insertPos, parentId);
                        m_SelItemIsFam.Add(parentId, false);
                    }

                    parent = parent.ParentNode as XmlElement;
                }

                //As parent cates are inserted into the list, so the insert position will be changed.
                insertPos = m_AllSelItems.Count;
            }
        }

        /// <summary>
        /// Collect the releative cats/fams for moving.
        /// </summary>
        /// <param name="cateName">the internal name of the selected cat.</param>
        private void PrepareCatsAndFamsForMove(string cateName)
        {
            var query = "//Categories//Category[@InternalName='" + cateName + "']";
            var categoryNode = m_toc.SelectSingleNode(query);
            if (categoryNode == null)
                return;
  
            // Inserting each ancestor at the same position puts the outermost one first. Example:
            // selecting C inside B inside A gives A, B, C.
            int insertPos = m_AllSelItems.Count;

            var parent = (XmlElement)categoryNode;
            while (parent.Name == "Category")
            {
                string pName = parent.GetAttribute("InternalName");
                if (!m_AllSelItems.Contains(pName))
                {
                    m_AllSelItems.Insert(insertPos, pName);
                    m_SelItemIsFam.Add(pName, false);
                }

                parent = (XmlElement)parent.ParentNode;
            }

            // Child categories and family references are appended and each child category is
            // recursed into, so the whole subtree is collected depth-first. Unlike the copy path,
            // nothing is skipped here.
            foreach (XmlElement element in categoryNode.ChildNodes)
            {
                if ((element.Name != "Category") && (element.Name != "FamilyReference"))
                    continue;

                var id = element.GetAttribute("InternalName");
                if (!m_AllSelItems.Contains(id))
                    m_AllSelItems.Add(id);
                // The indexer assignment, rather than Add, means an id that is already present
                // only has its flag overwritten.
                if (element.Name == "Category")
                    m_SelItemIsFam[id] = false;
                else if (element.Name == "FamilyReference")
                    m_SelItemIsFam[id] = true;

                // During recursion the ancestors are already in the list, so only the child's own
                // contents are appended.
                if (element.Name == "Category")
                    PrepareCatsAndFamsForMove(id);
            }
        }

        /// <summary>
        /// The id must already be in m_SelItemIsFam. A family is matched as a Family element at any
        /// depth, and isInSrcLib picks the source or target document; the result is an empty string
        /// when nothing matches.
        /// </summary>
        private string GetItemDisplayName(string itemId, bool isInSrcLib)
        {
            string query;
            if (m_SelItemIsFam[itemId])
                query = "//Family[@InternalName='" + itemId + "']";
            else
                query = "//Category[@InternalName='" + itemId + "']";
            XmlElement node;
            if (isInSrcLib)
                node = (XmlElement)m_toc.SelectSingleNode(query);
            else
                node = (XmlElement)m_TargetLibToc.SelectSingleNode(query);
            if (node == null)
                return string.Empty;

            return node.GetAttribute("DisplayName");
        }

        /// <summary>
        /// Get the category which the family belongs to
        /// </summary>
        /// <param name="famId">the family id</param>
        /// <returns>the cat's display name which the family belongs to</returns>
        private string GetCatNameFromFamily(string famId)
        {
            // Only references directly under a category whose Hidden attribute is exactly the text
            // false count. The first match in document order wins, so a family shown in several
            // visible categories yields the first category's name.
            var query = "//Category[@Hidden='" + "false" + "']/FamilyReference[@InternalName='" + famId + "']";
            var famNode = (XmlElement)m_toc.SelectSingleNode(query);
            if (famNode == null)
                return string.Empty;

            var cateNode = (XmlElement)famNode.ParentNode;
            if (cateNode == null)
                return string.Empty;

            return cateNode.GetAttribute("DisplayName");
        }

        /// <summary>
        /// Returns the LastModifiedTime attribute text unparsed, or an empty string when the family
        /// is not in the chosen document.
        /// </summary>
        private string GetFamLastModified(string familyGuid, bool isInSrcLib)
        {
            var query = "//Families/Family[@InternalName='" + familyGuid + "']";
            XmlElement node;
            if (isInSrcLib)
                node = (XmlElement)m_toc.SelectSingleNode(query);
            else
                node = (XmlElement)m_TargetLibToc.SelectSingleNode(query);
            if (node == null)
                return string.Empty;

            return node.GetAttribute("LastModifiedTime");
        }

        /// <summary>
        /// True only when the source Family element has a non-empty SourceMoniker that differs from
        /// its own InternalName, meaning it names another family id.
        /// </summary>
        private bool IsSaveAsLinkFamily(string famId)
        {
            var query = "//Family[@InternalName ='" + famId + "']";
            var famNode = (XmlElement)m_toc.SelectSingleNode(query);
            if (famNode == null)
                return false;

            string srcMoniker = famNode.GetAttribute("SourceMoniker");
            if (!string.IsNullOrEmpty(srcMoniker) && (famId != srcMoniker))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Only direct children are checked, which is enough because any deeper content would sit
        /// under a direct Category child.
        /// </summary>
        private bool IsCatHasCatorFam( XmlNode catNd )
        {
            bool bHasCatFam = ( catNd.SelectSingleNode( "FamilyReference" ) != null ) ? true: false;
            bool bHasCat = ( catNd.SelectSingleNode( "Category" ) != null ) ? true: false;
            return bHasCatFam || bHasCat;
        }

        /// <summary>
        /// Any exception from the server call or the conversion is swallowed and null is returned.
        /// Both revision helpers below treat a null package as nothing to do.
        /// </summary>
        private Package GetPackageFromServer(string libraryName, Guid familyGuid)
        {
            Package package = null;
            try
            {
                package = PackageMarshaler.FromProxyObject(ContentServiceMethods.GetAllObjectData(m_sc, libraryName, familyGuid, LIBRARY_NAMESPACE, "Family", null));
            }
            catch (Exception)
            {
            }

            return package;
        }

        /// <summary>
        /// Update the target package's Client Revision data.
        /// 
        /// The Client Revision data is for calculating whether the targeted family is up-to-date or controlled by given source family.
        ///  family_revision - Monotonically growing number used for the 'Up to date?' check
        ///  source_family_revision - derived from the 'family_revision' but it is the 'revision' from source family.   
        /// </summary>
        /// <param name="package">the GRD package object</param>
        /// <param name="familyRevision">'Up to date?' check purpose.</param>
        /// <param name="sourceFamilyRevision">the 'family_revision' value is derived from.</param>
        private bool UpdateClientRevisionAspect(Package package, String familyRevision, String sourceFamilyRevision)
        {
	        // Returns false and changes nothing when the package or either revision string is
	        // null.
	        if (package == null || familyRevision == null || sourceFamilyRevision == null)
		        return false;

            // Only the first object and its first object type are read or changed.
            var objectType = package.Objects[0].ObjectTypes[0];

            // Remove the pre-existing one
            if (objectType.GetPacket("ClientRevision", LIBRARY_NAMESPACE, null) != null)
            {
                // Removing the old aspect first leaves the packet added below as the only
                // ClientRevision on the type.
                objectType.RemoveAspect("ClientRevision", LIBRARY_NAMESPACE, null);
            }

            // Create the ClientRevision aspect
            var xmlDoc = new XmlDocument();
            // The packet XML is a single ClientRevision root element with both values as
            // attributes, for example ClientFamilyRevision 5 and SourceFamilyRevision 3.
            var mainElem = xmlDoc.CreateElement("ClientRevision");
	        xmlDoc.AppendChild(mainElem);
	        mainElem.SetAttribute("ClientFamilyRevision", familyRevision);
            mainElem.SetAttribute("SourceFamilyRevision", sourceFamilyRevision);

            // Save the ClientRevision data
            var packet = objectType.AddPacket("ClientRevision", LIBRARY_NAMESPACE);
            // If AddPacket yields null, the method returns false after the old aspect has already
            // been removed.
            if (packet != null)
            {
                packet.Data.SetDataXML(xmlDoc);
            }
            else
                return false;

            return true;
        }

        /// <summary>
        /// Returns null when the package, the ClientRevision packet, its XML or the root element is
        /// missing.
        /// </summary>
        private string GetSourceFamilyRevision(Package package)
        {
            if (package == null)
                return null;

            string res;
            var clientRevAspect = package.Objects[0].ObjectTypes[0].GetPacket("ClientRevision", LIBRARY_NAMESPACE, null);
            if (clientRevAspect == null)
                return null;

            var xmlDoc = clientRevAspect.Data.GetDataXML();
            if (xmlDoc != null)
            {
                res = null;
                var node = xmlDoc.DocumentElement;
                if (node != null)
                {
                    res = node.GetAttribute("SourceFamilyRevision");               
                    // Falls back to ClientFamilyRevision when SourceFamilyRevision is absent or
                    // empty. Example: SourceFamilyRevision empty and ClientFamilyRevision 7 gives
                    // 7; if both are empty, the result is an empty string.
                    if (string.IsNullOrEmpty(res))
                    {
                        res = node.GetAttribute("ClientFamilyRevision");                    
                    }
                }
            }
            else
            {
                res = null;
            }

            return res;
        }

        #endregion
    }
}
