/*
 * Chooses a wireframe mode; None is zero, so it is the default.
 */
namespace SceneGraphRenderer
{
    internal enum WireFrameModeCadDoc
    {
        None = 0,
        Tessellation = 1,
    }
}
