// Stand-in for the Actipro syntax editor's text model (ActiproSoftware.Text): a node of a syntax tree: its value and its children.
namespace ActiproSoftware.Text.Parsing
{
    using System.Collections.Generic;

    public interface IAstNode
    {
        string Value { get; }

        bool HasChildren { get; }

        IList<IAstNode> Children { get; }
    }
}
