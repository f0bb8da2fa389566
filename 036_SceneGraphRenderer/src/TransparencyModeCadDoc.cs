/*
 * Chooses a transparency mode; Mixed is zero, so it is the default.
 */
namespace SceneGraphRenderer
{
    internal enum TransparencyModeCadDoc
    {
        Mixed = 0,
        ForceTransparent = 1,
    }
}
