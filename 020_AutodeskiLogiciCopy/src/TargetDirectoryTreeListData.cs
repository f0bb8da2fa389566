/*
 * Supplies one folder node to a DevExpress virtual tree list that shows source folders next to
 * their copy targets. Each node stores its directory, the tree's root folder and the copy
 * instructions. A node links itself into its parent's child list when it is constructed, so the
 * tree is built by creating nodes from the top down. The grid asks each node for its children and
 * cell values.
 */
using System.Collections.Generic;
using System.IO;
using Autodesk.iLogic.Common.Utility;
using Autodesk.iLogic.iCopy.Data;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using IVirtualTreeListData = DevExpress.XtraTreeList.TreeList.IVirtualTreeListData;

namespace Autodesk.iLogic.iCopy
{
    internal class TargetDirectoryTreeListData : IVirtualTreeListData
    {
        DirectoryInfo directory;
        DirectoryInfo rootFolder;
        iCopyInstructions instructions;

        List<IVirtualTreeListData> children = new List<IVirtualTreeListData>();

        public TargetDirectoryTreeListData(DirectoryInfo directory, DirectoryInfo rootFolder, TargetDirectoryTreeListData parent, iCopyInstructions instructions)
        {
            this.directory = directory;
            this.rootFolder = rootFolder;
            
            // A null parent makes this a top node.
            if (parent != null)
            {
                parent.AddChild(this);
            }

            this.instructions = instructions;
        }

        public void AddChild(IVirtualTreeListData child)
        {
            children.Add(child);
        }

        bool IsRoot
        {
            get
            {
                return PathUtilities.PathsAreEqual(directory.FullName, rootFolder.FullName);
            }
        }

        /// <summary>
        /// Read on every request, so a change to DestinationPath shows the next time the cell is
        /// fetched. For example, if the folder's path relative to the root is Sub\Deep and the
        /// destination is D:\Out, the result is D:\Out\Sub\Deep.
        /// </summary>
        string TargetPath
        {
            get
            {
                if (string.IsNullOrEmpty(instructions.DestinationPath))
                {
                    return string.Empty;
                }
                
                if (!IsRoot)
                {
                    return Path.Combine(instructions.DestinationPath, PathUtilities.GetRelativePath(rootFolder.FullName, directory.FullName));
                }
                else
                {
                    return instructions.DestinationPath;
                }
            }
        }

        /// <summary>
        /// Checks only this node and its direct children. A folder two or more levels down returns
        /// null.
        /// </summary>
        public TargetDirectoryTreeListData FindDirectory(DirectoryInfo directoryToFind)
        {
            if (PathUtilities.PathsAreEqual(directory.FullName, directoryToFind.FullName))
            {
                return this;
            }

            // Only check direct children.
            foreach (var child in children)
            {
                var targetChild = child as TargetDirectoryTreeListData;
                if (targetChild != null && PathUtilities.PathsAreEqual(targetChild.directory.FullName, directoryToFind.FullName))
                {
                    return targetChild;
                }
            }

            return null;
        }

        /// <summary>
        /// Pre-order walk: the action runs on this node before its children. Children that are not
        /// TargetDirectoryTreeListData receive the action but are not walked into.
        /// </summary>
        public void DoActionRecursive(System.Action<IVirtualTreeListData> action)
        {
            action(this);

            foreach (var child in children)
            {
                var childAsTarget = child as TargetDirectoryTreeListData;
                if (childAsTarget != null)
                {
                    childAsTarget.DoActionRecursive(action);
                }
                else
                {
                    action(child);
                }
            }
        }

        #region IVirtualTreeListData
        public void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info)
        {
            info.Children = children;
        }

        /// <summary>
        /// The column index fixes the value. An index above 4 leaves CellData unset by this method.
        /// </summary>
        public void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info)
        {
            switch (info.Column.AbsoluteIndex)
            {
                case 0:
                    info.CellData = directory;
                    break;

                case 1:
                    // The root shows its full path. Nested folders show only their own name.
                    info.CellData = IsRoot ? directory.FullName : directory.Name;
                    break;

                case 2:
                    info.CellData = TargetPath;
                    break;

                case 3:
                    info.CellData = string.Empty;
                    break;

                case 4:
                    info.CellData = false;
                    break;
            }
        }

        public void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info)
        {
        }
        #endregion
    }
}
