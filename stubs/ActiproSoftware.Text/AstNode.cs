// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a node of a syntax tree.
namespace ActiproSoftware.Text.Parsing.Implementation
{
    using System.Collections.Generic;

    public class AstNode : IAstNode
    {
        public AstNode(string value, params IAstNode[] children)
        {
            Value = value;
            Children = new List<IAstNode>(children);
        }

        public string Value { get; }

        public bool HasChildren => Children.Count > 0;

        public IList<IAstNode> Children { get; }
    }
}
