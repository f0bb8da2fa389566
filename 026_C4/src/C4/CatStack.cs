/*
 * Builds a tree of nodes over server categories, one node per category, linked by parent
 * references and child lists created recursively from each category's Subcategories. MergeTrees
 * folds several such trees into one structure keyed by each category's InternalName Guid, moving
 * nodes under already-seen parents and keeping the newer category when a Guid repeats. The
 * remaining methods walk the node links, never the categories' own Subcategories, to flatten a
 * tree, find or test for a Guid, build a Guid map, or list the Guids from the root down to a node.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C4
{
    class CatStack
    {
        /// <summary>
        /// Children are built before Subcategories is cleared, so the whole category hierarchy
        /// becomes nodes depth first. cat.Subcategories must not be null or the loop throws; since
        /// it is nulled afterwards, the same Category object cannot be wrapped a second time.
        /// </summary>
        public CatStack(CCServerProxies.Content.Category cat, CatStack parent)
        {
            m_childs = new List<CatStack>();

            m_cat = cat;
            m_parent = parent;

            foreach (CCServerProxies.Content.Category child in cat.Subcategories)
            {
                CatStack catStack = new CatStack(child, this);
                m_childs.Add(catStack);
            }

            //This must be done in order not to copy subcategories within the
            //category object itself
            m_cat.Subcategories = null;
        }

        /// <summary>
        /// Each input tree is walked in preorder, so within a tree a node's parent is met before
        /// the node. A Guid seen for the first time keeps its node, which is reattached under
        /// whichever node now holds its parent's Guid, possibly one from an earlier tree. A
        /// repeated Guid adds nothing and may only swap in a newer Category. Input nodes are
        /// relinked, not copied.
        /// </summary>
        public static CatStack MergeTrees(List<CatStack> catHolderRoots)
        {
            try
            {
                //contains merged structure where Guids are keys and catstacks are
                //values
                Dictionary<Guid, CatStack> newTrees = new Dictionary<Guid, CatStack>();

                foreach (CatStack catHolderRoot in catHolderRoots)
                {
                    List<CatStack> linearizedTree = new List<CatStack>();

                    catHolderRoot.LinearizeTree(linearizedTree);

                    foreach (CatStack catStack in linearizedTree)
                    {
                        if (!newTrees.ContainsKey(catStack.m_cat.InternalName))
                        {
                            newTrees.Add(catStack.m_cat.InternalName, catStack);

                            //Find the corresponding node in the merged structure, add current node
                            //to its children

                            CatStack parentCatStack = catStack.m_parent;

                            if (parentCatStack != null)
                            {
                                // This lookup cannot miss: preorder puts the parent's Guid into
                                // newTrees before any of its children are visited.
                                CatStack newParentCatTree = newTrees[parentCatStack.m_cat.InternalName];

                                //add to parent's childs if appropriate
                                if (!newParentCatTree.m_childs.Contains(catStack))
                                {
                                    newParentCatTree.m_childs.Add(catStack);
                                }
                                catStack.m_parent = newParentCatTree;
                            }
                        }
                        else
                        {
                            //If the category exists already, replace it in the merging 
                            //hash with a more current one

                            CatStack cs = newTrees[catStack.m_cat.InternalName];

                            CCServerProxies.Content.Category testCat = catStack.m_cat;

                            // Example: the kept node's category has time t1 and the new one t2
                            // with t2 > t1, so the kept node's m_cat becomes the new category. If
                            // either time is unspecified, or t2 is not later, the first category
                            // seen stays.
                            if (testCat.LastModDateSpecified)
                            {
                                CCServerProxies.Content.Category cat = cs.m_cat;

                                if (cat.LastModDateSpecified &&
                                    testCat.LastModDate > cat.LastModDate)
                                {
                                    testCat = catStack.m_cat;

                                    newTrees[testCat.InternalName].m_cat = testCat;

                                }

                            }

                        }
                    }
                }

                // Returns the first parentless node met while enumerating newTrees. A later tree
                // whose root Guid was new also stays parentless, so with several distinct roots
                // only one is returned. An empty input list ends at return null.
                foreach (CatStack catStack in newTrees.Values)
                {
                    if (catStack.m_parent == null)
                    {
                        return catStack;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception goes to the debug output and is then rethrown with its original
                // stack trace.
                System.Diagnostics.Debug.WriteLine(ex.ToString());
                throw;
            }

            return null;
        }

        /// <summary>
        /// Tree structure linearization
        /// </summary>
        public void LinearizeTree(List<CatStack> res)
        {
            // Preorder: the node is added before all its descendants, and results are appended to
            // whatever res already holds.
            res.Add(this);

            foreach (CatStack child in m_childs)
            {
                child.LinearizeTree(res);
            }
        }

        /// <summary>
        /// Follows m_parent links upward and returns the first node that has no parent.
        /// </summary>
        public CatStack GetRoot()
        {
            CatStack parent = m_parent;

            if (parent == null)
            {
                return this;
            }

            return parent.GetRoot();
        }

        /// <summary>
        /// Example: for B in R &gt; A &gt; B the list ends as [R, A, B], root first. Any previous
        /// contents are discarded.
        /// </summary>
        public void GetPathToRoot(List<Guid> pathToRoot)
        {
            pathToRoot.Clear();
            GetPathToRootReverse(pathToRoot);
            pathToRoot.Reverse();
        }

        /// <summary>
        /// Adds this node only if its Guid is listed, and descends only through added nodes, so an
        /// unlisted node is skipped with its whole subtree. Called on the root with [R, A, B], it
        /// yields R, A, B and none of B's children.
        /// </summary>
        public void GetLinearizedSubtree(List<Guid> subtreeDescription, List<CatStack> res)
        {
            if (subtreeDescription.Contains(m_cat.InternalName))
            {
                res.Add(this);

                foreach (CatStack child in m_childs)
                {
                    child.GetLinearizedSubtree(subtreeDescription, res);
                }
            }

        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if a Guid occurs twice in this subtree or is
        /// already in res.
        /// </summary>
        public void CreateHash(Dictionary<Guid, CatStack> res)
        {
            res.Add(m_cat.InternalName, this);

            foreach (CatStack child in m_childs)
            {
                child.CreateHash(res);
            }
        }

        /// <summary>
        /// Each string is parsed as a Guid, so a malformed id throws FormatException before later
        /// ids are tried. Returns true on the first id found anywhere in this subtree, and false
        /// for an empty array.
        /// </summary>
        public bool ContainsOneOf(string[] catIds)
        {
            foreach (string catId in catIds)
            {
                Guid guid = new Guid(catId);

                if (Contains(guid) == true) 
                {
                    return true;
                }
            }

            return false;
        }

        public bool Contains(Guid catId)
        {
            if(catId == m_cat.InternalName)
            {
                return true;
            }

            foreach (CatStack child in m_childs)
            {
                if (child.Contains(catId) == true) 
                {
                    return true;
                }
            }

            return false;
        }

        public bool Contains(string catId)
        {
            Guid guid = new Guid(catId);

             return Contains(guid);
        }

        public CatStack FindSubCat(string catId)
        {
            Guid guid = new Guid(catId);

            return FindSubCat(guid);
        }

        /// <summary>
        /// Returns the first matching node in preorder, or null when no node in this subtree has
        /// the Guid.
        /// </summary>
        public CatStack FindSubCat(Guid catId)
        {
            if (m_cat.InternalName == catId) 
            {
                return this;
            }


            foreach (CatStack child in m_childs)
            {
                CatStack cs = child.FindSubCat(catId);

                if (cs != null) 
                {
                    return cs;
                }
            }

            return null;
        }

        /// <summary>
        /// Collects Guids from this node upward, the node's own first and the root's last;
        /// GetPathToRoot then reverses them.
        /// </summary>
        private void GetPathToRootReverse(List<Guid> pathToRoot)
        {
            pathToRoot.Add(m_cat.InternalName);

            CatStack parent = m_parent;

            if (parent!=null)
            {
                parent.GetPathToRootReverse(pathToRoot);
            }
        }


        /// <summary>
        /// Null for a root. MergeTrees rewrites this link and the m_childs contents while relinking
        /// nodes; m_childs is readonly only as a reference.
        /// </summary>
        public CatStack m_parent;
        public CCServerProxies.Content.Category m_cat;
        public readonly List<CatStack> m_childs;
    }
}
