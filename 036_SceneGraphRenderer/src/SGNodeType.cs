/*
 * Lists node kinds, from assemblies and parts to cross-section items; default zero means None.
 */
namespace SceneGraphRenderer
{
    internal enum SGNodeType
    {
        None = 0,
        Assembly = 1,
        Part = 2,
        Gdt = 3,
        SupplementalGeometry = 4,
        Body = 5,
        CrossSectionTool = 6,
        CrossSectionClippingPlane = 7,
    }
}
