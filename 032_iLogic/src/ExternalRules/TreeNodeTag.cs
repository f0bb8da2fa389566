/*
 * Records what a tree node stands for: its node kind, fixed at construction, plus a full-path name
 * and a tooltip that can change, as they do on rename. The longer constructors chain to the
 * kind-only constructor and then set the optional fields.
 */
using iLogic.MainDialogs;

namespace iLogic.ExternalRules
{
    internal class TreeNodeTag
    {
        internal RuleTreeNodeType NodeType { get; private set; }
        internal string Name { get; set; }
        internal string ToolTip { get; set; }

        internal TreeNodeTag(RuleTreeNodeType nodeType, string name, string toolTip) : this(nodeType)
        {
            Name = name;
            ToolTip = toolTip;
        }

        internal TreeNodeTag(RuleTreeNodeType nodeType, string name) : this(nodeType)
        {
            Name = name;
        }
        internal TreeNodeTag(RuleTreeNodeType nodeType)
        {
            NodeType = nodeType;
        }

        internal bool IsRule
        {
            get
            {
                return NodeType == RuleTreeNodeType.Rule || NodeType == RuleTreeNodeType.SuppressedRule;
            }
        }

        internal bool IsDirectory
        {
            get
            {
                return NodeType == RuleTreeNodeType.Directory;
            }
        }

        /// <summary>
        /// Accepts any node Tag. Anything that is not a TreeNodeTag, including null, gives null,
        /// and FindItem then skips its length-based pruning.
        /// </summary>
        internal static string GetName(object tagObject)
        {
            if (tagObject is TreeNodeTag tag) return tag.Name;
            return null;
        }

    }
}
