/*
 * Tells assembly nodes from part nodes; Assembly, being zero, is the default.
 */
namespace SceneGraphRenderer
{
    internal enum NodeType
    {
        Assembly = 0,
        Part = 1,
    }
}
