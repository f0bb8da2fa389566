/*
 * Copies category trees from the source libraries into a destination library through the server
 * proxies. CopyCategories is the entry point: on its first call it runs Initialize with the
 * requested ids. It then copies every merged tree whose domain is marked not visible, once per
 * instance. Next, for each requested category, it copies the path from its tree's root down to it,
 * and optionally the category's whole subtree. The merged trees in m_mergedCategories and the
 * domains in m_allDomains are the shared state these steps read; GetAllDomains fills the domain
 * maps from each source library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CCServerProxies.Content;
using System.Windows.Forms;
using CCServerProxies.LegacyExecutable;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Xml;
using CCServerProxies.Security;
using System.Xml.XPath;
using Connectivity.Library.Common.Resources;

namespace C4
{
    /// <summary>
    /// Copies categories from inventor to library.
    /// It is known that two libraries could have the same category tree. In order to
    /// avoid copying the same category tree, that has been copied already), we still 
    /// traverse all the source libraries, though we look up the category
    /// in question only in the first one. This applies also for simple selects.
    /// </summary>
    partial class CopyCatToLibProc : IDisposable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public unsafe CopyCatToLibProc(SecurityContext cntxt, bool bProgBar, HWND__* handle)
        {
            // Only stores the arguments and resets state; no server call is made and the native
            // context pointers stay null. The ManagedCentrum created here gets its native pointer
            // at once.
            m_sc = cntxt;
            m_cntr = new ManagedCentrum();
            m_resMU = new ResourceManagerUtil();

            m_bCopySubcategories = false;
            m_bProgBar = bProgBar;
            m_pSrcCtx = null;
            m_pDestCtx = null;

            m_handle = handle;

            m_progressCounter = 0;
            m_selectcatNumber = 0;

            m_bInitialized = false;
            m_bHiddenCopied = false;
        }

        public void CopyCategories(string[] catIds, string[]sourceLibIds, string destLibId, bool copySubCategories)
        {
             // Initialize runs only while m_bInitialized is false, so only that call's arguments
             // are used; later calls reuse the state it built.
             if (!m_bInitialized)
            {
                Initialize(catIds, sourceLibIds, destLibId, copySubCategories);
            }
            
            try
            {
                //copy domains and categories hidden in domains in order to preserve
                //the tree structure

                if (m_bHiddenCopied == false)
                {
                    CopyHiddenDomainsAndCategories();
                    m_bHiddenCopied = true;
                }

                CopyVisibleDomainsAndCategories(catIds);   
            }
            catch(Exception e)
            {
                // The message goes to the debug output before the exception is passed on to the
                // caller.
                System.Diagnostics.Debug.WriteLine(e.Message);
                throw e;
            }

        }

        /// <summary>
        /// Returns the instance's own dictionary, not a copy, so callers see later changes and can
        /// alter it.
        /// </summary>
        public Dictionary<string, string> GetCatsToBeCopied() 
        {
            return m_catsToBeCopied;
        }

        /// <summary>
        /// Picks merged trees by their root category's DomainName; a name missing from m_allDomains
        /// makes the indexer throw KeyNotFoundException.
        /// </summary>
        private void CopyHiddenDomainsAndCategories()
        {
            foreach (CatStack mergedCatTree in m_mergedCategories.Values)
            {
                string eName = mergedCatTree.m_cat.DomainName;

                if (m_allDomains[eName].IsVisible == false)
                {
                    AddCategoryTree(mergedCatTree);
                }
            }
        }

        /// <summary>
        /// Example: a requested B under R &gt; A &gt; B gives the root path [R, A, B], so R, A and
        /// B are copied in that order, parents first. With m_bCopySubcategories set, B's full
        /// subtree is then copied too, B included again. An id found in no merged tree leaves
        /// catHolderRoot null, and FindSubCat then throws.
        /// </summary>
        private void CopyVisibleDomainsAndCategories(string[] catIds)
        {
            foreach (string catId in catIds)
            {
                CatStack catHolderRoot = GetCatTreeContaining(catId);

                CatStack catHolder = catHolderRoot.FindSubCat(catId);

                List<Guid> pathToRoot = new List<Guid>();

                catHolder.GetPathToRoot(pathToRoot);

                List<CatStack> toCopy = new List<CatStack>();

                catHolderRoot.GetLinearizedSubtree(pathToRoot, toCopy);

                AddCategoryTree(toCopy);

                if (m_bCopySubcategories)
                {
                    AddCategoryTree(catHolder);
                }
            }
        }

        /// <summary>
        /// Rebuilds both maps on each call. When several source libraries share a domain name,
        /// m_allDomains keeps the first library's Domain, while each library's own map keeps its
        /// own, the last one listed if a name repeats there.
        /// </summary>
        private void GetAllDomains()
        {
            m_mapLibToDomains = new Dictionary<string, Dictionary<string, Domain>>();
            m_allDomains = new Dictionary<string, Domain>();

            foreach (string sourceLib in m_srcLibs)
            {
                Domain[] domains;

              
                domains = CCServerProxies.Content.ContentServiceMethods.GetCategoryDomains(m_sc, sourceLib);
               
                foreach (Domain domain in domains)
                {
                    if (!m_allDomains.ContainsKey(domain.Name))
                    {
                        m_allDomains.Add(domain.Name, domain);
                    }

                    if (!m_mapLibToDomains.ContainsKey(sourceLib))
                    {
                        Dictionary<string, Domain> indom = new Dictionary<string, Domain>();
                        indom.Add(domain.Name, domain);
                        m_mapLibToDomains.Add(sourceLib, indom);   

                    }
                    else
                    {
                        m_mapLibToDomains[sourceLib][domain.Name] = domain;
                    }

                }
            }
        }

        /// <summary>
        /// Returns the first merged tree, in the dictionary's enumeration order, that holds the id
        /// anywhere, or null if none does; Contains parses the id as a Guid.
        /// </summary>
        private CatStack GetCatTreeContaining(string catId)
        {
            foreach (CatStack catTree in m_mergedCategories.Values)
            {
                if (catTree.Contains(catId) == true)
                {
                    return catTree;
                }
            }

            return null;
        }

        /// <summary>
        /// Flattens in preorder so each parent reaches the list overload before its children.
        /// </summary>
        private void AddCategoryTree(CatStack catTree)
        {
            List<CatStack> linearizedTree = new List<CatStack>();

            catTree.LinearizeTree(linearizedTree);

            AddCategoryTree(linearizedTree);
        }

        /// <summary>
        /// The CatStack constructor clears the passed Category's Subcategories while wrapping it as
        /// a new root.
        /// </summary>
        private void AddCategoryTree(Category catTree)
        {
            CatStack newCatTree = new CatStack(catTree, null);

            AddCategoryTree(newCatTree);
        }


        /// <summary>
        /// Only the disposing path releases resources; Dispose(false) does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if(disposing)
            {
                ReleaseResources();
            }
        }

        /// <summary>
        /// KeepAlive keeps this object reachable until disposal and SuppressFinalize have finished.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }


        CCServerProxies.Security.SecurityContext m_sc;
        private bool m_bCopySubcategories;
        ManagedCentrum m_cntr;

        unsafe CInventorContext* m_pSrcCtx;
        unsafe CInventorContext* m_pDestCtx;

        List<string> m_srcLibs;
        ValueType m_destLib;


        Dictionary<string, List<CatStack>> m_mapDomToCatTrees;

        Dictionary<string, Dictionary<string, Domain>> m_mapLibToDomains;
        Dictionary<string, Dictionary<string, CatStack>> m_mapLibToCatTrees;
        Dictionary<string, Domain> m_allDomains;

        XmlNode m_catsFromTOC;

        Dictionary<string, string> m_destLibCats;
        /// <summary>
        /// Merged trees scanned by both copy steps: the hidden step takes every tree of a
        /// non-visible domain, the visible step only trees holding a requested id.
        /// </summary>
        Dictionary<string, CatStack> m_mergedCategories;

        Dictionary<string, string> m_catsToBeCopied;
        Dictionary<string, List<string>> m_libDomainHasSelectCats;


        // progress bar handling
        unsafe HWND__* m_handle;
        bool m_bProgBar;
        string m_strProgress;
        int m_progressCounter;
        int m_selectcatNumber;
       
        bool m_bInitialized;
        bool m_bHiddenCopied;

        ResourceManagerUtil m_resMU;
    };
}
