namespace Autodesk.iLogic.Core.EventsFireRules.Model
{
    using System.Collections.Generic;

    /// <summary>An entry of the external rules' tree: a folder or a rule, by its path.</summary>
    public abstract class ExternalRuleItem
    {
        protected ExternalRuleItem(string name)
        {
            Name = name ?? string.Empty;
        }

        public string Name { get; }
    }

    /// <summary>A folder of the external rules' tree (the tree's root has no name).</summary>
    public class ExternalRuleFolder : ExternalRuleItem
    {
        private readonly List<ExternalRuleItem> m_children = new List<ExternalRuleItem>();

        public ExternalRuleFolder()
            : this(string.Empty)
        {
        }

        public ExternalRuleFolder(string name)
            : base(name)
        {
        }

        public IList<ExternalRuleItem> Children => m_children;

        public void AddChild(ExternalRuleItem child) => m_children.Add(child);
    }

    /// <summary>An external rule of the tree, by its file's path.</summary>
    public class ExternalRule : ExternalRuleItem
    {
        public ExternalRule(string filePath)
            : base(filePath)
        {
        }
    }
}
