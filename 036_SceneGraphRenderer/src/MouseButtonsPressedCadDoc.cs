/*
 * Names mouse buttons as distinct bits, so combinations like Left|Right equal 5.
 */
namespace SceneGraphRenderer
{
    public enum MouseButtonsPressedCadDoc
    {
        None = 0,
        Left = 1,
        Middle = 2,
        Right = 4,
    }
}
